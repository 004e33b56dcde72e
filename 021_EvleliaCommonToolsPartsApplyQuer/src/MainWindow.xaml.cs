/*
 * The query window App starts: asks for the RMA service login first (closing when it is not given),
 * then lists the user's RMA applications (optionally one RMA number) from queryRmaListWithTransportInfo;
 * a double-click opens the row's detail from queryRmaDetailByLineIdWithTransportInfo in InfoDetails.
 * The remembered user name is kept in Conf\PartsApplyQueryLogin.json beside the program.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Evlelia.CommonTools.PartsApplyQuery.model;
using Evlelia.CommonTools.PartsApplyQuery.RmaWebservice;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Evlelia.CommonTools.PartsApplyQuery
{
    public partial class MainWindow : Window
    {
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(MainWindow));

        /// <summary>
        /// BaseDirectory is the program's folder, so the file sits beside the executable whatever
        /// the working directory is.
        /// </summary>
        private static readonly string LoginCfgFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Conf", "PartsApplyQueryLogin.json");

        /// <summary>
        /// Set only in LoginSuccess; it stays null if no LoginSuccessEvent arrives while the login
        /// dialog is open, and Window_Loaded then closes the window.
        /// </summary>
        private LoginCfg loginCfg;

        public MainWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A missing file gives an empty LoginCfg, so the login window starts with no
            // remembered name.
            LoginCfg saved = File.Exists(LoginCfgFile) ? JsonConvert.DeserializeObject<LoginCfg>(File.ReadAllText(LoginCfgFile)) : new LoginCfg();
            var loginWindow = new login(saved) { Owner = this };
            loginWindow.LoginSuccessEvent += LoginSuccess;
            // ShowDialog blocks until the login window closes; LoginSuccess runs during it, so the
            // saved file and the first query are done before the null check below.
            loginWindow.ShowDialog();
            if (loginCfg == null)
            {
                Close();
            }
        }

        private void LoginSuccess(LoginCfg cfg)
        {
            loginCfg = cfg;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(LoginCfgFile));
                // Only the flag and, when it is set, the user name are written; Password and
                // IsLogin keep their defaults, so the entered password is not stored.
                var remembered = new LoginCfg { IsSaveUserName = cfg.IsSaveUserName, UserName = cfg.IsSaveUserName ? cfg.UserName : null };
                File.WriteAllText(LoginCfgFile, JsonConvert.SerializeObject(remembered));
            }
            catch (Exception ex)
            {
                Lgr.Error("保存登录信息失败，原因：" + ex);
            }
            // A failed save is only logged, and the query still runs.
            Query();
        }

        private void Query()
        {
            try
            {
                // Example request: {"username":"u1"} or, with a filter,
                // {"username":"u1","rma_no":"R1"}.
                var param = new JObject { ["username"] = loginCfg.UserName };
                if (!string.IsNullOrWhiteSpace(RmaNoFilter.Text))
                {
                    param["rma_no"] = RmaNoFilter.Text.Trim();
                }
                string list;
                using (var client = new RmaQuereyServiceClient())
                {
                    list = client.queryRmaListWithTransportInfo(param.ToString(Formatting.None));
                }
                // Rows without a transport object get null express fields through ?.; a reply that
                // is not a JSON array throws before ItemsSource is assigned, so the previous list
                // stays shown.
                PartsList.ItemsSource = JArray.Parse(list).Select(r => new PartsSummaryInfo
                {
                    Id = (string)r["line_id"],
                    RmaNo = (string)r["rma_no"],
                    StatuStr = (string)r["status"],
                    StatuStr2 = (string)r["status_desc"],
                    ExpreeName = (string)r["transport"]?["express_name"],
                    ExpressId = (string)r["transport"]?["express_id"]
                }).ToList();
                // Clears a message left by an earlier failed query.
                ErrorMsg.Text = "";
            }
            catch (Exception ex)
            {
                Lgr.Error("查询配件申请失败，原因：" + ex);
                ErrorMsg.Text = "查询失败";
            }
        }

        private void Query_Click(object sender, RoutedEventArgs e)
        {
            Query();
        }

        private void PartsList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var summary = PartsList.SelectedItem as PartsSummaryInfo;
            // A double-click with no row selected does nothing.
            if (summary == null)
            {
                return;
            }
            try
            {
                string detail;
                using (var client = new RmaQuereyServiceClient())
                {
                    detail = client.queryRmaDetailByLineIdWithTransportInfo(summary.Id);
                }
                new InfoDetails(JsonConvert.DeserializeObject<PartsDetailInfo>(detail)) { Owner = this }.ShowDialog();
            }
            catch (Exception ex)
            {
                Lgr.Error("查询配件申请详情失败，原因：" + ex);
                ErrorMsg.Text = "查询详情失败";
            }
        }

        private void miniMize_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
