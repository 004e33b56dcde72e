/*
 * How a device is reached. The parts name each kind under several spellings (Telnet/TELNET/
 * CONNECTION_TELNET, SSH/Ssh/CONNECTION_SSH, the serial port as Com/COM/CON/Console/Serial...):
 * the spellings of one kind share its value, which is what Device.LoginMode stores (Mapper.ToShort).
 */
namespace Evlelia.Common.Model.LocalResource
{
    public enum ConnectionType : short
    {
        Telnet = 0,
        TELNET = Telnet,
        CONNECTION_TELNET = Telnet,
        SSH = 1,
        Ssh = SSH,
        CONNECTION_SSH = SSH,
        Com = 2,
        COM = Com,
        CON = Com,
        CONNECTION_COM = Com,
        Console = Com,
        Console_COM = Com,
        ConsoleCable = Com,
        Serial = Com,
        SerialPort = Com,
        /// <summary>A cloud (VCFC) controller, reached through its web interface.</summary>
        CLOUD = 3,
        /// <summary>The auxiliary port of a chassis.</summary>
        AUX = 4,
        /// <summary>A box without chassis, named after its serial port.</summary>
        NoChasis = 5,
        UNKNOWN = -1
    }
}
