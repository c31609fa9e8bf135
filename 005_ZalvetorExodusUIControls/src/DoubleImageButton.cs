/*
 * A composite button that lays out a left image, the text and a right image in a three-column
 * table. A panel fills the whole control and sits above the table, so it takes every click and
 * passes it on as the control's own Click event. The public properties read and write the inner
 * picture boxes and label directly, so the control keeps no state of its own. InitializeComponent
 * must run before that panel can be brought to the front, and layout stays suspended across both
 * steps.
 */
using System;
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
	/// <summary>
	/// A button control that supports two images, one on the left and one on the right of the text.
	/// </summary>
	public class DoubleImageButton : UserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The size of the image.
		/// </summary>
		[System.ComponentModel.Description("The size of the image.")]
		[System.ComponentModel.Category("Layout")]
		public System.Drawing.Size ImageSize
		{
			// Only the left box is read, because the setter always gives both boxes the same size.
			get { return this.pictureBoxLeftImage.Size; }
			set
			{
				this.pictureBoxLeftImage.Size = value;
				// The outer columns 0 and 2 size to their content, so these widths set the side
				// columns. For example, 48x48 makes both columns 48 wide and leaves the remaining
				// width to the text column.
				this.tableLayoutLeftImage.Width = value.Width;
				this.pictureBoxRightImage.Size = value;
				this.tableLayoutRightImage.Width = value.Width;
			}
		}

		/// <summary>
		/// The left image of the button.
		/// </summary>
		[System.ComponentModel.Description("The left image of the button.")]
		[System.ComponentModel.Category("Appearance")]
		public System.Drawing.Image LeftImage
		{
			get { return this.pictureBoxLeftImage.Image; }
			// Assigning null leaves this side blank.
			set { this.pictureBoxLeftImage.Image = value; }
		}

		/// <summary>
		/// The right image of the button.
		/// </summary>
		[System.ComponentModel.Description("The right image of the button.")]
		[System.ComponentModel.Category("Appearance")]
		public System.Drawing.Image RightImage
		{
			get { return this.pictureBoxRightImage.Image; }
			set { this.pictureBoxRightImage.Image = value; }
		}

		/// <summary>
		/// Text of the button.
		/// </summary>
		[System.ComponentModel.Description("Text of the button.")]
		[System.ComponentModel.Category("Appearance")]
		public string ButtonText
		{
			get { return this.labelText.Text; }
			// The label has UseMnemonic off, so an ampersand in the text is shown as it is instead
			// of underlining the next letter.
			set { this.labelText.Text = value; }
		}
	
		/// <summary>
		/// Initializes a new instance of the DoubleImageButton class.
		/// </summary>
		public DoubleImageButton()
		{
			try
			{
				this.SuspendLayout();
				// This call is required by the Windows.Forms Designer.
				InitializeComponent();
				// Make the transparent panel above the user control in order to receive mouse events.
				this.panelMouseEvents.BringToFront();
			}
			finally
			{
				// The finally block resumes layout even if InitializeComponent throws. Passing
				// true runs the pending layout at once, so the panel and table are placed before
				// the control is first shown.
				this.ResumeLayout(true);
			}
		}
		
		/// <summary>
		/// Processes a click on the panel above the control.
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Event arguments.</param>
		private void panelMouseEvents_Click(object sender, EventArgs e)
		{
			// Raising Click on the control is what lets subscribers hear clicks, because the
			// covering panel receives them instead of the control.
			OnClick(e);
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tableLayoutMain = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutRightImage = new System.Windows.Forms.TableLayoutPanel();
			this.pictureBoxRightImage = new System.Windows.Forms.PictureBox();
			this.tableLayoutLeftImage = new System.Windows.Forms.TableLayoutPanel();
			this.pictureBoxLeftImage = new System.Windows.Forms.PictureBox();
			this.labelText = new System.Windows.Forms.Label();
			this.panelMouseEvents = new TransparentPanel();
			this.tableLayoutMain.SuspendLayout();
			this.tableLayoutRightImage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxRightImage)).BeginInit();
			this.tableLayoutLeftImage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxLeftImage)).BeginInit();
			this.SuspendLayout();
			// 
			// tableLayoutMain
			// 
			this.tableLayoutMain.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutMain.ColumnCount = 3;
			this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutMain.Controls.Add(this.tableLayoutRightImage, 2, 0);
			this.tableLayoutMain.Controls.Add(this.tableLayoutLeftImage, 0, 0);
			this.tableLayoutMain.Controls.Add(this.labelText, 1, 0);
			this.tableLayoutMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutMain.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutMain.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutMain.Name = "tableLayoutMain";
			this.tableLayoutMain.Padding = new System.Windows.Forms.Padding(3);
			this.tableLayoutMain.RowCount = 1;
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutMain.Size = new System.Drawing.Size(202, 102);
			this.tableLayoutMain.TabIndex = 0;
			// 
			// tableLayoutRightImage
			// 
			this.tableLayoutRightImage.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutRightImage.ColumnCount = 1;
			this.tableLayoutRightImage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutRightImage.Controls.Add(this.pictureBoxRightImage, 0, 1);
			this.tableLayoutRightImage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutRightImage.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutRightImage.Location = new System.Drawing.Point(167, 3);
			this.tableLayoutRightImage.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutRightImage.Name = "tableLayoutRightImage";
			this.tableLayoutRightImage.RowCount = 3;
			this.tableLayoutRightImage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutRightImage.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutRightImage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutRightImage.Size = new System.Drawing.Size(32, 96);
			this.tableLayoutRightImage.TabIndex = 3;
			// 
			// pictureBoxRightImage
			// 
			this.pictureBoxRightImage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBoxRightImage.Location = new System.Drawing.Point(0, 32);
			this.pictureBoxRightImage.Margin = new System.Windows.Forms.Padding(0);
			this.pictureBoxRightImage.Name = "pictureBoxRightImage";
			this.pictureBoxRightImage.Size = new System.Drawing.Size(32, 32);
			this.pictureBoxRightImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBoxRightImage.TabIndex = 0;
			this.pictureBoxRightImage.TabStop = false;
			// 
			// tableLayoutLeftImage
			// 
			this.tableLayoutLeftImage.ColumnCount = 1;
			this.tableLayoutLeftImage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutLeftImage.Controls.Add(this.pictureBoxLeftImage, 0, 1);
			this.tableLayoutLeftImage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutLeftImage.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutLeftImage.Location = new System.Drawing.Point(3, 3);
			this.tableLayoutLeftImage.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutLeftImage.Name = "tableLayoutLeftImage";
			this.tableLayoutLeftImage.RowCount = 3;
			this.tableLayoutLeftImage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutLeftImage.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutLeftImage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutLeftImage.Size = new System.Drawing.Size(32, 96);
			this.tableLayoutLeftImage.TabIndex = 1;
			// 
			// pictureBoxLeftImage
			// 
			this.pictureBoxLeftImage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBoxLeftImage.Location = new System.Drawing.Point(0, 32);
			this.pictureBoxLeftImage.Margin = new System.Windows.Forms.Padding(0);
			this.pictureBoxLeftImage.Name = "pictureBoxLeftImage";
			this.pictureBoxLeftImage.Size = new System.Drawing.Size(32, 32);
			this.pictureBoxLeftImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBoxLeftImage.TabIndex = 0;
			this.pictureBoxLeftImage.TabStop = false;
			// 
			// labelText
			// 
			this.labelText.AutoSize = true;
			this.labelText.BackColor = System.Drawing.Color.Transparent;
			this.labelText.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelText.Location = new System.Drawing.Point(35, 3);
			this.labelText.Margin = new System.Windows.Forms.Padding(0);
			this.labelText.Name = "labelText";
			this.labelText.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.labelText.Size = new System.Drawing.Size(132, 96);
			this.labelText.TabIndex = 2;
			this.labelText.Text = "Button Text";
			this.labelText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelText.UseMnemonic = false;
			// 
			// panelMouseEvents
			// 
			this.panelMouseEvents.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMouseEvents.Location = new System.Drawing.Point(0, 0);
			this.panelMouseEvents.Margin = new System.Windows.Forms.Padding(0);
			this.panelMouseEvents.Name = "panelMouseEvents";
			this.panelMouseEvents.Size = new System.Drawing.Size(202, 102);
			this.panelMouseEvents.TabIndex = 1;
			this.panelMouseEvents.Click += new System.EventHandler(this.panelMouseEvents_Click);
			// 
			// DoubleImageButton
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.tableLayoutMain);
			this.Controls.Add(this.panelMouseEvents);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "DoubleImageButton";
			this.Size = new System.Drawing.Size(202, 102);
			this.tableLayoutMain.ResumeLayout(false);
			this.tableLayoutMain.PerformLayout();
			this.tableLayoutRightImage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxRightImage)).EndInit();
			this.tableLayoutLeftImage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxLeftImage)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private System.Windows.Forms.TableLayoutPanel tableLayoutMain;
		private System.Windows.Forms.TableLayoutPanel tableLayoutLeftImage;
		private System.Windows.Forms.TableLayoutPanel tableLayoutRightImage;
		private System.Windows.Forms.PictureBox pictureBoxLeftImage;
		private System.Windows.Forms.PictureBox pictureBoxRightImage;
		private System.Windows.Forms.Label labelText;
		private TransparentPanel panelMouseEvents;
	
	}
}
