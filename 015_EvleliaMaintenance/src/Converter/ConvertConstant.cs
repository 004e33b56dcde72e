/*
 * Holds one shared integer constant, TABTEXTLENGHT, set to 10.
 */
namespace Evlelia.Maintenance.Converter {
    public static class ConvertConstant {
        public const int TABTEXTLENGHT = 10;
    }
}
