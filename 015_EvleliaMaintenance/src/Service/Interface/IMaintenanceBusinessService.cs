namespace Evlelia.Maintenance.Service.Interface
{
    public interface IMaintenanceBusinessService
    {
        /// <summary>
        /// 关闭Window
        /// </summary>
        /// <param name="dataContext">当前DataContext</param>
        void CloseCurWindow(object dataContext);

        /// <summary>
        /// 检查telnet参数是否合法
        /// </summary>
        /// <param name="name"></param>
        /// <param name="address"></param>
        /// <param name="port"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        bool CheckTelnetParmsValid(string name, string address, string port, string userName, string password,
            out string message);

        /// <summary>
        /// 检查ssh参数是否合法
        /// </summary>
        /// <param name="name"></param>
        /// <param name="address"></param>
        /// <param name="port"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        bool CheckSSHParmsValid(string name, string address, string port, string userName, string password,
            out string message);

        /// <summary>
        /// 检查console参数是否合法
        /// </summary>
        /// <param name="name"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        bool CheckConsoleParmsValid(string name, out string message);
    }
}
