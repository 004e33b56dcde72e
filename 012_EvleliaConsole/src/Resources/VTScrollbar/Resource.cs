/*
 * The VT scrollbar skin images (arrow, thumb and span pictures of each console skin), read from
 * the PNG files embedded under Resources/VTScrollbar/Images (blank placeholders).
 */
using System.Drawing;

namespace Evlelia.Console.Resources.VTScrollbar
{
    /// <summary>
    /// Serves each scrollbar image by name; the manifest name is built from a fixed prefix, so
    /// metal_top is looked up as Evlelia.Console.Resources.VTScrollbar.Images.metal_top.png.
    /// </summary>
    internal static class Resource
    {
        private static Bitmap Load(string name)
        {
            // GetManifestResourceStream returns null when no resource has that exact,
            // case-sensitive name.
            var stream = typeof(Resource).Assembly.GetManifestResourceStream("Evlelia.Console.Resources.VTScrollbar.Images." + name + ".png");
            // A missing image falls back to a blank 10x10 bitmap instead of throwing. The stream
            // is left open because a Bitmap built from a stream needs it for as long as the Bitmap
            // lives.
            return stream == null ? new Bitmap(10, 10) : new Bitmap(stream);
        }

        /// <summary>
        /// Every getter loads and decodes a new Bitmap on each read, so repeated reads give
        /// separate objects owned by the caller. Each set has seven images, matching the image
        /// properties of SkinScrollbarBase: arrow up, top, top span, middle, bottom span, bottom
        /// and arrow down.
        /// </summary>
        internal static Bitmap star_arrowup { get { return Load("star_arrowup"); } }
        internal static Bitmap star_top { get { return Load("star_top"); } }
        internal static Bitmap star_topspan { get { return Load("star_topspan"); } }
        internal static Bitmap star_middle { get { return Load("star_middle"); } }
        internal static Bitmap star_bottomspan { get { return Load("star_bottomspan"); } }
        internal static Bitmap star_bottom { get { return Load("star_bottom"); } }
        internal static Bitmap star_arrowdown { get { return Load("star_arrowdown"); } }
        /// <summary>
        /// The metal set keeps the same seven-image order; each property name must match its
        /// embedded file name exactly.
        /// </summary>
        internal static Bitmap metal_arrowup { get { return Load("metal_arrowup"); } }
        internal static Bitmap metal_top { get { return Load("metal_top"); } }
        internal static Bitmap metal_topspan { get { return Load("metal_topspan"); } }
        internal static Bitmap metal_middle { get { return Load("metal_middle"); } }
        internal static Bitmap metal_bottomspan { get { return Load("metal_bottomspan"); } }
        internal static Bitmap metal_bottom { get { return Load("metal_bottom"); } }
        internal static Bitmap metal_arrowdown { get { return Load("metal_arrowdown"); } }
        /// <summary>
        /// The purple set follows the same order and naming rule as the two above.
        /// </summary>
        internal static Bitmap purple_arrowup { get { return Load("purple_arrowup"); } }
        internal static Bitmap purple_top { get { return Load("purple_top"); } }
        internal static Bitmap purple_topspan { get { return Load("purple_topspan"); } }
        internal static Bitmap purple_middle { get { return Load("purple_middle"); } }
        internal static Bitmap purple_bottomspan { get { return Load("purple_bottomspan"); } }
        internal static Bitmap purple_bottom { get { return Load("purple_bottom"); } }
        internal static Bitmap purple_arrowdown { get { return Load("purple_arrowdown"); } }
        /// <summary>
        /// The lanxiang set likewise has seven images, named prefix plus part.
        /// </summary>
        internal static Bitmap lanxiang_arrowup { get { return Load("lanxiang_arrowup"); } }
        internal static Bitmap lanxiang_top { get { return Load("lanxiang_top"); } }
        internal static Bitmap lanxiang_topspan { get { return Load("lanxiang_topspan"); } }
        internal static Bitmap lanxiang_middle { get { return Load("lanxiang_middle"); } }
        internal static Bitmap lanxiang_bottomspan { get { return Load("lanxiang_bottomspan"); } }
        internal static Bitmap lanxiang_bottom { get { return Load("lanxiang_bottom"); } }
        internal static Bitmap lanxiang_arrowdown { get { return Load("lanxiang_arrowdown"); } }
        /// <summary>
        /// The fresh set keeps the same seven parts, each loaded on demand.
        /// </summary>
        internal static Bitmap fresh_arrowup { get { return Load("fresh_arrowup"); } }
        internal static Bitmap fresh_top { get { return Load("fresh_top"); } }
        internal static Bitmap fresh_topspan { get { return Load("fresh_topspan"); } }
        internal static Bitmap fresh_middle { get { return Load("fresh_middle"); } }
        internal static Bitmap fresh_bottomspan { get { return Load("fresh_bottomspan"); } }
        internal static Bitmap fresh_bottom { get { return Load("fresh_bottom"); } }
        internal static Bitmap fresh_arrowdown { get { return Load("fresh_arrowdown"); } }
        /// <summary>
        /// The digital set is the last group and uses the same seven-part layout.
        /// </summary>
        internal static Bitmap digital_arrowup { get { return Load("digital_arrowup"); } }
        internal static Bitmap digital_top { get { return Load("digital_top"); } }
        internal static Bitmap digital_topspan { get { return Load("digital_topspan"); } }
        internal static Bitmap digital_middle { get { return Load("digital_middle"); } }
        internal static Bitmap digital_bottomspan { get { return Load("digital_bottomspan"); } }
        internal static Bitmap digital_bottom { get { return Load("digital_bottom"); } }
        internal static Bitmap digital_arrowdown { get { return Load("digital_arrowdown"); } }
    }
}
