namespace Evlelia.Common.Model
{
    /// <summary>Skins of the shell; the name is what the config file (SkinInfo) stores.</summary>
    public enum SkinType
    {
        Metal,
        CelebrationPurple,
        Color,
        Colour,
        DeepBlue,
        Digital,
        DigitalLover,
        Exploral,
        ForestGreen,
        LanXiang,
        Lanxiang,
        LightBlue,
        OriginalColor,
        Pink,
        Purple,
        Space,
        Starry,
        StarrySkin,
        StarrySky,
        Watch,
        White,
        Yellow,
        Zombie,
        guoManYingLuo,
        guoManYingXiao,
        guoManYingYong,
        nonColor
    }
}
