/*
 * The console's data service, as the device-manager menu entry (same namespace) creates it. The
 * console keeps its saved sessions in the shared device tree (Evlelia.Common's IPlatDataService);
 * no console code calls a member of this service, so it holds none.
 */
namespace Evlelia.Console.Util
{
    public interface IConsoleDbService
    {
    }

    public class ConsoleDbService : IConsoleDbService
    {
    }
}
