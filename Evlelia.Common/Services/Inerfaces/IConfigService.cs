using Evlelia.Common.Model;

namespace Evlelia.Common.Services.Inerfaces
{
    /// <summary>The shell's user settings: skin and background music.</summary>
    public interface IConfigService
    {
        SkinType GetSkinType();
        /// <summary>Stores the skin the shell starts with (SkinInfo).</summary>
        void SetSkinType(SkinType skin);
        bool GetIsAudioEnabled();
        /// <summary>True: the skin's own music; false: the user's audio file.</summary>
        void SetIsAudioDefault(bool isDefault);
        string GetUserAudioPath();
    }
}
