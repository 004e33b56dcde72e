namespace Evlelia.Common.Model
{
    /// <summary>Modules of the shell and the page areas they are placed in.</summary>
    public enum ModulePageType
    {
        Center,
        CloudBootDisk,
        CloudChart,
        CloudSync,
        CommonPage,
        CommonTools,
        Console,
        ContentFrame,
        DataCollector,
        Device,
        DeviceManage,
        Document,
        Left,
        LeftBottom,
        LeftTop,
        Maintenance,
        PilotDeployment,
        Right,
        RightBottom,
        RightCenter,
        RightTop,
        SmartConsole,
        SubPageData,
        TroubleShooting
    }
}
