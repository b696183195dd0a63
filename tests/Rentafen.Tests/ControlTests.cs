/*
 * Drives the custom controls directly: PhotoControl zooming and saving, the PictureControl
 * gallery, and ContactControl selection, copying and greyscale rendering. Host puts each control
 * at 290×188 on a shown 600×500 form and pumps the message queue once, so handles and layout
 * exist. The test then invokes the protected handlers through Call and reads private fields
 * through Get.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Contact;
using Photo;
using Picture;
using Xunit;

namespace Rentafen.Tests
{
    public class ControlTests : ProgramTest
    {
        static T Host<T>(T control) where T : Control
        {
            Form form = new Form();
            form.ClientSize = new Size(600, 500);
            control.Size = new Size(290, 188);
            form.Controls.Add(control);
            form.Show();
            Application.DoEvents();
            return control;
        }

        /// <summary>
        /// Each call is one wheel notch. The expected reports show that a delta of 120 lowers the
        /// zoom by 10 and a delta of -120 raises it by 10.
        /// </summary>
        static void Wheel(PhotoControl photo, int delta, int times)
        {
            for (int i = 0; i < times; i++)
                Call(photo, "OnMouseWheel", photo, new MouseEventArgs(MouseButtons.None, 0, 0, 0, delta));
        }

        [Fact]
        public void WheelZoomStaysBetween10And200AndIsReported()
        {
            PhotoControl photo = Host(new PhotoControl());
            List<short> reported = new List<short>();
            photo.NewZoom += zoom => reported.Add(zoom);
            // From 100, nine notches reach the floor of 10. The further notches keep reporting 10
            // instead of going lower.
            Wheel(photo, 120, 12);
            Assert.Equal(10, photo.Zoom);
            // From 10, only 19 of the 25 notches are needed to reach 200 (10 + 19 × 10), and the
            // last report is the clamped 200.
            Wheel(photo, -120, 25);
            Assert.Equal(200, photo.Zoom);
            Assert.Equal(new short[] { 90, 80, 70, 60, 50, 40, 30, 20, 10, 10 }, reported.Take(10));
            Assert.Equal(200, reported.Last());
        }

        [Fact]
        public void PhotoSaveWritesAFinalSizeImageIntoTheWorkDirectory()
        {
            PhotoControl photo = Host(new PhotoControl());
            photo.FinalWidth = 100;
            photo.FinalHeight = 80;
            photo.WorkDirectory = Path.Combine(Folder, "New");
            // With no image opened, Save returns an empty string instead of a path.
            Assert.Equal("", photo.Save());

            // The saved file must have the 100×80 final size, not the 300×200 source size, and its
            // centre pixel keeps the source's black.
            photo.OpenImage(MakePicture(Path.Combine(Folder, "big.png"), 300, 200, Color.Black));
            string file = photo.Save();
            Assert.Equal(Path.Combine(Folder, "New"), Path.GetDirectoryName(file));
            using (Bitmap image = new Bitmap(file))
            {
                Assert.Equal(new Size(100, 80), image.Size);
                Assert.Equal(Color.Black.ToArgb(), image.GetPixel(50, 40).ToArgb());
            }
        }

        [Fact]
        public void GalleryKeepsFinalSizePicturesAndWrapsAround()
        {
            // The 50×50 picture is not of final size and the text file is not an image, so the
            // list holds only picture1 to picture3.png.
            MakePicture(Path.Combine(Pictures, "small.png"), 50, 50, Color.Red);
            File.WriteAllText(Path.Combine(Pictures, "notes.txt"), "x");
            PictureControl gallery = Host(new PictureControl());
            gallery.WorkDirectory = Pictures;
            string[] names = Get<System.Collections.IList>(gallery, "pictures").Cast<object>()
                .Select(p => Path.GetFileName((string)p.GetType().GetProperty("Source").GetValue(p))).ToArray();
            Assert.Equal(new[] { "picture1.png", "picture2.png", "picture3.png" }, names.OrderBy(n => n));

            // Clicks at x 40 and x 240 of the 290-wide control change the selection to 2 and then
            // to 0. The index wraps past both ends of the three-picture list.
            Call(gallery, "OnMouseClick", gallery, new MouseEventArgs(MouseButtons.Left, 1, 40, 94, 0));
            Assert.Equal(2, Get<int>(gallery, "selected"));
            Call(gallery, "OnMouseClick", gallery, new MouseEventArgs(MouseButtons.Left, 1, 240, 94, 0));
            Assert.Equal(0, Get<int>(gallery, "selected"));

            // SelectPicture matches a file in the list by path. It returns false for small.png,
            // which was never listed.
            Assert.True(gallery.SelectPicture(Path.Combine(Pictures, names[1])));
            Assert.Equal(1, Get<int>(gallery, "selected"));
            Assert.False(gallery.SelectPicture(Path.Combine(Pictures, "small.png")));

            object loaded = Get<System.Collections.IList>(gallery, "pictures")[0];
            Image image = (Image)loaded.GetType().GetProperty("Image").GetValue(loaded);
            // Setting WorkDirectory again rebuilds the list and disposes the images loaded before.
            // Reading Width of a disposed Image throws ArgumentException.
            gallery.WorkDirectory = Pictures;
            Assert.Throws<System.ArgumentException>(() => image.Width);
        }

        /// <summary>
        /// Rendering once into an off-screen bitmap lays out the selection rectangles that the
        /// tests then click.
        /// </summary>
        ContactControl Card(ContactInfo info)
        {
            ContactControl card = Host(new ContactControl());
            card.SetContactInfo(ref info);
            using (Bitmap bitmap = new Bitmap(600, 500))
                card.Render(Graphics.FromImage(bitmap));
            return card;
        }

        [Fact]
        public void CopyKeepsTheFixedOrderAndPairsValuesWithSelectedNames()
        {
            ContactInfo info = NewInfo("Ann", "Lee", true, "a@x|", "", "Main St");
            info.AddField("F1", "V1");
            info.AddField("F2", "V2");
            ContactControl card = Card(info);
            List<Selection> items = Get<List<Selection>>(card, "selections");
            // V1 is clicked twice, which clears it again, so five texts stay selected. The copied
            // text follows the card's order (email, address, fields), not the click order. A field
            // with both name and value selected is written as the name, two spaces and the value.
            // The email line ends in a space.
            foreach (string text in new[] { "V2", "F1", "Main St", "a@x", "F2", "V1", "V1" })
            {
                Rectangle rect = items.First(s => s.Text == text).Rect;
                Call(card, "OnMouseDown", card, new MouseEventArgs(MouseButtons.Left, 1, rect.X + 3, rect.Y + 3, 0));
            }
            Assert.Equal(5, card.SelectedCount);
            card.CopyToClipboard();
            Assert.Equal("a@x \r\nMain St\r\nF1\r\nF2  V2", Clipboard.GetText());
        }

        [Fact]
        public void LowDetailRendersGrey()
        {
            ContactControl card = Card(NewInfo("Ann", "Lee", true, "a@x|"));
            // In high detail the sampled pixel is coloured, with red and blue differing. Low
            // detail must give grey at every seventh pixel in both directions.
            using (Bitmap high = (Bitmap)card.RenderToImage(ContactControl.RenderDetails.High))
                Assert.NotEqual(high.GetPixel(100, 200).R, high.GetPixel(100, 200).B);
            using (Bitmap low = (Bitmap)card.RenderToImage(ContactControl.RenderDetails.Low))
            {
                for (int x = 0; x < low.Width; x += 7)
                    for (int y = 0; y < low.Height; y += 7)
                    {
                        Color pixel = low.GetPixel(x, y);
                        Assert.True(pixel.R == pixel.G && pixel.G == pixel.B);
                    }
            }
        }
    }
}
