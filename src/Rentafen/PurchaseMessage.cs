/*
 * Shows a fixed-size dialog with a caller-supplied caption and message, an OK button that closes
 * it with DialogResult.OK, and a link label that opens a web page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Management;

namespace Rentafen
{
	/// <summary>
	/// Summary description for PurchaseMessage.
	/// </summary>
	public class PurchaseMessage : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.LinkLabel linkSeldaren;

		public PurchaseMessage(string title, string message)
		{
			InitializeComponent();

			// Set after InitializeComponent, so these replace the designer's default caption and
			// label text.
			Text = title;
			labelMessage.Text = message;
		}

		private void OnLinkClick(object sender, System.EventArgs e)
		{
			// Any failure to start the browser is swallowed, so clicking the link never raises an
			// error.
			try
			{
				Process.Start("http://www.seldaren.com");
			}
			catch (Exception)
			{}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent(){
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PurchaseMessage));
			button1 = new Button();
			labelMessage = new Label();
			linkSeldaren = new LinkLabel();
			SuspendLayout();
			// 
			// button1
			// 
			button1.DialogResult = DialogResult.OK;
			button1.Location = new Point(228, 227);
			button1.Name = "button1";
			button1.Size = new Size(63, 29);
			button1.TabIndex = 1;
			button1.Text = "OK";
			button1.UseVisualStyleBackColor = true;
			// 
			// labelMessage
			// 
			labelMessage.Location = new Point(9, 10);
			labelMessage.Name = "labelMessage";
			labelMessage.Size = new Size(282, 207);
			labelMessage.TabIndex = 3;
			labelMessage.Text = "Message";
			// 
			// linkSeldaren
			// 
			linkSeldaren.ActiveLinkColor = Color.SteelBlue;
			linkSeldaren.AutoSize = true;
			linkSeldaren.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
			linkSeldaren.LinkColor = Color.SteelBlue;
			linkSeldaren.Location = new Point(12, 235);
			linkSeldaren.Name = "linkSeldaren";
			linkSeldaren.Size = new Size(92, 15);
			linkSeldaren.TabIndex = 4;
			linkSeldaren.TabStop = true;
			linkSeldaren.Text = "www.seldaren.com";
			linkSeldaren.VisitedLinkColor = Color.SteelBlue;
			linkSeldaren.Click += new System.EventHandler(OnLinkClick);
			// 
			// PurchaseMessage
			// 
			AutoScaleDimensions = new SizeF(6F, 14F);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.White;
			ClientSize = new Size(303, 269);
			Controls.Add(linkSeldaren);
			Controls.Add(labelMessage);
			Controls.Add(button1);
			Font = new Font("Arial", 8.5F);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			Icon = ((Icon) (resources.GetObject("$this.Icon")));
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "PurchaseMessage";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Limit exceeded";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
