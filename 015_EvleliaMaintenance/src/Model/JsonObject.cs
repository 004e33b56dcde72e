namespace Evlelia.Maintenance.Model
{
    public class JsonObject
    {
        public Record Record;
    }
    public class Record
    {
        /// <summary>
        /// token的字段名
        /// </summary>
        public string token;

        /// <summary>
        /// 账户用户名的字段名
        /// </summary>
        public string username;

        /// <summary>
        /// 域的字段名
        /// </summary>
        public string domainName;
    }
}
