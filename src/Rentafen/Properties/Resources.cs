/*
 * Exposes a fixed set of bitmaps as static properties, each of which passes its own name to
 * GetBitmap. GetBitmap opens the matching embedded resource in this assembly and builds a Bitmap
 * from it. Nothing is cached, so every property read decodes the image again and gives the caller
 * a separate instance.
 */
namespace Rentafen.Properties
{
    using System.Drawing;

    /// <summary>
    /// Bitmaps used by the forms' designers, read from the PNG files embedded under Resources.
    /// </summary>
    internal class Resources
    {
        internal static Bitmap female { get { return GetBitmap("female"); } }
        internal static Bitmap male { get { return GetBitmap("male"); } }
        internal static Bitmap user1 { get { return GetBitmap("user1"); } }
        internal static Bitmap btnMinus { get { return GetBitmap("btnMinus"); } }
        internal static Bitmap btnPlus { get { return GetBitmap("btnPlus"); } }
        internal static Bitmap email { get { return GetBitmap("email"); } }
        internal static Bitmap phone { get { return GetBitmap("phone"); } }
        internal static Bitmap address1 { get { return GetBitmap("address1"); } }
        internal static Bitmap notes { get { return GetBitmap("notes"); } }
        internal static Bitmap down { get { return GetBitmap("down"); } }
        internal static Bitmap up { get { return GetBitmap("up"); } }
        internal static Bitmap custom { get { return GetBitmap("custom"); } }
        internal static Bitmap reset { get { return GetBitmap("reset"); } }
        internal static Bitmap zoomout { get { return GetBitmap("zoomout"); } }
        internal static Bitmap zoomin { get { return GetBitmap("zoomin"); } }
        internal static Bitmap bmp { get { return GetBitmap("bmp"); } }
        internal static Bitmap gif { get { return GetBitmap("gif"); } }
        internal static Bitmap jpeg { get { return GetBitmap("jpeg"); } }
        internal static Bitmap png { get { return GetBitmap("png"); } }

        /// <summary>
        /// The manifest name is the name between the Rentafen.Resources. prefix and the .png
        /// suffix, so "up" reads Rentafen.Resources.up.png. The name must match exactly. If no
        /// embedded resource has that name, GetManifestResourceStream returns null and the Bitmap
        /// constructor throws.
        /// </summary>
        internal static Bitmap GetBitmap(string name)
        {
            return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("Rentafen.Resources." + name + ".png"));
        }
    }
}
