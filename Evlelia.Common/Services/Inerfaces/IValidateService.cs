namespace Evlelia.Common.Services.Inerfaces
{
    /// <summary>Checks of user input; each throws an EvleliaException with the reason when the input is invalid.</summary>
    public interface IValidateService
    {
        /// <summary>4 to 16 Chinese or English letters.</summary>
        void ValidateName(string name);
        void ValidateEmailAddress(string emailAddress);
        /// <summary>Dotted IPv4 address.</summary>
        void ValidateIpAddress(string ipAddress);
    }
}
