/*
 * A Windows Forms control that shows a carousel of images read from one folder. The selected image
 * sits centred at its native FinalWidth by FinalHeight size, and its neighbours are scaled into
 * squares on each side; clicking a side image steps the selection. Setting WorkDirectory calls
 * LoadPictures, which fills the pictures list, and every paint reads that list and the selected
 * index through DrawPictures. DrawPictures also writes the selected file into path, so Path
 * follows the last drawn or selected picture. The list owns the loaded images, which are disposed
 * on reload and when the control is disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;

using System.Windows.Forms;

namespace Picture
{
    public class PictureControl : UserControl
    {
        public PictureControl()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
        }
        
        /// <summary>
        /// This is both the required image width and the width of the centre frame. Setting it does
        /// not reload, so only the next LoadPictures filters by the new value.
        /// </summary>
        private int finalWidth = 100;
        
        public int FinalWidth
        {
            get
            {
                return finalWidth;
            }
            set
            {
                finalWidth = value;
            }
        }
        
        /// <summary>
        /// Paired with finalWidth; the same rules apply to the height.
        /// </summary>
        private int finalHeight = 100;
        
        public int FinalHeight
        {
            get
            {
                return finalHeight;
            }
            set
            {
                finalHeight = value;
            }
        }
        
        /// <summary>
        /// Holds the source file of the selected picture. It keeps its last value when a reload
        /// finds no pictures.
        /// </summary>
        private string path = "";
        
        public string Path 
        {
            get 
            {
                return path;
            }
        }
        
        private string workDirectory = "";
        
        public string WorkDirectory
        {
        	get
        	{
        		return workDirectory;
        	}
        	set
        	{
        		workDirectory = value;
        		// Because the setter reloads, assigning the same folder again rescans it and
        		// resets the selection to the first picture.
        		LoadPictures();
        		
        		Invalidate();
        	}
        }
        
        /// <summary>
        /// Holds the loaded pictures in the order Directory.GetFiles returned them; this control
        /// owns each PictureInfo's Image.
        /// </summary>
        private List<PictureInfo> pictures = new List<PictureInfo>();
        
        /// <summary>
        /// Index into pictures of the centre image; DrawPictures clamps it and the click handler
        /// wraps it.
        /// </summary>
        private int selected = 0;
        
        /// <summary>
        /// Chooses the language of the empty-gallery message drawn in DrawFilter.
        /// </summary>
        private bool russian = false;
        
		public bool Russian 
		{
			get 
			{
				return russian;
			}
			set 
			{
				russian = value;
			}
		}
	
        /// <summary>
        /// Matches by a case-insensitive comparison of full paths, and because the loop does not
        /// stop, the last match wins. On no match, selected and path stay unchanged and false is
        /// returned. It does not call Invalidate, so the new selection appears at the next repaint.
        /// </summary>
        public bool SelectPicture(string filepath)
        {
        	bool result = false;
        	
        	for (int i = 0; i < pictures.Count; ++i)
        	{
        		if (string.Compare(filepath, pictures[i].Source, true) == 0)
        		{
        			selected = i;
        			path = filepath;
        			
        			result = true;
        		}
        	}
        	
        	return result;
        }

        public void LoadPictures()
        {
            string type = "";

            // Images are disposed before the list is cleared, so a reload does not leave the old
            // images holding their resources.
            foreach (PictureInfo loaded in pictures)
                loaded.Image.Dispose();
            pictures.Clear();
            
            if (Directory.Exists(workDirectory))
            {
            	string[] files = Directory.GetFiles(workDirectory);
            	
            	for (int i = 0; i < files.Length; ++i)
            	{
            		type = files[i];
            		
            		// The extension is whatever follows the last dot of the full path, uppercased.
            		// So "a.png" and "A.PNG" both pass, while ".jpeg" is not in the accepted list.
            		int pos = type.LastIndexOf('.');
            		
            		if (pos != -1)
            		{
            			type = type.Remove(0, pos + 1);
            			type = type.ToUpper();
            			
            			if ((type == "JPG") || (type == "BMP") || (type == "GIF") || (type == "PNG")) 
            			{
							// Files that fail to load are skipped silently by the empty catch.
							try
							{
								Image image = Image.FromFile(files[i]);

								// Only images exactly finalWidth by finalHeight are kept. For
								// example, with the default 100 by 100, a 100x120 file is disposed
								// at once.
								if ((image != null) && (image.Width == finalWidth) && (image.Height == finalHeight))
								{
									PictureInfo info = new PictureInfo();
									
									info.Image = image;
									info.Source = files[i];
									
									pictures.Add(info);
								}
								else if (image != null)
								{
									image.Dispose();
								}
							}
							catch (Exception)
							{
							}
            			}
            		}
            	}
            }
            
            // Every reload starts again at the first picture.
            selected = 0;
            
            if ((selected >= 0) && (selected < pictures.Count))
            {
            	path = pictures[selected].Source;
            }
            
            Invalidate();
        }

        void OnLoad(object sender, EventArgs e)
        {
	    	// Painting goes to an off-screen buffer, resizing repaints the whole control, and
	    	// background erasing is left to the Paint handler.
	    	SetStyle(ControlStyles.DoubleBuffer, true);
	    	SetStyle(ControlStyles.ResizeRedraw, true);
	    	SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        void OnPaint(object sender, PaintEventArgs e)
        {
            // The order matters: the dark filter is drawn over the side images, and the border
            // goes last, on top of everything.
            DrawBackground(e.Graphics);
            DrawPictures(e.Graphics);
            DrawFilter(e.Graphics);
            DrawBorder(e.Graphics);
        }

        private void DrawPictures(Graphics grx)
        {
            if ((grx != null) && (pictures.Count > 0))
            {
                Image leftImage = null;
                Image centerImage = null;
                Image rightImage = null;

                // Clamping keeps the index valid before it is used to read the list.
                if (selected >= pictures.Count)
                {
                    selected = pictures.Count - 1;
                }
                else if (selected < 0)
                {
                    selected = 0;
                }

                centerImage = pictures[selected].Image;
                path = pictures[selected].Source;

                // Neighbours wrap around: with three pictures and selected 0, right is index 1 and
                // left is index 2. With one picture, all three slots show the same image.
                if (selected + 1 >= pictures.Count)
                {
                    rightImage = pictures[0].Image;
                }
                else
                {
                    rightImage = pictures[selected + 1].Image;
                }

                if (selected - 1 < 0)
                {
                    leftImage = pictures[pictures.Count - 1].Image;
                }
                else
                {
                    leftImage = pictures[selected - 1].Image;
                }

                if ((leftImage != null) && (centerImage != null) && (rightImage != null))
                {
                    // DrawImage scales each side image into its square rect, while the centre one
                    // fills a rect of its own stored size.
                    grx.DrawImage(leftImage, GetLeftImageRect());
                    grx.DrawImage(centerImage, GetCenterImageRect());
                    grx.DrawImage(rightImage, GetRightImageRect());
                }
            }
        }

        private void DrawBackground(Graphics grx)
        {
            if (grx != null)
            {
                SolidBrush brush = new SolidBrush(Color.FromArgb(255, 127, 127, 127));

                grx.FillRectangle(brush, ClientRectangle);
                brush.Dispose();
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

        private void DrawFilter(Graphics grx)
        {
            if (grx != null)
            {
                Pen pen = new Pen(Color.FromArgb(200, 255, 255, 255));
                SolidBrush brush = new SolidBrush(Color.FromArgb(150, 0, 0, 0));
                // This is the same centre rectangle as GetCenterImageRect. The four fills cover
                // everything around it: the left and right strips run the full height, while the
                // top and bottom strips span only the centre width, so none overlap.
                Rectangle centerRect = new Rectangle((Width - finalWidth) / 2, (Height - finalHeight) / 2, finalWidth, finalHeight);
                Rectangle leftRect = new Rectangle(0, 0, centerRect.X, Height);
                Rectangle rightRect = new Rectangle(
                    centerRect.X + centerRect.Width,
                    0,
                    Width - (centerRect.X + centerRect.Width),
                    Height
                );
                Rectangle topRect = new Rectangle(
                    centerRect.X,
                    0,
                    centerRect.Width,
                    centerRect.Y
                );
                Rectangle bottomRect = new Rectangle(
                    centerRect.X,
                    centerRect.Y + centerRect.Height,
                    centerRect.Width,
                    Height - (centerRect.Y + centerRect.Height)
                );

                // Black at alpha 150 darkens the side images without hiding them, leaving the
                // centre image undimmed inside a translucent white outline.
                grx.FillRectangle(brush, leftRect);
                grx.FillRectangle(brush, topRect);
                grx.FillRectangle(brush, rightRect);
                grx.FillRectangle(brush, bottomRect);

                grx.DrawRectangle(pen, centerRect);
                pen.Dispose();
                brush.Dispose();
			
				// The empty-gallery message is drawn after the filter so it sits on top, at
				// (10,10), in Russian or English by the russian flag.
				if (pictures.Count == 0)
				{
                	SolidBrush textBrush = new SolidBrush(Color.FromArgb(255, 0, 200, 0));
                	FontFamily fontFamily = new FontFamily("Arial");
                	Font font = new Font(fontFamily, 8);
                	
                	if (russian)
                	{
                		grx.DrawString("Галерея пуста", font, textBrush, new PointF(10, 10));
                	}
                	else
                	{
                		grx.DrawString("The gallery is empty", font, textBrush, new PointF(10, 10));	
                	}
                	font.Dispose();
                	fontFamily.Dispose();
                	textBrush.Dispose();
				}
            }
        }

        private Rectangle GetLeftImageRect()
        {
            Rectangle leftRect = new Rectangle(0, 0, 0, 0);
            Rectangle centerRect = GetCenterImageRect();
            // Each side square fills the gap left of the centre minus 20 pixels and is centred in
            // that gap. For example, with Width 400, Height 200 and finalWidth 100, centre X is
            // 150 and sideSize is 130, so the left square sits at (10, 35), 130 pixels wide, with
            // 10 pixels spare on each side.
            int sideSize = centerRect.X - 20;

            leftRect.X = (centerRect.X - sideSize) / 2;
            leftRect.Y = (Height - sideSize) / 2;
            leftRect.Width = sideSize;
            leftRect.Height = sideSize;

            return leftRect;
        }

        private Rectangle GetCenterImageRect()
        {
            Rectangle centerRect = new Rectangle(0, 0, 0, 0);

            centerRect.X = (Width - finalWidth) / 2;
            centerRect.Y = (Height - FinalHeight) / 2;
            centerRect.Width = finalWidth;
            centerRect.Height = finalHeight;

            return centerRect;
        }

        private Rectangle GetRightImageRect()
        {
            Rectangle rightRect = new Rectangle(0, 0, 0, 0);
            Rectangle centerRect = GetCenterImageRect();
            int sideSize = centerRect.X - 20;

            // Mirrors the left square past the centre's right edge. With the same 400-wide
            // example, X is 10 + 250 = 260, so the square ends at 390.
            rightRect.X = ((centerRect.X - sideSize) / 2) + (centerRect.X + centerRect.Width);
            rightRect.Y = (Height - sideSize) / 2;
            rightRect.Width = sideSize;
            rightRect.Height = sideSize;

            return rightRect;
        }

        /// <summary>
        /// Shows a hand cursor over either side square to mark it as clickable.
        /// </summary>
        void OnMouseMove(object sender, MouseEventArgs e)
        {
            Point mousePoint = new Point(e.X, e.Y);
            Rectangle leftRect = GetLeftImageRect();
            Rectangle rightRect = GetRightImageRect();

            if (leftRect.Contains(mousePoint) || rightRect.Contains(mousePoint))
            {
                Cursor = Cursors.Hand;
            }
            else
            {
                Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Wired to MouseDown in InitializeComponent, so the step happens on press rather than
        /// release. The left square steps back and the right one forward, each wrapping at the ends
        /// of the list before repainting.
        /// </summary>
        void OnMouseClick(object sender, MouseEventArgs e)
        {
            Point mousePoint = new Point(e.X, e.Y);
            Rectangle leftRect = GetLeftImageRect();
            Rectangle rightRect = GetRightImageRect();

            if (leftRect.Contains(mousePoint))
            {
                --selected;

                if (selected < 0)
                {
                    selected = pictures.Count - 1;
                }

                Invalidate();
            }
            else if (rightRect.Contains(mousePoint))
            {
                ++selected;

                if (selected >= pictures.Count)
                {
                    selected = 0;
                }

                Invalidate();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) 
            {
                // Releases the images the control owns, then the designer container.
                foreach (PictureInfo loaded in pictures)
                    loaded.Image.Dispose();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // PictureControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "PictureControl";
            Load += new EventHandler(OnLoad);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseClick);
            this.ResumeLayout(false);
        }
        private IContainer components;
    }
    
    /// <summary>
    /// Pairs a loaded image with the full path it was read from; the control that holds it disposes
    /// the image.
    /// </summary>
    class PictureInfo
    {
    	public PictureInfo()
    	{
    	}
    	
    	private Image image;
    	
    	public Image Image
    	{
    		get
    		{
    			return image;
    		}
    		set
    		{
    			image = value;
    		}
    	}
    	
    	private string source = "";
    	
    	public string Source
    	{
    		get
    		{
    			return source;
    		}
    		set
    		{
    			source = value;
    		}
    	}
    }
}
