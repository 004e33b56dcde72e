using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Xml;
using System.Xml.Linq;
using Evlelia.Common.Model;
using Evlelia.Common.Services;
using Evlelia.Common.Utils;
using Evlelia.Common.Utils.Secret;
using Evlelia.RegisterServiceReference;
using Evlelia.Util;
using Stubs.WebServices;
using Xunit;

namespace Evlelia.Tests.Shell
{
    /// <summary>
    /// 001 main shell. The registration, activation and login view models (Window members), MainViewModel's
    /// module composition (UserControl/Image members of IBusinessLoad, BusinessItem) and SendEmailViewModel
    /// hold WPF types and cannot load under Mono: their service calls are tested here through WSHelper and
    /// the register service client against the web-service stand-in on a loopback port.
    /// </summary>
    public class ShellTests : IDisposable
    {
        private readonly WebServiceHost host;
        private readonly string testRegister = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestRegister.xml");
        private readonly EvleliaSoapHeader header = new EvleliaSoapHeader { UserName = Constants.WS_USERNAME, Password = Constants.WS_PASSWORD };

        public ShellTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            host = new WebServiceHost(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
            host.Start();
            // WSHelper takes the register service's address from TestRegister.xml beside the program.
            File.WriteAllText(testRegister, "<RegisterServer><Address>" + host.BaseUrl + "/EvleliaWS/EvleliaWS.asmx</Address></RegisterServer>");
        }

        public void Dispose()
        {
            File.Delete(testRegister);
            host.Dispose();
        }

        [Fact]
        public void ActivationIsRefusedAndLeavesTheFlagUnset()
        {
            EvleliaWSSoapClient client = WSHelper.CreateDynamicWebService();
            var user = new UserInfo { UserName = "user", PhoneNumber = "010-1", EmailAddress = "user@mail.example", RegisterCode = "CODE", CreateTime = DateTime.Now };
            Assert.False(client.SendEmail(header, "user@mail.example", "CODE", user));
            var info = new ActivateInfo { RegisterCode = "CODE", CreateTime = DateTime.Now, LastUsedTime = DateTime.Now };
            Assert.Throws<FaultException>(() => client.AddActivateInfo(header, info));
            Assert.False(Constants.IS_REGEDIT);
        }

        [Fact]
        public void EngineerLoginChecksThePassword()
        {
            EvleliaWSSoapClient client = WSHelper.CreateDynamicWebService();
            string id = SecretHelper.EncryptPasswordStr("star_engineer", false);
            Assert.True(client.AgentEngineerLogin(header, id, SecretHelper.EncryptPasswordStr("Star#2024", false)));
            Assert.False(client.AgentEngineerLogin(header, id, SecretHelper.EncryptPasswordStr("wrong", false)));
        }

        /// <summary>The skin chosen in SelectSkinView (MainViewModel.SelectSkinCommand) is stored where the shell and the tools read it at start.</summary>
        [Fact]
        public void ChosenSkinIsReadAtTheNextStart()
        {
            string path = ConfigService.ConfigFilePath;
            string saved = File.Exists(path) ? File.ReadAllText(path) : null;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, "<Config><SkinInfo>Watch</SkinInfo><IsAudioEnabled>false</IsAudioEnabled></Config>");
                new ConfigService().SetSkinType(SkinType.Purple);
                var atStart = new ConfigService();
                Assert.Equal(SkinType.Purple, atStart.GetSkinType());
                Assert.False(atStart.GetIsAudioEnabled());
                Assert.Equal("Purple", XElement.Load(path).Element("SkinInfo").Value);
            }
            finally
            {
                if (saved == null) File.Delete(path); else File.WriteAllText(path, saved);
            }
        }

        [Fact]
        public void CloudSyncDescriptorNamesTheShell()
        {
            XmlDocument doc = new EvleliaCloudSync().GetBusinessDataItemInfo();
            Assert.Equal("Evlelia", doc.SelectSingleNode("Program/Modules/Module/@id").Value);
        }
    }
}
