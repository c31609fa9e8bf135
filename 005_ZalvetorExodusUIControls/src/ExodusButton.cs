/*
 * Sets up the scalable picture button with built-in artwork, white text, a shared button font,
 * centred text and no pressed text offset. Choosing a ButtonStyle loads the nine left, filler and
 * right images for the normal, pressed and disabled looks from the resources. The overrides that
 * follow keep those images and most look settings out of the designer, so the images always come
 * from the style. Padding decides the text area between the caps, and it shrinks on low resolution
 * displays.
 */
using Zalvetor.Exodus.UI.Controls.Properties;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Zalvetor.Exodus.UI.Controls
{
	[DefaultProperty("Text")]
	public class ExodusButton : ScalablePictureButton
	{
		private static readonly Font DefaultButtonFont = new Font("Arial", LowResSupport.IsLowRes ? 12.1f : 14.25f, FontStyle.Bold, GraphicsUnit.Point, 177);
		private static readonly Point DefaultTextOffset = new Point(0, 0);

		private const ContentAlignment DefaultTextAlign = ContentAlignment.MiddleCenter;
		private const ExodusButtonStyle DefaultButtonStyle = ExodusButtonStyle.Dark;

		public ExodusButton()
		{
			// SuspendLayout batches the layout caused by the font, alignment and style changes
			// below into one pass, which runs at ResumeLayout.
			this.SuspendLayout();
			ForeColor = Color.White;
			Font = GlobalUI.Default.MessageButtons;
			// Setting TextAlign goes through the base class, which rebuilds its string format, so
			// painting uses centred text.
			TextAlign = DefaultTextAlign;
			PressedTextOffset = DefaultTextOffset;

			// The image properties are never serialized, so assigning ButtonStyle here is what
			// gives every new button its images.
			ButtonStyle = DefaultButtonStyle;
			this.ResumeLayout();
		}

		#region Local properties

		/// <summary>
		/// Gets or sets which type of button style should be drawn.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(DefaultButtonStyle)]
		[Description("The predefined graphical style to be used when rendering the button.")]
		public ExodusButtonStyle ButtonStyle
		{
			// The DefaultValue attribute makes the designer write ButtonStyle only when it differs
			// from Dark.
			get { return _buttonStyle; }
			set
			{
				// Dark and Light share one image set, so switching between them changes only the
				// stored value. Any other value leaves the current images in place but is still
				// stored and repainted.
				switch (value)
				{
					case ExodusButtonStyle.Dark:
					case ExodusButtonStyle.Light:
						// the images are the same for both styles
						LeftImage = Resources.button_off_left;
						LeftImagePressed = Resources.button_on_left;
						LeftImageDisabled = Resources.button_disabled_left;

						FillerImage = Resources.button_off_mid;
						FillerImagePressed = Resources.button_on_mid;
						FillerImageDisabled = Resources.button_disabled_mid;

						RightImage = Resources.button_off_right;
						RightImagePressed = Resources.button_on_right;
						RightImageDisabled = Resources.button_disabled_right;
						break;
				}

				_buttonStyle = value;
				// The new images are drawn on the next repaint.
				Invalidate();
			}
		}

		private ExodusButtonStyle _buttonStyle;

		#endregion

        #region local properties

        protected override Padding DefaultPadding
        {
            get
            {
                // Padding insets the text rectangle drawn by the base class; the normal 10 left
                // and 15 right leave 95 pixels of a 120 pixel button for text, while low
                // resolution uses 5 and 6.
                if (LowResSupport.IsLowRes)
                    return new Padding(5, 0, 6, 0);
                else
                    return new Padding(10, 0, 15, 0);
            }
        }

		/// <summary>
		/// Hides the base FONT property
		/// </summary>
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Bindable(false)]
		public override Font Font
		{
			// Only the getter is overridden, so setting Font still uses the inherited setter; the
			// attributes keep Font visible and serialized in the designer, unlike the other
			// members here.
			get { return base.Font; }
		}

		/// <summary>
		/// Hides the base TextAlign property
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(DefaultTextAlign)]
		[Bindable(false)]
		public override ContentAlignment TextAlign
		{
			// TextAlign can still be set in code but is hidden from the designer, which treats
			// MiddleCenter as its default.
			get { return base.TextAlign; }
			set { base.TextAlign = value; }
		}

		/// <summary>
		/// Hides the base PressedTextOffset property
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(false)]
		public override Point PressedTextOffset
		{
			// Hidden from serialization so designer code does not overwrite the offset set in the
			// constructor.
			get { return base.PressedTextOffset; }
			set { base.PressedTextOffset = value; }
		}

		/// <summary>
		/// Hide the base ForeColor property
		/// </summary>
		[Browsable(false)]
		[Bindable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Color ForeColor
		{
			// The setter still goes through the base, which replaces the text brush, so setting it
			// in code still recolours the text.
			get { return base.ForeColor; }
			set { base.ForeColor = value; }
		}

		/// <summary>
		/// Hide the base LeftImage property
		/// </summary>
		[Browsable(false)]
		[Bindable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Image LeftImage
		{
			// This and the other image overrides only forward to the base; hiding them from
			// serialization means the designer never writes image values that would replace the
			// set chosen by ButtonStyle.
			get { return base.LeftImage; }
			set { base.LeftImage = value; }
		}

		/// <summary>
		/// Hide the base RightImage property
		/// </summary>
		[Browsable(false)]
		[Bindable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Image RightImage
		{
			get { return base.RightImage; }
			set { base.RightImage = value; }
		}

		/// <summary>
		/// Hide the base FillerImage property
		/// </summary>
		[Browsable(false)]
		[Bindable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Image FillerImage
		{
			get { return base.FillerImage; }
			set { base.FillerImage = value; }
		}

		/// <summary>
		/// Hide the base LeftPressedImage property
		/// </summary>
		[Browsable(false)]
		[Bindable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Image LeftImagePressed
		{
			get { return base.LeftImagePressed; }
			set { base.LeftImagePressed = value; }
		}

		/// <summary>
		/// Hide the base RightPressedImage property
		/// </summary>
		[Browsable(false)]
		[Bindable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Image RightImagePressed
		{
			get { return base.RightImagePressed; }
			set { base.RightImagePressed = value; }
		}

		/// <summary>
		/// Hide the base FillerPressedImage property
		/// </summary>
		[Browsable(false)]
		[Bindable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Image FillerImagePressed
		{
			get { return base.FillerImagePressed; }
			set { base.FillerImagePressed = value; }
		}

		/// <summary>
		/// Hide the base LeftDisabledImage property
		/// </summary>
		[Browsable(false)]
		[Bindable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Image LeftImageDisabled
		{
			get { return base.LeftImageDisabled; }
			set { base.LeftImageDisabled = value; }
		}

		/// <summary>
		/// Hide the base RightDisabledImage property
		/// </summary>
		[Browsable(false)]
		[Bindable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Image RightImageDisabled
		{
			get { return base.RightImageDisabled; }
			set { base.RightImageDisabled = value; }
		}

		/// <summary>
		/// Hide the base FillerDisabledImage property
		/// </summary>
		[Browsable(false)]
		[Bindable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Image FillerImageDisabled
		{
			get { return base.FillerImageDisabled; }
			set { base.FillerImageDisabled = value; }
		}
		#endregion
	}
}
