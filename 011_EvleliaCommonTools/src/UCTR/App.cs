/*
 * Declares an empty WPF Application subclass with no startup logic.
 */
namespace Evlelia.CommonTools.UCTR {
    public class App : System.Windows.Application {
    }
}
