using System.Net;
using System.Text.RegularExpressions;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Services.Inerfaces;

namespace Evlelia.Common.Services
{
    public class ValidateService : IValidateService
    {
        public void ValidateName(string name)
        {
            if (name == null || !Regex.IsMatch(name, @"^[\u4e00-\u9fa5A-Za-z]{4,16}$"))
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaCommonErrorCode.ValidateNameInvalid);
            }
        }

        public void ValidateEmailAddress(string emailAddress)
        {
            if (emailAddress == null || !Regex.IsMatch(emailAddress.Trim(), @"^[\w.+-]+@[\w-]+(\.[\w-]+)+$"))
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaCommonErrorCode.ValidateEmailAddressInvalid, emailAddress ?? string.Empty);
            }
        }

        public void ValidateIpAddress(string ipAddress)
        {
            IPAddress parsed;
            if (ipAddress == null || !Regex.IsMatch(ipAddress, @"^\d{1,3}(\.\d{1,3}){3}$") || !IPAddress.TryParse(ipAddress, out parsed))
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaCommonErrorCode.ValidateIpAddressInvalid, ipAddress ?? string.Empty);
            }
        }
    }
}
