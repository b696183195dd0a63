/*
 * A user control that shows one image the user can drag with the mouse and zoom with the wheel. It
 * dims everything outside a centred frame of FinalWidth by FinalHeight and saves the framed area
 * as a JPEG. The image's top-left corner (x, y) and the zoom percentage are shared state.
 * GetImageRect turns them into the on-screen rectangle that painting, hit testing, zoom recentring
 * and saving all use. A drag starts when the mouse goes down on the image, is applied by MoveImage
 * on each move, and ends on mouse up.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace Photo
{
    public class PhotoControl : UserControl
    {
        /// <summary>
        /// Zoom as a percentage, where 100 draws the image at its pixel size. The wheel keeps it
        /// between 10 and 200, but the Zoom setter stores any value unchanged.
        /// </summary>
        int zoom = 100;
        /// <summary>
        /// Size in pixels of the centred frame, which is also the size of the bitmap that Save
        /// writes.
        /// </summary>
        int finalWidth = 101;
        int finalHeight = 101;

        /// <summary>
        /// Pointer position at the last drag step; MoveImage shifts the image by the difference
        /// from it.
        /// </summary>
        Point pointOld = new Point();

        /// <summary>
        /// Folder that Save writes into; when empty, the bare file name is used, which resolves
        /// against the process's current directory.
        /// </summary>
        string workDirectory = "";

        public delegate void ZoomChange(short zoom);
        /// <summary>
        /// Raised only by the wheel handler, with the zoom after clamping; setting Zoom or calling
        /// Reset does not raise it.
        /// </summary>
        public event ZoomChange NewZoom;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PhotoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "PhotoControl";
            this.Size = new System.Drawing.Size(198, 165);
            Load += new EventHandler(OnLoad);
            Paint += new PaintEventHandler(OnPaint);
            MouseMove += new MouseEventHandler(OnMouseMove);
            MouseDown += new MouseEventHandler(OnMouseDown);
            MouseUp += new MouseEventHandler(OnMouseUp);
            MouseWheel += new MouseEventHandler(OnMouseWheel);
            this.ResumeLayout(false);

        }

        #endregion

        public int Zoom
        {
            get{
                return (zoom);
            }
            set
            {
                Rectangle rcOld = GetImageRect();
                zoom = value;
                Rectangle rcNew = GetImageRect();

                // Moving the corner by half the change in size keeps the image's centre fixed. For
                // example, a 400 px wide image going from 100 to 50 shrinks by 200, so x grows by
                // 100.
                x += (rcOld.Width - rcNew.Width) / 2;
                y += (rcOld.Height - rcNew.Height) / 2;
                Invalidate();
            }
        }

        public int FinalWidth
        {
            get
            {
                return (finalWidth);
            }
            set
            {
                finalWidth = value;
            }
        }

        public int FinalHeight
        {
            get
            {
                return (finalHeight);
            }
            set
            {
                finalHeight = value;
            }
        }

        public string WorkDirectory
        {
            get
            {
                return (workDirectory);
            }
            set
            {
                workDirectory = value;
            }
        }


        Image imageSource;
        /// <summary>
        /// Top-left corner of the drawn image in client coordinates, at the current zoom.
        /// </summary>
        int x;
        int y;


        /// <summary>
        /// True from a mouse down on the image until the next mouse up.
        /// </summary>
        bool moving = false;

        public PhotoControl()
        {
            InitializeComponent();
        }

        public void OpenImage(string filePath)
        {
            try
            {
                FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                if (fs != null)
                {
                    // An image reads from its stream as long as it lives, so it gets a copy in
                    // memory and the file is closed before decoding.
                    MemoryStream ms = new MemoryStream();
                    fs.CopyTo(ms);
                    fs.Close();
                    Image image = Image.FromStream(ms);
                    if (this.imageSource != null)
                        this.imageSource.Dispose();
                    this.imageSource = image;
                    // Centres the image at its natural size, so it looks centred only while zoom
                    // is 100. If opening or decoding throws, the catch below keeps the previous
                    // image and position.
                    this.x = (Width - imageSource.Width) / 2;
                    this.y = (Height - imageSource.Height) / 2;
                }
            }
            catch (Exception)
            {
            }

            Invalidate();
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // Set on Load. ResizeRedraw repaints the whole control on resize, and double buffering
            // with all painting in WM_PAINT avoids drawing straight to the screen.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        private void OnPaint(object sender, PaintEventArgs e)
        {
            // Each step paints over the one before it: the shading goes over the photo, and the
            // zoom label and border go on top.
            DrawBackground(e.Graphics);
            DrawPhoto(e.Graphics);
            DrawFilter(e.Graphics);
            DrawZoom(e.Graphics);
            DrawBorder(e.Graphics);
        }

        private void DrawBackground(Graphics grx)
        {
            if (grx != null)
            {
                SolidBrush sb = new SolidBrush(Color.FromArgb(255, 127, 127, 127));
                grx.FillRectangle(sb, ClientRectangle);
                sb.Dispose();
            }
        }

        private void DrawBorder(Graphics grx)
        {
            if (grx != null)
            {
                Pen pen = new Pen(Color.Black, 2);
                grx.DrawRectangle(pen, ClientRectangle);
                pen.Dispose();
            }
        }

        private void DrawPhoto(Graphics grx)
        {
            if (grx != null && imageSource != null)
            {
                grx.DrawImage(imageSource, GetImageRect(),
                             new Rectangle(0, 0, imageSource.Width, imageSource.Height),
                               GraphicsUnit.Pixel);
            }

        }

        /// <summary>
        /// Returns an empty rectangle at the origin when there is no image, so Contains is false
        /// and neither dragging nor the move cursor can start. Sizes truncate, so a 640x480 image
        /// at zoom 150 gives 960x720 and at 33 gives 211x158.
        /// </summary>
        private Rectangle GetImageRect()
        {
            Rectangle rc = new Rectangle(0, 0, 0, 0);

            if (imageSource != null)
            {
                double z = (double)zoom / 100;

                rc = new Rectangle(x, y,
                                   (int)(imageSource.Width * z),
                                   (int)(imageSource.Height * z));
            }
            return (rc);
        }

        private void DrawFilter(Graphics grx)
        {
            if (grx != null)
            {
                Pen penMain = new Pen(Color.FromArgb(200, 255, 255, 255));
                SolidBrush sbMain = new SolidBrush(Color.FromArgb(150, 0, 0, 0));

                // Centred with integer division. With the default 198x165 control and a 101x101
                // frame, the frame sits at (48, 32).
                Rectangle rcMain = new Rectangle((Width - finalWidth) / 2, 
                                                 (Height - finalHeight) / 2,
                                                 finalWidth, finalHeight);

                // The left and right strips span the full height, while the top and bottom strips
                // span only the frame width, so no area is shaded twice.
                Rectangle rcLeft = new Rectangle(0, 0, rcMain.X, Height);
                Rectangle rcRight = new Rectangle(rcMain.X + rcMain.Width, 0, Width - (rcMain.X + rcMain.Width), Height);
                Rectangle rcTop = new Rectangle(rcMain.X, 0, rcMain.Width, rcMain.Y);
                Rectangle rcBottom = new Rectangle(rcMain.X, 
                                                   rcMain.Y + rcMain.Height, 
                                                   rcMain.Width, Height - (rcMain.Y + rcMain.Height));

                grx.FillRectangle(sbMain, rcLeft);
                grx.FillRectangle(sbMain, rcTop);
                grx.FillRectangle(sbMain, rcRight);
                grx.FillRectangle(sbMain, rcBottom);

                grx.DrawRectangle(penMain, rcMain);
                penMain.Dispose();
                sbMain.Dispose();
            }        
        }

        private void DrawZoom(Graphics grx)
        {
            if (grx != null)
            {
                SolidBrush sbZoom = new SolidBrush(Color.FromArgb(255, 0, 200, 0));
                FontFamily fmB = new FontFamily("Arial");
                Font fontB = new Font(fmB, 8);

                string sZoom = zoom.ToString() + "%";


                // Label drawn 40 px in from the right edge and 10 px down.
                grx.DrawString(sZoom, fontB, sbZoom,
                           new PointF(Width - 40, 10));
                fontB.Dispose();
                fmB.Dispose();
                sbZoom.Dispose();
            }

        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            Point pnt = new Point(e.X, e.Y);
            Rectangle rc = GetImageRect();

            // The drag is applied before the cursor check, but rc was taken before the move, so
            // the cursor follows the image's previous position.
            MoveImage(pnt);

            if (rc.Contains(pnt))
            {
                Cursor = Cursors.SizeAll;
            }
            else
            {
                Cursor = Cursors.Arrow;
            }
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            Point pnt = new Point(e.X, e.Y);
            if (GetImageRect().Contains(pnt))
            {
                moving = true;
                // Capture keeps mouse events coming to this control while the pointer is dragged
                // outside it.
                Capture = true;
                pointOld = pnt;
            }
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            // Clears the drag state on every mouse up, even when no drag was started.
            moving = false;
            Capture = false;
        }


        private void OnMouseWheel(object sender, MouseEventArgs e)
        {
            Rectangle rcOld = GetImageRect();

            // A positive delta lowers zoom by 10 and a negative delta raises it by 10, clamped to
            // 10 and 200. For example, 15 goes to 5 and is clamped to 10. A value above 200 set
            // through Zoom snaps to 200 on the next negative delta.
            if (e.Delta > 0)
            {
                if (zoom > 10)
                {
                    zoom -= 10;
                    if (zoom < 10)
                    {
                        zoom = 10;
                    }
                }
                else
                {
                    zoom = 10;
                }
            }
            else if (e.Delta < 0)
            {
                if (zoom < 200)
                {
                    zoom += 10;
                    if (zoom > 200)
                    {
                        zoom = 200;
                    }
                }
                else
                {
                    zoom = 200;
                }
            }

            Rectangle rcNew = GetImageRect();

            x += (rcOld.Width - rcNew.Width) / 2;
            y += (rcOld.Height - rcNew.Height) / 2;

            Invalidate();

            ZoomChange handler = NewZoom;
            if (handler != null)
            {
                // The zoom fits in a short because the wheel limits it to 200, but a larger value
                // from the Zoom setter is cast unchecked.
                handler((short)zoom);
            }
        }


        private void MoveImage(Point point)
        {
            if (moving)
            {
                // The difference is old minus new, so subtracting it moves the image with the
                // pointer. If the pointer moves 5 px right, xDiff is -5 and x grows by 5.
                int xDiff = pointOld.X - point.X;
                int yDiff = pointOld.Y - point.Y;
                // Skips the repaint when the pointer did not actually move.
                if (xDiff != 0 || yDiff != 0)
                {
                    x -= xDiff;
                    y -= yDiff;
                    pointOld = point;

                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Restores zoom 100 and recentres the image, or only resets zoom if there is no image.
        /// </summary>
        public void Reset()
        {
            zoom = 100;
            if (imageSource != null)
            {
                x = (Width - imageSource.Width) / 2;
                y = (Height - imageSource.Height) / 2;
            }
            Invalidate();
        }

        /// <summary>
        /// Returns the path written, or an empty string when there is no image or GenerateFilepath
        /// gives no path.
        /// </summary>
        public string Save()
        {
            string filepath = "";

            // Control-sized, so the rectangle from GetImageRect can be drawn into it unchanged.
            Bitmap bmTemp = new Bitmap(Width, Height);

            // Create new Bitmap with size of Photo
            Bitmap bm = new Bitmap(finalWidth, finalHeight);
            if (bm != null)
            {
                Pen penMain = new Pen(Color.FromArgb(200, 255, 255, 255));
                Pen penEdge = new Pen(Color.FromArgb(100, 255, 255, 255));
                SolidBrush sbBackground = new SolidBrush(Color.FromArgb(255, 127, 127, 127));

                Graphics grxTemp = Graphics.FromImage(bmTemp);
                if (grxTemp != null && imageSource != null)
                {
                    // Fill out what is outside filter
                    grxTemp.FillRectangle(sbBackground, 0, 0, Width, Height);

                    // Drawing Image
                    grxTemp.DrawImage(imageSource, GetImageRect(),
                                      new Rectangle(0, 0, imageSource.Width, imageSource.Height),
                                      GraphicsUnit.Pixel);
                    grxTemp.Dispose();

                    Graphics grxPhoto = Graphics.FromImage(bm);
                    if (grxPhoto != null)
                    {
                        // Coordination of filter
                        int filterPosX = (Width - finalWidth) / 2;
                        int filterPosY = (Height - finalHeight) / 2;

                        // Fill out Final Photo Pic from TempBitmap vi Filter
                        Rectangle rc = new Rectangle(filterPosX, filterPosY, finalWidth, finalHeight);
                        grxPhoto.DrawImage(bmTemp, new Rectangle(0, 0, finalWidth, finalHeight),
                                           rc, GraphicsUnit.Pixel);

                        // Draws two light outlines inside the saved photo: an outer one at alpha
                        // 200 and an inner one at alpha 100, inset by one pixel.
                        grxPhoto.DrawRectangle(penMain, 0, 0, finalWidth - 1, finalHeight - 1);
                        grxPhoto.DrawRectangle(penEdge, 1, 1, finalWidth - 3, finalHeight - 3);
                        grxPhoto.Dispose();
                        filepath = GenerateFilepath();
                        if (filepath.Length > 0)
                        {
                            bm.Save(filepath, System.Drawing.Imaging.ImageFormat.Jpeg);
                        }
                    }
                }
                else if (grxTemp != null)
                    grxTemp.Dispose();
                penMain.Dispose();
                penEdge.Dispose();
                sbBackground.Dispose();
                bm.Dispose();
            }
            bmTemp.Dispose();
            return (filepath);
        }

        /// <summary>
        /// Builds a name from the current local time's day, month, year, hour, minute, second and
        /// millisecond, joined without padding or separators. It reads the clock again and retries
        /// while a file of that name exists.
        /// </summary>
        private string GenerateFilepath()
        {
            string workDir = this.workDirectory;
            string filepath = "";

            bool errorWhenSave = false;

            if (workDir.Length > 0 && !Directory.Exists(workDir))
            {
                try
                {
                    Directory.CreateDirectory(workDir);
                }
                catch (Exception)
                {
                    // If the folder can't be created, the method returns an empty string and Save
                    // writes nothing.
                    workDir = "";
                    errorWhenSave = true;
                }
            }
            if (!errorWhenSave)
            {
                // Adds a trailing separator so the time-based name lands inside the folder rather
                // than being appended to its name.
                if (workDir.Length > 0 && workDir[workDir.Length - 1] != Path.DirectorySeparatorChar)
                {
                    workDir += Path.DirectorySeparatorChar;
                }

                do
                {
                    DateTime now = DateTime.Now;

                    filepath = workDir;
                    filepath += now.Day.ToString();
                    filepath += now.Month.ToString();
                    filepath += now.Year.ToString();
                    filepath += now.Hour.ToString();
                    filepath += now.Minute.ToString();
                    filepath += now.Second.ToString();
                    filepath += now.Millisecond.ToString();
                    filepath += ".jpg";
                } while (File.Exists(filepath));

                workDir = filepath;
            }
            return (workDir);
        }
    }
}
