/*
 * Stored-row state of a device record, named by the file-system page when it builds a temporary
 * device (FileSystemManagementViewModel). Common's Device takes the number in its device-type
 * slot; Added is 1, the number the other modules pass for a temporary device.
 */
namespace Evlelia.DeviceCommuniaction.SerialPortCommu
{
    public enum EnumDbOperateStatus : short
    {
        Unchanged = 0,
        Added = 1,
        Modified = 2,
        Deleted = 3,
    }
}
