using System;
using System.Linq;
using System.Reflection;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Utils;
using Evlelia.Common.Utils.Secret;
using Evlelia.DeviceCommuniactionModule;
using Xunit;

namespace Evlelia.Tests.Common
{
    public class CommonCoreTests
    {
        [Fact]
        public void GetMessage_FindsPartCodes_AndFillsArguments()
        {
            // 017 logs GetMessage(200010001); 015 builds resource notes with GetMessage(230030035, name);
            // 017 formats GetMessage("TroubleShoot_oneStep") with the device name.
            LocalMessageManager mm = LocalMessageManager.Instance;
            Assert.Equal("Login device failed", mm.GetMessage(200010001));
            Assert.Contains("dev-1", mm.GetMessage(230030035, "dev-1"));
            Assert.Contains("dev-1", string.Format(mm.GetMessage("TroubleShoot_oneStep"), "dev-1"));
        }

        [Fact]
        public void GetMessage_Unknown_ReturnsKeyItself()
        {
            // Callers feed the result to string.Format / ShowError, and pass free text (ex.Message) in.
            Assert.Equal("999999999", LocalMessageManager.Instance.GetMessage(999999999));
            Assert.Equal("connection refused", LocalMessageManager.Instance.GetMessage("connection refused"));
        }

        [Fact]
        public void Throw_RaisesEvleliaException_WithCodeAndText()
        {
            var ex = Assert.Throws<EvleliaException>(() => EvleliaExceptionThrowHelper.Throw(ExceptionErrorCodeEnum.COMMAND_NOT_FOUND, "display version"));
            Assert.Equal(220000039, ex.ErrorCode);
            Assert.Equal(LocalMessageManager.Instance.GetMessage(220000039, "display version"), ex.Message);
            Assert.Contains("display version", ex.Message);

            var inner = new InvalidOperationException("x");
            var ex2 = Assert.Throws<EvleliaException>(() => EvleliaExceptionThrowHelper.Throw(EvleliaErrorCode.CloudSync, inner));
            Assert.Same(inner, ex2.InnerException);
        }

        [Fact]
        public void EveryNamedErrorCode_HasAText()
        {
            var types = new[] { typeof(ErrorCodeConstants), typeof(EvleliaCommonErrorCode), typeof(EvleliaErrorCode), typeof(ErrorCode),
                typeof(EvleliaError.LocalException), typeof(EvleliaError.PilotDeploymentException), typeof(ExceptionErrorCodeEnum) };
            var codes = types.SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static)).Select(f => (int)f.GetValue(null))
                .Concat(Enum.GetValues(typeof(InternalErrors)).Cast<int>());
            var missing = codes.Where(c => LocalMessageManager.Instance.GetMessage(c) == c.ToString()).ToList();
            Assert.Empty(missing);
        }

        [Fact]
        public void TimeOutCode_IsTheDeviceCommunicationTimeout()
        {
            // 015's log jobs detect a device timeout by comparing EvleliaDeviceConnException.ErrorCode with it.
            Assert.Equal((int)DeviceCommuniactionException.DEVIICECOMUNIACTION_MODULE_EXEC_TIMEOUT, ErrorCodeConstants.TimeOut);
        }

        [Fact]
        public void SecretHelper_EncryptedPasswordDecryptsToItself()
        {
            string enc = SecretHelper.EncryptPasswordStr("Adm!n密码123", false);
            Assert.NotEqual("Adm!n密码123", enc);
            Assert.Equal("Adm!n密码123", SecretHelper.DecryptPasswordStr(enc));
            Assert.Equal("Adm!n密码123", enc.DecryptPasswordStr());
            Assert.Equal("", SecretHelper.DecryptPasswordStr(SecretHelper.EncryptPasswordStr("")));
        }

        [Fact]
        public void RunningInstance_IsNullWhenNoOtherCopyRuns()
        {
            Assert.Null(RunHelper.RunningInstance());
        }
    }
}
