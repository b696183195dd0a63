/*
 * Draws a single contact card as a scrollable WinForms control and lets the user select the drawn
 * items and copy them as text. SetContactInfo stores its own copy of the contact and splits the
 * '|' separated email and phone strings into capped lists. Every paint goes through Render, which
 * clears the selections hit list and rebuilds it as DrawName and DrawInfo place each item. It also
 * grows viewSize to the far edge of the content, and that size becomes AutoScrollMinSize. The
 * mouse and keyboard handlers change selected, rectSelection and drawSelection, then invalidate,
 * so the selection is settled during the next paint. RenderToImage runs the same drawing methods
 * on an offscreen bitmap, briefly swapping renderDetails and leaving the selection highlights out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;

namespace Contact
{
    /// <summary>
    /// All rectangles kept in selections and selected are in content coordinates, with the scroll
    /// offset removed. They match the translation OnPaint applies, so every hit test first
    /// subtracts AutoScrollPosition from the mouse position.
    /// </summary>
    public class ContactControl : UserControl
    {
	// Jump from left margin where start to draw a name or other information. In pixels
        private const short posX = 100;
	// How many pixel extends selection rectangle from content size  
        private const short selExtend = 2;
	// Space bitween items
        private const short itemSpace = 6;
        // Max symbols in the name
        private const short maxName = 12;

        private System.ComponentModel.IContainer components;

	//
	// Control's colors:
	//
        // Border color
        Color border = SystemColors.ActiveBorder;
        // Rectangle background color
        Color background = Color.Beige;
        // Not use now
        Color title = Color.FromArgb(100, 0, 0, 0);
        // Name of the contact color
        Color name = Color.FromArgb(255, 40, 40, 40);
        // Text of the fields color
        Color text = Color.FromArgb(255, 60, 60, 60);

	//
	// Files location:
	//
        private string pathPhotos = "";
        /// <summary>
        /// Fallback folder for the contact picture; DrawPhoto looks here only when the file is not
        /// found under pathPhotos.
        /// </summary>
        private string pathPictures = "";
        
	//
	// List of all objects that allows to get mouse coordinates of the corresponded
	// extended class
	//
        private System.Collections.Generic.List<Selection> selections = new System.Collections.Generic.List<Selection>();
  	// The same as Selection class, but all information that was selected by mouse click
        private System.Collections.Generic.List<Selection> selected = new System.Collections.Generic.List<Selection>();

	// Parameters that control drawing borders of the control.
	// All values are in pixels.
        private int marginSize = 10;
        /// <summary>
        /// The beveled frame is drawn from marginSize inward with 15 px bars, and the panel fill
        /// starts borderSize further in. With the defaults the fill begins at 15 px and the name is
        /// placed at x = 10 + 5 + 150 = 165.
        /// </summary>
        private int borderSize = 5;

	//
	// Control detalization parameter:
	// Low - white background, rendered image is converted to black and white.
	// Medium - white background with icons before items like address, email and another.
	// High - themed background, photo frame and icons.
	//
        private RenderDetails renderDetails = RenderDetails.High;

	//
	// Size of the current view. It is also used as the size of the rendered image.
	//
        private Size viewSize = new Size();

	//
	// List that containts emails(maximum 6) and phones(maximum 6). Each object will be made as 
	// Selection.
	//
        private System.Collections.Generic.List<string> listEmails = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Both lists are rebuilt only when SetContactInfo is given a non-null contact. DrawInfo
        /// puts the first three entries on one row and the rest on a second row 18 px lower.
        /// </summary>
        private System.Collections.Generic.List<string> listPhones = new System.Collections.Generic.List<string>();

	// Rectangle that displays a selection rectangle
        Rectangle rectSelection = new Rectangle();

	// Default contact panel's image
        Image imageDefault;
	// Frame that is drawn for the picture
        Image imageFrame;
	// Email icon image
	Image imageEmail;
	// Phone icon image
	Image imagePhone;
	// Address icon image
	Image imageAddress;
	// Note icon image
	Image imageNote;
	// Field icon image
        Image imageField;
	// Big theme imag that is drawn around the whole control
	Image imageTheme;

        /// <summary>
        /// Picks the day and month names used by DrawDefaultPage; the setter repaints so the change
        /// shows at once.
        /// </summary>
        bool russian = false;

        /// <summary>
        /// True from a left press on empty space until mouse up. While true, OnMouseMove resizes
        /// rectSelection and DrawSelection recomputes selected from it on each paint.
        /// </summary>
        Boolean drawSelection = false;

	//
	// Current contact inforamtion
	//
        ContactInfo contact = null;

	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		if( disposing )
		{
			if(components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}

	#region Component Designer generated code
	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent() {
		this.SuspendLayout();
		// 
		// ContactControl
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.AutoScroll = true;
		this.AutoScrollMinSize = new System.Drawing.Size(100, 100);
		this.Name = "ContactControl";
		this.Size = new System.Drawing.Size(154, 157);
		this.Load += new System.EventHandler(this.OnLoad);
		this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
		this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
		this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
		this.Resize += new System.EventHandler(this.OnResize);
		this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
		this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
		this.ResumeLayout(false);

	}
	#endregion

	//	
	// Defines a level of the control detalization. See explanation above.
	//
        public enum RenderDetails
        {
                /// <summary>
                /// In on-screen drawing, Low and Medium both use a white panel, and only Medium and
                /// High draw icons. Only High adds the beige fill, the theme image and the photo
                /// frame. The greyscale conversion happens only in RenderToImage.
                /// </summary>
                Low = 0,
                Medium = 1,
                High = 2
        }
    
	//
	// Shows the date on the default page in Russian.
	//
        public bool Russian
        {
                get
                {
                        return russian;
                }
                set
                {
                        russian = value;
                        // Repaints so the default page switches language immediately.
                        Invalidate();
                }
        }
        
	//
	// Render deatalization parameter
	//
        public RenderDetails Details
        {
                get
                {
                        return renderDetails;
                }
                set
                {
                        // No repaint is requested here; the new level is used on the next paint or
                        // by the next RenderToImage.
                        renderDetails = value;
                }
        }
        
	//
	// Place where the contact phots are saved in the folder.
	//
        public string PathPhotos
        {
                get
                {
                        return pathPhotos;
                }
                set
                {
                        // Read by DrawPhoto on every paint, so a change takes effect the next time
                        // the control is drawn.
                        pathPhotos = value;
                }
        }

	//
	// Alternative folder where the contact pictures are searched.
	//
        public string PathPictures
        {
                get
                {
                        return pathPictures;
                }
                set
                {
                        pathPictures = value;
                }
        }

	//
	// How selected items the mouse clicked.
	//
        public int SelectedCount
        {
                get
                {
                        int ret = 0;

                        if (selected != null)
                        {
                                ret = selected.Count;
                        }

                        return ret;
                }
        }
        
	//
	// Returns true if contact was set
	//
        public bool ContactSet
        {
                get
                {
                        bool ret = false;

                        // Becomes true after SetContactInfo with a non-null object; passing null
                        // makes it false again.
                        if (contact != null)
                        {
                                ret = true;
                        }

                        return ret;
                }
        }

	//
	// Adds event processing the keyboard click
	//
        public event ContactKeyDown OnContactKeyDown;

	// public
	// 	Initialize the control.
	public ContactControl()
	{
		// Only wires up the event handlers. The resource images stay null until the Load event
		// runs LoadImages, so drawing before then skips icons, frame and photo.
		InitializeComponent();
	}

	//
	// Render the contact control in an image the defined detalization level. 
	// See explanation above the RenderDetalization enumerator.
	//
        public Image RenderToImage(RenderDetails details)
        {
        	// Local size starting at 0x0 that DrawName and DrawInfo grow. Using it keeps this
        	// offscreen pass from changing viewSize, which already holds the size from the last
        	// on-screen Render.
        	Size size = new Size();

        	Image image = null;
        	// Saved so the on-screen level can be restored whether drawing succeeds or throws.
        	RenderDetails previous = this.renderDetails;

        	// Only queues a screen repaint; the bitmap below is drawn synchronously and does not
        	// depend on it.
        	this.Invalidate();

                // viewSize stays 0x0 until Render has run at least once, so a control that has
                // never painted returns null here.
                if (this.viewSize.Width > 0 && this.viewSize.Height > 0)
                {
                        try
                        {
                                // The minimum of 550x250 is written into the viewSize field
                                // itself. That changed size lasts only until the next Render
                                // resets it to 200x150.
                                if (this.viewSize.Width < 550)
                                {
                                        this.viewSize.Width = 550;
                                }

                                if (this.viewSize.Height < 250)
                                {
                                        this.viewSize.Height = 250;
                                }

                                // The new bitmap is sized from the last on-screen content extent,
                                // clamped to the minimum above. Its pixels start transparent until
                                // DrawBackground fills them.
                                image = new Bitmap(this.viewSize.Width, this.viewSize.Height);

                                Graphics grx = Graphics.FromImage(image);

                                // The drawing methods read renderDetails rather than taking a
                                // parameter, so the field is swapped to the requested level for
                                // the duration of this pass.
                                this.renderDetails = details;

                                grx.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                                grx.InterpolationMode = InterpolationMode.High;
                                grx.PixelOffsetMode = PixelOffsetMode.HighQuality;
                                grx.SmoothingMode = SmoothingMode.HighQuality;

                                // Passing true makes DrawBackground use viewSize as the area and a
                                // solid white outer fill, instead of the client area and a
                                // focus-dependent grey.
                                this.DrawBackground(grx, true);

                                // With no contact the image gets only the background, not the
                                // default page. DrawSelection is not called, so selection
                                // highlights never appear in the image. DrawName and DrawInfo
                                // still append to selections, and the next Render clears the list.
                                if (this.contact != null)
                                {
                                        this.DrawPhoto(grx);
                                        this.DrawName(grx, ref size);
                                        this.DrawInfo(grx, ref size);
                                }
                                
                                grx.Dispose();

                                // Restored before the greyscale step, which is why that step tests
                                // details and not the field.
                                this.renderDetails = previous;

                                // Greyscale conversion applies only to Low. It uses the argument,
                                // because renderDetails has already been restored above.
                                if (details == RenderDetails.Low)
                                {
                                        ImageToBlackWhite(ref image);
                                }
                        }
                        catch (System.Exception)
                        {
                                // Any failure restores the saved level. If it happened after the
                                // bitmap was created, the partly drawn bitmap is still returned;
                                // otherwise the result is null.
                                this.renderDetails = previous;
                        }
                }

                return (image);
        }

	//
	// Sets a new contact information.
	//
        public void SetContactInfo(ref ContactInfo info)
        {
                // Buffers that GetField fills by reference on each loop pass.
                string field = "";
                string value = "";

                if (contact != null)
                {
                        contact = null;
                }

                // Selections from the previous contact would point at rectangles and ids of
                // content that is no longer drawn, so they are dropped.
                selected.Clear();

                if (info != null)
                {
                        // Builds a separate ContactInfo and assigns each property from info, so
                        // the control does not hold the caller's object itself. Custom fields are
                        // re-added one by one through AddField.
                        contact = new ContactInfo();

                        contact.FirstName = info.FirstName;
                        contact.MiddleName = info.MiddleName;
                        contact.LastName = info.LastName;
                        contact.Id = info.Id;
                        contact.Address = info.Address;
                        contact.Email = info.Email;
                        contact.Male = info.Male;
                        contact.Note = info.Note;
                        contact.Phone = info.Phone;
                        contact.Picture = info.Picture;
                        contact.Hash = info.Hash;

                        // Custom fields are copied in index order, which is also the order
                        // DrawInfo draws them.
                        for (int i = 0; i < info.FieldCount; i++)
                        {
                                info.GetField(i, ref field, ref value);
                                contact.AddField(field, value);
                        }
                }

                // When info is null, contact stays null and the email and phone lists keep their
                // old entries. They are not drawn without a contact and are rebuilt before the
                // next contact is shown.
                if (contact != null)
                {
                        listEmails.Clear();
                        listPhones.Clear();

                        string emails = contact.Email;

                        string[] array = emails.Split('|');

                        for (int i = 0; i < array.Length; i++)
                        {
                                string strEmail = array[i];

                                // Removes a space from the end of the email address
                                while (strEmail.Length > 0 && strEmail[strEmail.Length - 1] == ' ')
                                {
                                        strEmail = strEmail.Remove(strEmail.Length - 1);
                                }

                                if (strEmail.Length > 0)
                                {
                                        listEmails.Add(strEmail);

                                        // The cap counts only non-empty entries; every token after
                                        // the sixth kept address is ignored.
                                        if (listEmails.Count >= 6)
                                        {
                                                break;
                                        }
                                }
                        }

                        string phones = contact.Phone;

                        // Same split, trim and cap-at-six rule as the emails, applied to the Phone
                        // string.
                        array = phones.Split('|');

                        for (int i = 0; i < array.Length; i++)
                        {
                                string strPhone = array[i];

                                // Removes a space from the end of the phone number
                                while (strPhone.Length > 0 && strPhone[strPhone.Length - 1] == ' ')
                                {
                                        strPhone = strPhone.Remove(strPhone.Length - 1);
                                }

                                if (strPhone.Length > 0)
                                {
                                        listPhones.Add(strPhone);

                                        if (listPhones.Count >= 6)
                                        {
                                                break;
                                        }
                                }
                        }
                }

                // Repaints so Render rebuilds the hit list and the scroll size for the new
                // content.
                Invalidate();
        }

	//
	// Get current contact information.
	//
        public void GetContactInfo(ref ContactInfo info)
        {
                string field = "";
                string value = "";

                // Whatever object was passed in is replaced, never filled. With no contact set,
                // the caller gets back null.
                if (info != null)
                {
                        info = null;
                }

                if (contact != null)
                {
                        // A fresh ContactInfo is filled from the stored contact, mirroring
                        // SetContactInfo, so the caller never gets the control's own instance.
                        info = new ContactInfo();

                        info.FirstName = contact.FirstName;
                        info.MiddleName = contact.MiddleName;
                        info.LastName = contact.LastName;
                        info.Id = contact.Id;
                        info.Address = contact.Address;
                        info.Email = contact.Email;
                        info.Male = contact.Male;
                        info.Note = contact.Note;
                        info.Phone = contact.Phone;
                        info.Picture = contact.Picture;
                        info.Hash = contact.Hash;

                        for (int i = 0; i < contact.FieldCount; i++)
                        {
                                contact.GetField(i, ref field, ref value);
                                info.AddField(field, value);
                        }
                }
        }

	//
	// Copy selected information to the clipboard
	//
        public void CopyToClipboard()
        {
                // The text is built in a fixed order: name, emails, phones, address, note, then
                // fields. Selection order has no effect, and each group that has content is
                // separated from the previous text by CRLF.
                string strCopy = "";

                int i = 0;
                Boolean flag = false;

                // Full Name information
                i = 0;
                // Only the first Name entry in selected is used.
                while (i < selected.Count)
                {
                        if (selected[i].SelectionType == Selection.Type.Name)
                        {
                                strCopy += selected[i].Text;
                                break;
                        }

                        i++;
                }

                // Emails
                flag = true;
                // flag stays true until the first matching item of this group, so the CRLF is
                // added once and only when something is already in strCopy.
                i = 0;
                while (i < selected.Count)
                {
                        if (selected[i].SelectionType == Selection.Type.Email)
                        {
                                if (flag)
                                {
                                        if (strCopy.Length > 0)
                                        {
                                                strCopy += "\r\n";
                                        }
                                        flag = false;
                                }

                                strCopy += selected[i].Text + " ";
                        }

                        i++;
                }

                // Phone numbers
                flag = true;
                i = 0;
                while (i < selected.Count)
                {
                        if (selected[i].SelectionType == Selection.Type.Phone)
                        {
                                if (flag)
                                {
                                        if (strCopy.Length > 0)
                                        {
                                                strCopy += "\r\n";
                                        }
                                        flag = false;
                                }

                                // Phones follow the same one-line, space-separated form as emails.
                                strCopy += selected[i].Text + " ";
                        }

                        i++;
                }

                // Address
                flag = true;
                i = 0;
                while (i < selected.Count)
                {
                        if (selected[i].SelectionType == Selection.Type.Address)
                        {
                                if (flag)
                                {
                                        if (strCopy.Length > 0)
                                        {
                                                strCopy += "\r\n";
                                        }
                                        flag = false;
                                }

                                // Only the first selected Address entry is copied, and the loop
                                // stops there.
                                strCopy += selected[i].Text;
                                break;
                        }

                        i++;
                }

                // Note text copy
                flag = true;
                i = 0;
                while (i < selected.Count)
                {
                        if (selected[i].SelectionType == Selection.Type.Note)
                        {
                                if (flag)
                                {
                                        if (strCopy.Length > 0)
                                        {
                                                strCopy += "\r\n";
                                        }
                                        flag = false;
                                }

                                // Only the first selected Note entry is copied.
                                strCopy += selected[i].Text;
                                break;
                        }

                        i++;
                }

                // Name and value fields copy
                flag = true;
                i = 0;
                while (i < selected.Count)
                {
                        // Unlike the other groups, every field name gets its own line: the first
                        // one after a CRLF only if text exists, each later one after a CRLF
                        // unconditionally.
                        if (selected[i].SelectionType == Selection.Type.FieldName)
                        {
                                if (flag)
                                {
                                        if (strCopy.Length > 0)
                                        {
                                                strCopy += "\r\n";
                                        }
                                        flag = false;
                                }
                                else
                                {
                                        strCopy += "\r\n";
                                }

                                // The copied name is the drawn text, so a long name comes out in
                                // its cut form with "...".
                                strCopy += selected[i].Text;

                                // The matching value is found by equal Rect.Top. DrawInfo draws a
                                // field's name and value at the same Y and inflates both the same
                                // way, so their tops agree. A selected value whose name is not
                                // selected is not copied, and a name without a selected value is
                                // copied alone.
                                for (int j = 0; j < selected.Count; j++)
                                {
                                        if (selected[j].SelectionType == Selection.Type.FieldValue)
                                        {
                                                Rectangle rectVal = selected[j].Rect;
                                                if (rectVal.Top == selected[i].Rect.Top)
                                                {
                                                        // Two spaces separate the name from its value, e.g.
                                                        // "Birthday  May 5".
                                                        strCopy += "  " + selected[j].Text;
                                                        break;
                                                }
                                        }
                                }
                        }

                        i++;
                }

                // Nothing is placed on the clipboard when no selected item produced text. Passing
                // true asks for the data to stay available after the application exits.
                if (strCopy.Length > 0)
                {
                        Clipboard.SetDataObject(strCopy, true);
                }
        }
        
	//
	// Load all pictures
	//
        private void OnLoad(object sender, EventArgs e)
        {
            // AllPaintingInWmPaint, DoubleBuffer and UserPaint together make painting happen
            // off-screen in the Paint handler, avoiding flicker. ResizeRedraw repaints the whole
            // client area on every size change.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);

            // Images are loaded here rather than in the constructor, so they are null until the
            // control is loaded.
            LoadImages();
        }

	// Load images from the resources
        private void LoadImages()
        {
                // Each image is read from a resource embedded in this assembly, named with the
                // "Contact.Resources." prefix.
                Assembly assembly = this.GetType().Assembly;
                
                imageDefault = Image.FromStream(assembly.GetManifestResourceStream("Contact.Resources.rentafen.png"));
                imageFrame = Image.FromStream(assembly.GetManifestResourceStream("Contact.Resources.frame.png"));
                imageEmail = Image.FromStream(assembly.GetManifestResourceStream("Contact.Resources.email.png"));
                imagePhone = Image.FromStream(assembly.GetManifestResourceStream("Contact.Resources.phone.png"));
                imageAddress = Image.FromStream(assembly.GetManifestResourceStream("Contact.Resources.address.png"));
                imageNote = Image.FromStream(assembly.GetManifestResourceStream("Contact.Resources.note.png"));
                imageField = Image.FromStream(assembly.GetManifestResourceStream("Contact.Resources.field.png"));
                imageTheme = Image.FromStream(assembly.GetManifestResourceStream("Contact.Resources.theme.png"));
        }

        private void OnPaint(object sender, PaintEventArgs e)
        {
                // AutoScrollPosition is zero or negative. When scrolled down 40 px it is (0,-40),
                // so content drawn at y = 200 appears at y = 160 and all drawing can use content
                // coordinates.
                Matrix mtrxTransform = new Matrix();

                mtrxTransform.Translate(AutoScrollPosition.X, AutoScrollPosition.Y,
                MatrixOrder.Append);

                e.Graphics.Transform = mtrxTransform;

                // Rendering is shared with RenderToImage through the same drawing methods; Render
                // adds the selection overlay and the default page.
                this.Render(e.Graphics);
        }

	//
	// Rendering the contact ifnormation
	//
        public void Render(Graphics grx)
        {
                // Reset to a 200x150 minimum each pass; DrawName and DrawInfo only ever grow it to
                // the right and bottom edge of the furthest item.
                viewSize.Width = 200;
                viewSize.Height = 150;

                // The hit list is rebuilt from scratch while drawing. Ids restart at 0 and 1 each
                // pass, so unchanged content gets the same ids, which is how selected entries keep
                // matching.
                selections.Clear();

                grx.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                grx.InterpolationMode = InterpolationMode.High;
                grx.PixelOffsetMode = PixelOffsetMode.HighQuality;
                grx.SmoothingMode = SmoothingMode.HighQuality;
                
                // The background is drawn first so photo, text and highlights land on top of it.
                this.DrawBackground(grx, false);

                if (contact != null)
                {
                        this.DrawPhoto(grx);
                        this.DrawName(grx, ref viewSize);
                        this.DrawInfo(grx, ref viewSize);

                        // Must come after DrawName and DrawInfo, because it reconciles the drag
                        // rectangle against the selections list they just rebuilt.
                        this.DrawSelection(grx);
                }
                else
                {
                        // Without a contact, selections stays empty, so clicks and Ctrl+A select
                        // nothing.
                        this.DrawDefaultPage(grx);
                }

                // Adds a 50 px margin before setting the scroll size. Content ending at 480x390
                // gives AutoScrollMinSize 530x440. DrawBackground and DrawDefaultPage read this
                // value on the next paint.
                viewSize.Height += 50;
                viewSize.Width += 50;
                this.AutoScrollMinSize = viewSize;
        }

        private void OnResize(object sender, EventArgs e)
        {
        	// Repaints so the frame is redrawn to fit the new client size.
        	Invalidate();
        }

        private void DrawBackground(Graphics grx, bool image)
        {
                if (grx != null)
                {
                        // On screen the frame fits the client area; for an image it fits viewSize.
                        System.Drawing.Rectangle drawRect = this.ClientRectangle;

                        if (image) drawRect = new Rectangle(0, 0, viewSize.Width, viewSize.Height);

                        SolidBrush brsBkgr = null;
                        SolidBrush brsRect = null;
                        SolidBrush brsInnerLight = new SolidBrush(Color.FromArgb(255, 150, 150, 150));
                        SolidBrush brsInnerDark = new SolidBrush(Color.FromArgb(255, 80, 80, 80));

                        // The outer fill is white for images, translucent light grey while the
                        // control has focus, and solid grey otherwise.
                        if (image)
                        {
                                brsRect = new SolidBrush(Color.FromArgb(255, 255, 255, 255));
                        }
                        else if (Focused)
                        {
                                brsRect = new SolidBrush(Color.FromArgb(100, 210, 210, 210));
                        }
                        else
                        {
                                brsRect = new SolidBrush(Color.FromArgb(255, 180, 180, 180));
                        }

                        if (this.renderDetails == RenderDetails.High)
                        {
                                brsBkgr = new SolidBrush(this.background);
                        }
                        else
                        {
                                brsBkgr = new SolidBrush(Color.White);
                        }

                        // On screen the area is widened to the scroll size from the previous
                        // Render, so the frame surrounds the whole scrollable content.
                        if (!image)
                        {
                                if (drawRect.Width < this.AutoScrollMinSize.Width)
                                {
                                        drawRect.Width = this.AutoScrollMinSize.Width;
                                }

                                if (drawRect.Height < this.AutoScrollMinSize.Height)
                                {
                                        drawRect.Height = this.AutoScrollMinSize.Height;
                                }
                        }

                        // Background
                        grx.FillRectangle(brsRect, drawRect);

                        // Round corners
                        grx.FillEllipse(brsInnerLight, new Rectangle(marginSize, marginSize, 30, 30));
                        // Four 30 px circles sit at the corners, inset by marginSize. The left and
                        // top ones are light and the right and bottom ones dark, giving a bevel.
                        grx.FillEllipse(brsInnerDark, new Rectangle(drawRect.Width - (30 + marginSize), marginSize, 30, 30));
                        grx.FillEllipse(brsInnerLight, new Rectangle(marginSize, drawRect.Height - marginSize - 30, 30, 30));
                        grx.FillEllipse(brsInnerDark, new Rectangle(drawRect.Width - (30 + marginSize), drawRect.Height - marginSize - 30, 30, 30));

                        // Four 15 px bars join the corner circles, completing a rounded frame
                        // band.
                        grx.FillRectangle(brsInnerLight, new Rectangle(marginSize, marginSize + 15, 15, drawRect.Height - (marginSize * 2 + 30)));
                        grx.FillRectangle(brsInnerLight, new Rectangle(marginSize + 15, marginSize, drawRect.Width - (marginSize * 2 + 30), 15));
                        grx.FillRectangle(brsInnerDark, new Rectangle(drawRect.Width - marginSize - 15, marginSize + 15, 15, drawRect.Height - (marginSize * 2 + 30)));
                        grx.FillRectangle(brsInnerDark, new Rectangle(marginSize + 15, drawRect.Height - marginSize - 15, drawRect.Width - (marginSize * 2 + 30), 15));

                        // The panel fill repeats the rounded shape inset by borderSize: four
                        // corner circles plus two overlapping rectangles. For a 300x200 area with
                        // the defaults, the wide rectangle is at x = 30, y = 15 and is 240x170.
                        grx.FillEllipse(brsBkgr, new Rectangle(marginSize + borderSize, marginSize + borderSize, 30, 30));
                        grx.FillEllipse(brsBkgr, new Rectangle(drawRect.Width - (marginSize + borderSize) - 30, marginSize + borderSize, 30, 30));
                        grx.FillEllipse(brsBkgr, new Rectangle(marginSize + borderSize, drawRect.Height - (marginSize + borderSize) - 30, 30, 30));
                        grx.FillEllipse(brsBkgr, new Rectangle(drawRect.Width - (marginSize + borderSize) - 30, drawRect.Height - (marginSize + borderSize) - 30, 30, 30));

                        grx.FillRectangle(brsBkgr, new Rectangle(marginSize + borderSize + 15,marginSize + borderSize, drawRect.Width - (marginSize * 2 + borderSize * 2 + 30), drawRect.Height - (marginSize * 2 + borderSize * 2)));
                        grx.FillRectangle(brsBkgr, new Rectangle(marginSize + borderSize, marginSize + borderSize + 15, drawRect.Width - (marginSize * 2 + borderSize * 2), drawRect.Height - (marginSize * 2 + borderSize * 2 + 30)));

                        brsRect.Dispose();
                        brsBkgr.Dispose();
                        brsInnerLight.Dispose();
                        brsInnerDark.Dispose();

                        // Theme:
                        if (this.renderDetails == RenderDetails.High && this.contact != null)
                        {
                                if (imageTheme != null)
                                {
                                        grx.DrawImage(imageTheme, new Point(15, 15));
                                }
                        }
                }
        }

        void DrawPhoto(Graphics grx)
        {
                Image img = null;

                // The photo is drawn only when the frame image is loaded, even at Low and Medium
                // where the frame itself is not drawn.
                if (grx != null) if (imageFrame != null)
                {
                        if (renderDetails == RenderDetails.High)
                        {
                                // The frame sits at (30,30) with the default margin and border.
                                grx.DrawImage(imageFrame, new Point(marginSize + borderSize + 15, marginSize + borderSize + 15));
                        }

                        // pathPhotos is checked first and pathPictures second. Nothing is drawn
                        // when neither folder has the file.
                        if (System.IO.File.Exists(this.pathPhotos + "\\" + contact.Picture))
                        {
                                img = System.Drawing.Image.FromFile(System.IO.Path.Combine(this.pathPhotos, contact.Picture));
                        }
                        else if (System.IO.File.Exists(this.pathPictures + "\\" + contact.Picture))
                        {
                                img = System.Drawing.Image.FromFile(System.IO.Path.Combine(this.pathPictures, contact.Picture));
                        }

                        if (img != null)
                        {
                                // The photo is drawn at its own size at (38,38), 8 px inside the
                                // frame's corner.
                                grx.DrawImage(img, new Point(marginSize + borderSize + 23, marginSize + borderSize + 23));
                                // The file is read again and released on every paint.
                                img.Dispose();
                        }
                }
        }

        void DrawDefaultPage(Graphics grx)
        {
                if (grx != null)
                {
                        Point offset;

                        Rectangle rect = this.ClientRectangle;
                        int width = rect.Width;
                        int height = this.ClientRectangle.Height;

                        // The drawing area is at least the scroll size, the same widening
                        // DrawBackground applies.
                        if (width < this.AutoScrollMinSize.Width)
                        {
                                width = this.AutoScrollMinSize.Width;
                        }

                        if (height < this.AutoScrollMinSize.Height)
                        {
                                height = this.AutoScrollMinSize.Height;
                        }

                        if (this.imageDefault != null)
                        {
                            // The default image is centred only if it is smaller than the area in
                            // both directions. A 100x80 image in 300x200 is placed at (100,60);
                            // otherwise it is not drawn.
                            if (imageDefault.Width < width && imageDefault.Height < height)
                            {
                                offset = new Point();

                                offset.X = (width - imageDefault.Width) / 2;
                                offset.Y = (height - imageDefault.Height) / 2;

                                grx.DrawImage(imageDefault, offset);
                            }
                        }

                        FontFamily fontFam = new FontFamily("Arial");
                        DateTime dt = DateTime.Now;
                        string date = "";
                        int dim = 10;
                        
                        // The day-of-week name and month name come from these two switches;
                        // Russian or English is chosen by the russian flag.
                        if (russian)
                        {
                                switch (dt.DayOfWeek)
                                {
                                case DayOfWeek.Monday:
                                        date = "Понедельник, ";
                                        break;
                                case DayOfWeek.Tuesday:
                                        date = "Вторник, ";
                                        break;
                                case DayOfWeek.Wednesday:
                                        date = "Среда, ";
                                        break;
                                case DayOfWeek.Thursday:
                                        date = "Четверг, ";
                                        break;
                                case DayOfWeek.Friday:
                                        date = "Пятница, ";
                                        break;
                                case DayOfWeek.Saturday:
                                        date = "Суббота, ";
                                        break;
                                case DayOfWeek.Sunday:
                                        date = "Воскресение, ";
                                        break;
                                }

                                switch (dt.Month)
                                {
                                case 1:
                                        date += "Январь ";
                                        break;
                                case 2:
                                        date += "Февраль ";
                                        break;
                                case 3:
                                        date += "Март ";
                                        break;
                                case 4:
                                        date += "Апрель ";
                                        break;
                                case 5:
                                        date += "Май ";
                                        break;
                                case 6:
                                        date += "Июнь ";
                                        break;
                                case 7:
                                        date += "Июль ";
                                        break;
                                case 8:
                                        date += "Август ";
                                        break;
                                case 9:
                                        date += "Сентябрь ";
                                        break;
                                case 10:
                                        date += "Октябрь ";
                                        break;
                                case 11:
                                        date += "Ноябрь ";
                                        break;
                                case 12:
                                        date += "Декабрь ";
                                        break;
                                }

                        }
                        else
                        {
                                switch (dt.DayOfWeek)
                                {
                                case DayOfWeek.Monday:
                                        date = "Monday, ";
                                        break;
                                case DayOfWeek.Tuesday:
                                        date = "Tuesday, ";
                                        break;
                                case DayOfWeek.Wednesday:
                                        date = "Wednesday, ";
                                        break;
                                case DayOfWeek.Thursday:
                                        date = "Thursday, ";
                                        break;
                                case DayOfWeek.Friday:
                                        date = "Friday, ";
                                        break;
                                case DayOfWeek.Saturday:
                                        date = "Saturday, ";
                                        break;
                                case DayOfWeek.Sunday:
                                        date = "Sunday, ";
                                        break;
                                }

                                switch (dt.Month)
                                {
                                case 1:
                                        date += "January ";
                                        break;
                                case 2:
                                        date += "February ";
                                        break;
                                case 3:
                                        date += "March ";
                                        break;
                                case 4:
                                        date += "April ";
                                        break;
                                case 5:
                                        date += "May ";
                                        break;
                                case 6:
                                        date += "June ";
                                        break;
                                case 7:
                                        date += "July ";
                                        break;
                                case 8:
                                        date += "August ";
                                        break;
                                case 9:
                                        date += "September ";
                                        break;
                                case 10:
                                        date += "October ";
                                        break;
                                case 11:
                                        date += "November ";
                                        break;
                                case 12:
                                        date += "December ";
                                        break;
                                }
                        }

                        // Appends the day number, giving text such as "Monday, March 5".
                        date += dt.Day;

                        // Date
                        SizeF size = grx.MeasureString(date, new Font(fontFam, dim, FontStyle.Bold));
                        // The date is right-aligned using the control's Width, 40 px in from the
                        // right edge and 40 px from the top.
                        Point pointDate = new Point((int)(Width - (size.Width + 40)), 40);
                        // The backdrop pads the text by 10 px on the left and right, 5 px above
                        // and 3 px below.
                        Rectangle rectBack = new Rectangle(pointDate.X - 10, pointDate.Y - 5, (int)(size.Width) + 20, (int)(size.Height) + 8);

                        // The date is drawn only when its backdrop plus 60 px fits inside the
                        // drawing width.
                        if (rectBack.Width + 60 < width)
                        {
                                grx.FillRectangle(new SolidBrush(Color.FromArgb(200, 200, 51, 0)), rectBack);
                                grx.DrawString(date, new Font(fontFam, dim, FontStyle.Bold), Brushes.White, pointDate);
                        }
                }
        }

        void DrawName(Graphics grx, ref Size sizeView)
        {
                string name = "";

                if (grx != null)
                {
                        SolidBrush brs = new SolidBrush(this.name);
                        FontFamily fontFam = new FontFamily("Arial");

                        // The joined string always holds the two separating spaces, so it is never
                        // empty. An empty middle name leaves two spaces between first and last
                        // name.
                        name = contact.FirstName + " " + contact.MiddleName + " " + contact.LastName;
 
                        if (fontFam != null && name.Length > 0)
                        {
                                // With the defaults the name is drawn at (165,95), to the right of
                                // the photo frame, in 16 pt bold.
                                Point pointName = new Point(marginSize + borderSize + 150, marginSize + borderSize + 80);
                                Font fnt = new Font(fontFam, 16, FontStyle.Bold);

                                grx.DrawString(name, fnt, brs, new PointF(pointName.X, pointName.Y));

                                SizeF size = grx.MeasureString(name, fnt);
                                Rectangle rectName = new Rectangle(pointName.X, pointName.Y, (int)size.Width, (int)size.Height);
                                // The view size grows from the uninflated text rectangle here; the
                                // hit rectangle is inflated afterwards.
                                if (rectName.X + rectName.Width > sizeView.Width)
                                {
                                        sizeView.Width = rectName.X + rectName.Width;
                                }

                                if (rectName.Y + rectName.Height > sizeView.Height)
                                {
                                        sizeView.Height = rectName.Y + rectName.Height;
                                }

                                // Gets an info about mouse coordinates
                                rectName.Inflate(selExtend, selExtend);
                                // The name always takes id 0; DrawInfo numbers its items from 1,
                                // so ids never clash within one pass.
                                Selection selection = new Selection(name, rectName, Selection.Type.Name, 0);
                                this.selections.Add(selection);
                        }
                }
        }

        void DrawInfo(Graphics grx, ref Size sizeView)
        {
                // Info starts at (45,175) with the defaults. Each section moves posIni.Y down for
                // the next one.
                Point posIni = new Point(marginSize + borderSize + 30, marginSize + borderSize + 160);

                SolidBrush brsField = new SolidBrush(Color.Black);
                SolidBrush brs = new SolidBrush(this.text);
                FontFamily fontFam = new FontFamily("Arial");
                Font fnt = new Font(fontFam, 9, FontStyle.Bold);
                // Running id for every item drawn below. Email, phone, address, note, field name
                // and field value each take the next number.
                short idInfo = 1;

                if (grx != null)
                {
                        Point pos = posIni;
                        Point posRest = posIni;
                        
                        // Emails
                        if (this.listEmails.Count > 0)
                        {
                                if (this.imageEmail != null)
                                {
                                        if (this.renderDetails == RenderDetails.High || renderDetails == RenderDetails.Medium)
                                        {
                                                grx.DrawImage(this.imageEmail, pos);
                                        }

                                        // Text moves to x = posX only when the icon image exists,
                                        // even at Low where the icon itself is not drawn.
                                        pos.X = posX;
                                        posRest.X = posX;
                                }

                                // A single row of fewer than four emails is shifted 8 px down to
                                // line up with the icon.
                                if (this.listEmails.Count < 4) pos.Y += 8;

                                for (int i = 0; i < this.listEmails.Count; i++)
                                {
                                        // The fourth email starts a second row 18 px below the
                                        // section top. With five emails, items 0 to 2 sit at y =
                                        // 175 and items 3 and 4 at y = 193, each row starting at x
                                        // = 100.
                                        if (i == 3)
                                        {
                                                pos = posRest;
                                                pos.Y += 18;
                                        }

                                        grx.DrawString(this.listEmails[i], fnt, brs, pos);

                                        SizeF size = grx.MeasureString(this.listEmails[i], fnt);
                                        Rectangle rectEmail = new Rectangle(pos.X, pos.Y, (int)size.Width, (int)size.Height);
                                        rectEmail.Inflate(selExtend, selExtend);
                                        if (rectEmail.X + rectEmail.Width > sizeView.Width)
                                        {
                                                sizeView.Width = rectEmail.X + rectEmail.Width;
                                        }

                                        if (rectEmail.Y + rectEmail.Height > sizeView.Height)
                                        {
                                                sizeView.Height = rectEmail.Y + rectEmail.Height;
                                        }

                                        // Gets an info about mouse coordinates
                                        Selection selection = new Selection(this.listEmails[i], rectEmail, Selection.Type.Email, idInfo++);
                                        this.selections.Add(selection);

                                        // The next item starts after the inflated width plus
                                        // itemSpace. Text 80 px wide at x = 100 has its hit
                                        // rectangle spanning 98 to 182, so the next starts at 190.
                                        pos.X += rectEmail.Width + itemSpace;
                                }

                                // Each non-empty email or phone section takes a fixed 50 px of
                                // height, whether it has one row or two.
                                posIni.Y += 50;
                        }

                        // Phones
                        if (this.listPhones.Count > 0)
                        {
                                pos = posIni;
                                posRest = posIni;

                                if (this.imagePhone != null)
                                {
                                        if (this.renderDetails == RenderDetails.High || this.renderDetails == RenderDetails.Medium)
                                        {
                                                grx.DrawImage(this.imagePhone, pos);
                                        }

                                        pos.X = posX;
                                        posRest.X = posX;
                                }

                                // Same layout as emails, except a single row is shifted 10 px
                                // instead of 8.
                                if (this.listPhones.Count < 4) pos.Y += 10;

                                for (int i = 0; i < this.listPhones.Count; i++)
                                {
                                        if (i == 3)
                                        {
                                                pos = posRest;
                                                pos.Y += 18;
                                        }

                                        grx.DrawString(this.listPhones[i], fnt, brs, pos);

                                        SizeF size = grx.MeasureString(this.listPhones[i], fnt);
                                        Rectangle rectPhone = new Rectangle(pos.X, pos.Y, (int)size.Width, (int)size.Height);
                                        rectPhone.Inflate(selExtend, selExtend);
                                        if (rectPhone.X + rectPhone.Width > sizeView.Width)
                                        {
                                                sizeView.Width = rectPhone.X + rectPhone.Width;
                                        }

                                        if (rectPhone.Y + rectPhone.Height > sizeView.Height)
                                        {
                                                sizeView.Height = rectPhone.Y + rectPhone.Height;
                                        }

                                        // Gets an info about mouse coordinates
                                        Selection selection = new Selection(this.listPhones[i], rectPhone, Selection.Type.Phone, idInfo++);
                                        this.selections.Add(selection);

                                        pos.X += rectPhone.Width + itemSpace;
                                }

                                posIni.Y += 50;
                        }

                        // Address
                        if (this.contact.Address.Length > 0)
                        {
                                // These stay 0 unless the icon branch sets them, and the larger
                                // one decides where the next section starts.
                                int imageBottom = 0;
                                int textBottom = 0;

                                pos = posIni;

                                SizeF sizeText = grx.MeasureString(contact.Address, fnt);

                                if (this.imageAddress != null)
                                {
                                        if (this.renderDetails == RenderDetails.High || renderDetails == RenderDetails.Medium)
                                        {
                                                grx.DrawImage(imageAddress, pos);
                                                // imageBottom is set only when the icon is actually
                                                // drawn (High or Medium); at Low only textBottom
                                                // counts.
                                                imageBottom = pos.Y + this.imageAddress.Height;
                                        }

                                        pos.X = posX;

                                        // Centres the text on the icon. A 32 px icon with 14.5 px
                                        // text moves the text down (int)(17.5) / 2 + 1 = 9 px.
                                        // Text taller than the icon is moved down 4 px.
                                        if (this.imageAddress.Height > sizeText.Height)
                                        {
                                                pos.Y += (int)(this.imageAddress.Height - sizeText.Height) / 2 + 1;
                                        }
                                        else
                                        {
                                                pos.Y += 4;
                                        }

                                        textBottom = pos.Y + (int)sizeText.Height;
                                }

                                grx.DrawString(contact.Address, fnt, brs, pos);
                                Rectangle rectInfoAddress = new Rectangle(pos.X, pos.Y, (int)sizeText.Width, (int)sizeText.Height);
                                rectInfoAddress.Inflate(selExtend, selExtend);
                                if (rectInfoAddress.X + rectInfoAddress.Width > sizeView.Width)
                                {
                                        sizeView.Width = rectInfoAddress.X + rectInfoAddress.Width;
                                }

                                if (rectInfoAddress.Y + rectInfoAddress.Height > sizeView.Height)
                                {
                                        sizeView.Height = rectInfoAddress.Y + rectInfoAddress.Height;
                                }

                                // Gets an info about mouse coordinates
                                Selection selection = new Selection(contact.Address, rectInfoAddress, Selection.Type.Address, idInfo++);
                                this.selections.Add(selection);

                                // The next section starts 15 px below whichever is lower, the icon
                                // or the address text.
                                if (imageBottom > textBottom)
                                {
                                        posIni.Y = imageBottom;
                                }
                                else
                                {
                                        posIni.Y = textBottom;
                                }

                                posIni.Y += 15;
                        }

                        // Note
                        if (this.contact.Note.Length > 0)
                        {
                                // The note uses the same icon-centred layout and bottom tracking
                                // as the address.
                                int imageBottom = 0;
                                int textBottom = 0;

                                pos = posIni;

                                SizeF size = grx.MeasureString(contact.Note, fnt);

                                if (this.imageNote != null)
                                {
                                        if (this.renderDetails == RenderDetails.High || renderDetails == RenderDetails.Medium)
                                        {
                                                grx.DrawImage(imageNote, pos);
                                                imageBottom = pos.Y + this.imageNote.Height;
                                        }

                                        pos.X = posX;
                                        if (this.imageNote.Height > size.Height)
                                        {
                                                pos.Y += (int)(this.imageNote.Height - size.Height) / 2 + 1;
                                        }
                                        else
                                        {
                                                pos.Y += 4;
                                        }

                                        textBottom = pos.Y + (int)size.Height;
                                }

                                grx.DrawString(contact.Note, fnt, brs, pos);
                                Rectangle rectInfoNote = new Rectangle(pos.X, pos.Y, (int)size.Width, (int)size.Height);
                                rectInfoNote.Inflate(selExtend, selExtend);
                                if (rectInfoNote.X + rectInfoNote.Width > sizeView.Width)
                                {
                                        sizeView.Width = rectInfoNote.X + rectInfoNote.Width;
                                }

                                if (rectInfoNote.Y + rectInfoNote.Height > sizeView.Height)
                                {
                                        sizeView.Height = rectInfoNote.Y + rectInfoNote.Height;
                                }

                                // Gets an info about mouse coordinates
                                Selection selection = new Selection(contact.Note, rectInfoNote, Selection.Type.Note, idInfo++);
                                this.selections.Add(selection);

                                if (imageBottom > textBottom)
                                {
                                        posIni.Y = imageBottom;
                                }
                                else
                                {
                                        posIni.Y = textBottom;
                                }

                                posIni.Y += 15;
                        }

                        // Info fields
                        string field = "";
                        string value = "";

                        for (int i = 0; i < this.contact.FieldCount; i++)
                        {
                                contact.GetField(i, ref field, ref value);

                                // A field is drawn only when both its name and its value are
                                // non-empty. Skipped fields take no space and no id.
                                if (field.Length > 0 && value.Length > 0)
                                {
                                        pos = posIni;
                                        posRest = posIni;

                                        if (this.imageField != null)
                                        {
                                                if (this.renderDetails == RenderDetails.High || this.renderDetails == RenderDetails.Medium)
                                                {
                                                        grx.DrawImage(imageField, pos);
                                                }

                                                // Each field row takes 35 px, but only when the
                                                // field icon image is loaded.
                                                posIni.Y += 35;

                                                pos.X = posX;
                                                pos.Y += 12;

                                                // The name goes at x = 100 and the value at x = 200,
                                                // both 12 px below the row top. The shared Y is what
                                                // CopyToClipboard relies on to pair them.
                                                posRest.X = posX + 100;
                                                posRest.Y += 12;
                                        }

                                        if (field.Length > maxName)
                                        {
                                                field = field.Remove(maxName - 1);
                                                field += "...";
                                        }

                                        // The name is drawn in black and the value in the text
                                        // color. The name may be in its cut form.
                                        grx.DrawString(field, fnt, brsField, pos);
                                        grx.DrawString(value, fnt, brs, posRest);

                                        SizeF sizeField = grx.MeasureString(field, fnt);
                                        Rectangle rectField = new Rectangle(pos.X, pos.Y, (int)sizeField.Width, (int)sizeField.Height);
                                        rectField.Inflate(selExtend, selExtend);
                                        if (rectField.X + rectField.Width > sizeView.Width)
                                        {
                                                sizeView.Width = rectField.X + rectField.Width;
                                        }

                                        if (rectField.Y + rectField.Height > sizeView.Height)
                                        {
                                                sizeView.Height = rectField.Y + rectField.Height;
                                        }

                                        // Gets an info about mouse coordinates
                                        Selection selection = new Selection(field, rectField, Selection.Type.FieldName, idInfo++);
                                        this.selections.Add(selection);

                                        SizeF sizeVal = grx.MeasureString(value, fnt);
                                        Rectangle rectVal = new Rectangle(posRest.X, posRest.Y, (int)sizeVal.Width, (int)sizeVal.Height);
                                        rectVal.Inflate(selExtend, selExtend);
                                        if (rectVal.X + rectVal.Width > sizeView.Width)
                                        {
                                                sizeView.Width = rectVal.X + rectVal.Width;
                                        }

                                        if (rectVal.Y + rectVal.Height > sizeView.Height)
                                        {
                                                sizeView.Height = rectVal.Y + rectVal.Height;
                                        }

                                        // Gets an info about mouse coordinates
                                        Selection selVal = new Selection(value, rectVal, Selection.Type.FieldValue, idInfo++);
                                        this.selections.Add(selVal);
                                }
                        }
                }
        }

        private void DrawSelection(Graphics grx)
        {
                if (grx != null)
                {
                        // Translucent blue is used both for the drag band and for the highlights
                        // of selected items.
                        Pen penSelection = new Pen(Color.FromArgb(50, 0, 148, 255), 1);
                        SolidBrush brsSelection = new SolidBrush(Color.FromArgb(25, 0, 148, 255));

                        if (this.drawSelection)
                        {
                                Rectangle rect = rectSelection;

                                // Dragging up or left leaves negative sizes. X = 200, Width = -50
                                // becomes X = 150, Width = 50, as IntersectsWith and FillRectangle
                                // expect.
                                if (rect.Width < 0)
                                {
                                        rect.X = rect.X + rect.Width;
                                        rect.Width = - rect.Width;
                                }

                                if (rect.Height < 0)
                                {
                                        rect.Y = rect.Y + rect.Height;
                                        rect.Height = - rect.Height;
                                }

                                // While dragging, selected is rebuilt to exactly the items the
                                // band touches: touched items are added if their id is not
                                // present, untouched ones are removed. Because selected was
                                // cleared at mouse down, nothing outside the band survives.
                                for (int i = 0; i < selections.Count; i++)
                                {
                                        if (rect.IntersectsWith(selections[i].Rect))
                                        {
                                                Boolean found = false;

                                                for (int j = 0; j < selected.Count; j++)
                                                {
                                                        if (selected[j].Id == selections[i].Id)
                                                        {
                                                                found = true;
                                                                break;
                                                        }
                                                }

                                                if (!found)
                                                {
                                                        selected.Add(selections[i]);
                                                }
                                        }
                                        else
                                        {
                                                for (int j = 0; j < selected.Count; j++)
                                                {
                                                        if (selected[j].Id == selections[i].Id)
                                                        {
                                                                selected.RemoveAt(j);
                                                                break;
                                                        }
                                                }
                                        }
                                }

                                // The band itself is drawn under the item highlights that follow.
                                grx.FillRectangle(brsSelection, rect);
                                grx.DrawRectangle(penSelection, rect);
                        }

                        if (selected.Count > 0)
                        {
                                for (int i = 0; i < selected.Count; i++)
                                {
                                        // Each highlight uses the rectangle stored when the item
                                        // was selected, not the one from the current pass.
                                        grx.FillRectangle(brsSelection, selected[i].Rect);
                                        grx.DrawRectangle(penSelection, selected[i].Rect);
                                }
                        }
                }
        }
       
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
                if (MouseButtons.Left == e.Button)
                {
                        Boolean found = false;
                        // Converts the click to content coordinates to match the stored
                        // rectangles.
                        Point pos = new Point(e.X - AutoScrollPosition.X, e.Y - AutoScrollPosition.Y);

                        // A click inside an already selected item deselects just that one item and
                        // ends the search.
                        for (int i = 0; i < selected.Count; i++)
                        {
				// Gets an info about mouse coordinates
                                Rectangle rect = selected[i].Rect;

                                if (rect.Contains(pos))
                                {
                                        selected.RemoveAt(i);
                                        found = true;

                                        break;
                                }
                        }

                        if (!found)
                        {
                                // Otherwise a click on an item adds it to the current selection,
                                // so plain clicks build up a multi-item selection.
                                for (int i = 0; i < selections.Count; i++)
                                {
                                        if (selections[i].Rect.Contains(pos))
                                        {
                                                selected.Add(selections[i]);
                                                found = true;

                                                break;
                                        }
                                }
                        }

                        // A click on empty space clears the selection and starts a drag band.
                        // Capture keeps mouse moves and the release coming to this control even
                        // outside its bounds.
                        if (!found)
                        {
                                selected.Clear();

                                Capture = true;

                                drawSelection = true;
                                // The band starts 1 px up and left of the press point with a 1x1
                                // size, so even a click without movement has a valid rectangle.
                                rectSelection.X = e.X - (AutoScrollPosition.X + 1);
                                rectSelection.Y = e.Y - (AutoScrollPosition.Y + 1);
                                rectSelection.Width = 1;
                                rectSelection.Height = 1;
                        }

                        Invalidate();
                }
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
                // Ends the band. selected keeps the result of the last reconciliation done during
                // painting.
                if (this.drawSelection)
                {
                        Capture = false;

                        drawSelection = false;
                        Invalidate();
                }
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
                if (drawSelection)
                {
                        // The size is the current content position minus the band origin. It may
                        // be negative; DrawSelection normalizes it.
                        rectSelection.Width = e.X - AutoScrollPosition.X - rectSelection.X;
                        rectSelection.Height = e.Y - AutoScrollPosition.Y - rectSelection.Y;

                        Invalidate();
                }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
                Boolean update = false;

                // Escape clears the selection. Ctrl+A selects every item from the last Render.
                // Ctrl+C copies through CopyToClipboard without changing the selection.
                if (e.KeyCode == Keys.Escape)
                {
                        this.selected.Clear();
                        update = true;
                }
                else if (e.KeyCode == Keys.A && e.Control)
                {
                        this.selected.Clear();

                        for (int i = 0; i < this.selections.Count; i++)
                        {
                                this.selected.Add(selections[i]);
                        }

                        update = true;
                }
                else if (e.KeyCode == Keys.C && e.Control)
                {
                        CopyToClipboard();
                }
                
                if (update)
                {
                        Invalidate();
                }

                // Processing event
                if (this.OnContactKeyDown != null)
                {
                        this.OnContactKeyDown(e.KeyCode);
                }
        }

        private void ImageToBlackWhite(ref Image image)
        {
                // The image is expected to be the Bitmap that RenderToImage created; its pixels
                // are changed in place and the reference is not replaced.
                Bitmap bmp = (Bitmap)image;
                int clr = 0;

                if (bmp != null)
                {
                        for (int i = 0; i < bmp.Width; i++)
                        {
                                for (int j = 0; j < bmp.Height; j++)
                                {
                                        Color pix = bmp.GetPixel(i, j);

                                        // Plain average of the three channels, e.g. (200, 100, 0)
                                        // gives 100, written back as an opaque grey. Any
                                        // transparency in the bitmap is lost.
                                        clr = (pix.R + pix.G + pix.B) / 3;

                                        Color newPix = Color.FromArgb(255, clr, clr, clr);
                                        bmp.SetPixel(i, j, newPix);
                                }
                        }
                }
        }
    }
}
