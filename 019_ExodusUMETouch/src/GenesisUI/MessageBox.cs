/*
 * Builds a modal overlay dialog that shows a title, a message, optional help content and a row of
 * buttons, each tagged with a virtual key. The constructors chain down to the one taking a
 * key-to-result mapping. That constructor rescales the designer layout, fills in the text, adds
 * buttons and resizes the dialog around the message and the help panel. The timed constructor
 * instead either closes itself after a delay or offers a single Continue button. A click turns the
 * button's key into a DialogResult, raises VkPressed, and closes the dialog when CloseOnClick is
 * set; a named event, polled on a timer, raises PairingSuccess the same way.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core.Helpers;
using Exodus.Types;
using Exodus.Connector;
using HelpProvider = Exodus.Connector.HelpProvider;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch.GenesisUI
{
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	public class MessageBox : LightboxDialog
	{
		/// <summary>
		/// Raised after DialogResult has been assigned, so handlers can read the result that
		/// matches the key.
		/// </summary>
		public delegate void VkPressedEventHandler(MessageBox sender, VirtualKey vk);

		/// <summary>
		/// Appended to Continue labels, while the left arrow below goes before PreviousPage labels.
		/// </summary>
		private const string DoubleArrowRightTag = " »";
		private const string DoubleArrowLeftTag = "« ";
		/// <summary>
		/// Assigned only by the six-argument constructor; everywhere else it stays false, and
		/// clicks then set the result and raise VkPressed without closing.
		/// </summary>
		protected readonly bool CloseOnClick;

		protected System.Windows.Forms.WebBrowser webBrowserCenter;
		protected ExodusButton buttonBrowseBack;
		/// <summary>
		/// The help address kept apart from the embedded browser's history, so the enlarge button
		/// always opens the starting page.
		/// </summary>
		protected string m_initialURL;
		/// <summary>
		/// Null unless the timed constructor got a duration other than -1; OnClose checks for that.
		/// </summary>
		protected readonly System.Windows.Forms.Timer showTimer;

		/// <summary>
		/// Keys missing from this map produce DialogResult.None.
		/// </summary>
		private IDictionary<VirtualKey, DialogResult> _mapping;

		private IContainer components;
		private RoundedDialog roundedDialog;
		private RoundedPanel roundedPanelCenter;
		private Label labelIcon;
		private FlowLayoutPanel panelButtons;
		private Label labelTitle;
		private RichTextBox richTextBox;

		public event VkPressedEventHandler VkPressed;

		private static int HelpFontSize
		{
			get
			{
				return LowresHelper.IsNotLowRes ? 22 : 18;
			}
		}

		public MessageBox(Side side, UIString title, UIString message, ICollection<ButtonInfo> keys, HelpProvider helpProvider, bool closeOnClick)
			: this(side, title, message, keys, helpProvider)
		{ CloseOnClick = closeOnClick; }


		/// <summary>
		/// Default mapping: only Ok and Cancel yield a result; every other key leaves None.
		/// </summary>
		public MessageBox(Side side, UIString title, UIString message, ICollection<ButtonInfo> keys, HelpProvider helpProvider)
			: this(side, title, message, keys,
				new Dictionary<VirtualKey, DialogResult>
					{
						{VirtualKey.Ok, DialogResult.OK},
						{VirtualKey.Cancel, DialogResult.Cancel},
					}, helpProvider) { }

		public MessageBox(Side side, UIString title, UIString message, ICollection<ButtonInfo> keys,
			string eventReleaseName, HelpProvider helpProvider)
			: this(side, title, message, keys, helpProvider)
		{
			// Opens or creates a named auto-reset event; if that throws, the handle stays null, no
			// polling timer starts, and the dialog works without pairing.
			try { pairingWaitEvent = new EventWaitHandle(false, EventResetMode.AutoReset, eventReleaseName); }
			catch (Exception) { }//Ignore pairing event
			if (pairingWaitEvent != null)
			{
				// A Windows Forms timer ticks on the UI thread, so its handler may touch controls
				// and raise events directly.
				pairingTimer = new System.Windows.Forms.Timer { Interval = 100 };
				pairingTimer.Tick += showPairingTimer_Tick;
				pairingTimer.Start();
			}
		}

		public MessageBox(Side side, UIString title, UIString message, ICollection<ButtonInfo> keys,
			IDictionary<VirtualKey, DialogResult> mapping, HelpProvider helpProvider)
		{
			SuspendLayout();

			InitializeComponent();

			// Runs before any text or size change, so the later height arithmetic works on the
			// rescaled designer sizes.
			AdaptResolutions();

			_mapping = mapping;

			labelTitle.Text = HelpUtils.Ume36ToUmeTouch(title.ToString());
			richTextBox.Text = HelpUtils.Ume36ToUmeTouch(message.ToString());

			string helpHtmlOrText = string.Empty;
			bool hasHelp = false;
			bool helpIsText = true;

			if (helpProvider != null)
			{
				// GetHtml returns either inline HTML or an address, reported through helpIsText;
				// an empty result counts as no help.
				helpHtmlOrText = HelpUtils.GetHtml(helpProvider, side, HelpFontSize, out helpIsText);
				hasHelp = !string.IsNullOrEmpty(helpHtmlOrText);
			}


			if (keys != null)
			{
				IEnumerable<ScalablePictureButton> buttons = CreateButtons(keys);
				panelButtons.Controls.AddRange(buttons.Cast<Control>().ToArray());
			}
			roundedPanelCenter.Visible = hasHelp;
			if (hasHelp)
			{
				ConstructHelpWebBrowser(helpHtmlOrText, helpIsText);
				SetDialogSizesWithHelpWindow();
			}
			else // No Help window
			{
				SetDialogSizesWithoutHelpWindow();
			}
			ResumeLayout();
		}

		/// <summary>
		/// showDuration is in milliseconds; -1 means no timer and a Continue button in its place.
		/// </summary>
		public MessageBox(UIString title, UIString message, int showDuration)
		{
			SuspendLayout();
			InitializeComponent();

			AdaptResolutions();

			labelTitle.Text = HelpUtils.Ume36ToUmeTouch(title.ToString());
			richTextBox.Text = HelpUtils.Ume36ToUmeTouch(message.ToString());

			roundedPanelCenter.Visible = false;
			// Drops the help panel's space without the growth step of
			// SetDialogSizesWithoutHelpWindow.
			roundedDialog.Height -= roundedPanelCenter.Height;

			if (showDuration != -1)
			{
				// The duration must be at least 1, because Timer.Interval rejects smaller values.
				showTimer = new System.Windows.Forms.Timer { Interval = showDuration };
				showTimer.Tick += showTimer_Tick;
				showTimer.Start();
			}
			else
			{
				string text = Strings.ButtonContinue_Text + DoubleArrowRightTag;
				ExodusButton buttonContinue = new ExodusButton
				{
					Name = "buttonContinue",
					Text = text,
					AutoSize = true,
					Margin = new System.Windows.Forms.Padding(5, 0, 0, 0),
					Tag = VirtualKey.Continue
				};

				buttonContinue.Click += button_Click;

				panelButtons.Controls.Add(buttonContinue);
			}

			ResumeLayout();
		}

		/// <summary>
		/// Removes the help panel's space, then grows the message box and the dialog only when the
		/// text needs more room, and never shrinks them; for example, 120 current and 180 preferred
		/// grows both by 60.
		/// </summary>
		private void SetDialogSizesWithoutHelpWindow()
		{
			roundedDialog.Height -= roundedPanelCenter.Height;

			int currRichTextHeight = richTextBox.Height;
			int reqRichTextHeight = richTextBox.PreferredSize.Height;
			if (reqRichTextHeight > currRichTextHeight)
			{
				richTextBox.Height = reqRichTextHeight;
				roundedDialog.Height += reqRichTextHeight - currRichTextHeight;
			}

		}

		/// <summary>
		/// Keeps the dialog height fixed and moves the space between the message and the help
		/// panel. The width ratio estimates wrapped lines: a preferred width of 1672 in a box of
		/// width 836 gives a ratio of 2, so a preferred height of 40 becomes 80 plus the bottom
		/// padding. The panel's top then moves down and its height shrinks by the same difference,
		/// which works in either direction.
		/// </summary>
		private void SetDialogSizesWithHelpWindow()
		{
			int currRichTextHeight = richTextBox.Height;

			Size preferredSize = richTextBox.PreferredSize;
			double ratio = (double)preferredSize.Width / (double)richTextBox.Width;
			if (ratio < 1) ratio = 1;
			int reqRichTextHeight = (int)Math.Ceiling(ratio * (richTextBox.PreferredSize.Height)) + richTextBox.Padding.Bottom;
			if (reqRichTextHeight != currRichTextHeight)
			{
				richTextBox.Height = reqRichTextHeight;
				roundedPanelCenter.Top += reqRichTextHeight - currRichTextHeight;
				roundedPanelCenter.Height -= reqRichTextHeight - currRichTextHeight;
			}
		}

		private void ConstructHelpWebBrowser(string html, bool helpIsText)
		{
			// Inline HTML is shown directly with no extra buttons; otherwise the string is an
			// address to navigate, with enlarge and back buttons.
			if (helpIsText)
			{
				webBrowserCenter = new System.Windows.Forms.WebBrowser()
				{
					Name = "webBrowserCenter",
					Dock = System.Windows.Forms.DockStyle.Fill,
					DocumentText = html,
					Parent = roundedPanelCenter,
				};
				return;
			}

			ExodusButton fullViewBtn = new ExodusButton
			{
				AutoSize = true,
				Name = "buttonFullHelpView",
				Text = "Enlarge Help"
			};

			fullViewBtn.Click += buttonFullHelpView_Click;
			panelButtons.Controls.Add(fullViewBtn);

			buttonBrowseBack = new ExodusButton
			{
				AutoSize = true,
				Name = "buttonBrowseBack",
				Text = "Browse Back",
				Visible = false,
			};
			buttonBrowseBack.Click += buttonBrowseBack_Click;
			panelButtons.Controls.Add(buttonBrowseBack);

			webBrowserCenter = new System.Windows.Forms.WebBrowser()
			{
				Name = "webBrowserCenter",
				Dock = System.Windows.Forms.DockStyle.Fill,
				Parent = roundedPanelCenter,
			};
			m_initialURL = string.Copy(html);
			// Subscribed before Navigate so the back button reflects every history change from the
			// first page on.
			webBrowserCenter.CanGoBackChanged += webBrowserCenter_CanGoBackChanged;
			webBrowserCenter.Navigate(html);
		}

		void webBrowserCenter_CanGoBackChanged(object sender, EventArgs e)
		{
			buttonBrowseBack.Visible = webBrowserCenter.CanGoBack;
		}

		void buttonFullHelpView_Click(object sender, EventArgs e)
		{
			// Opens only when an address was stored and the dialog sits directly in a Form.
			if (string.IsNullOrEmpty(m_initialURL) || !(Parent is System.Windows.Forms.Form))
				return;

			WebBrowserDialog dlg = new WebBrowserDialog(m_initialURL);
			dlg.ShowDialog(App.MainWindow.DialogContainer);
		}

		void buttonBrowseBack_Click(object sender, EventArgs e)
		{
			if (webBrowserCenter.CanGoBack)
			{
				webBrowserCenter.GoBack();
			}
		}

		/// <summary>
		/// Inserting each button at the front, then adding them to a right-to-left panel, shows the
		/// keys left to right in their given order, right-aligned. Each button's name is taken from
		/// the undecorated label.
		/// </summary>
		private IEnumerable<ScalablePictureButton> CreateButtons(ICollection<ButtonInfo> keys)
		{
			List<ScalablePictureButton> buttons = new List<ScalablePictureButton>(keys.Count);
			foreach (ButtonInfo btnInfo in keys)
			{
				string buttonLabel = btnInfo.label.ToString();
				VirtualKey btnVkey = btnInfo.virtualKey;
				string buttonName = LabelToButtonName(buttonLabel, btnVkey);

				ExodusButtonStyle buttonStyle = btnVkey == VirtualKey.Continue ? ExodusButtonStyle.Continue : ExodusButtonStyle.Normal;

				buttonLabel = ModifyLabelByVKey(buttonLabel, btnVkey);

				ExodusButton button = new ExodusButton
				{
					Name = buttonName,
					Text = buttonLabel,
					AutoSize = true,
					Margin = new System.Windows.Forms.Padding(5, 0, 0, 0),
					ButtonStyle = buttonStyle,
					Tag = btnInfo.virtualKey
				};
				button.Click += button_Click;
				buttons.Insert(0, button);
			}
			return buttons;
		}

		private static string ModifyLabelByVKey(string buttonLabel, VirtualKey btnVkey)
		{
			switch (btnVkey)
			{
				case VirtualKey.PreviousPage: // like <--
					{
						buttonLabel = DoubleArrowLeftTag + buttonLabel;
						break;
					}
				case VirtualKey.Continue: // like ==> 
					{
						buttonLabel = buttonLabel + DoubleArrowRightTag;
						break;
					}
			} // switch vkey
			return buttonLabel;
		}

		/// <summary>
		/// Known English labels get fixed control names; any other label, such as translated text,
		/// gets a name built from the label and the key.
		/// </summary>
		private static string LabelToButtonName(string buttonLabel, VirtualKey btnVkey)
		{
			string buttonName;
			switch (buttonLabel)
			{
				case "Continue":
					buttonName = "buttonContinue";
					break;
				case "Cancel":
					buttonName = "buttonCancel";
					break;
				case "Ok":
					buttonName = "buttonOk";
					break;
				case "OK":
					buttonName = "buttonOk";
					break;
				case "Retry":
					buttonName = "buttonRetry";
					break;
				case "Skip":
					buttonName = "buttonSkip";
					break;
				case "Abort":
					buttonName = "buttonAbort";
					break;
				case "No":
					buttonName = "buttonNo";
					break;
				case "Yes":
					buttonName = "buttonYes";
					break;
				default:
					buttonName = string.Format("Button '{0}' [{1}]", buttonLabel, btnVkey);
					break;
			}
			return buttonName;
		}

		private void AdaptResolutions()
		{
			// Scales the outer control first, then the dialog, then the children relative to the
			// dialog, and finally the corner radii and title height.
			LowResSupport.AdaptSizes(new Control[] { this });
			LowResSupport.AdaptSizes(new Control[] { roundedDialog });
			LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { labelIcon, labelTitle, richTextBox, roundedPanelCenter, panelButtons }, roundedDialog);
			LowResSupport.AdaptRoundedCorners(new IControlWithRoundedCorners[] { roundedDialog, roundedPanelCenter });
			LowResSupport.AdaptRoundedDialogsTitleHeight(new RoundedDialog[] { roundedDialog });
		}

		protected override void OnClose()
		{
			base.OnClose();
			// Both timers stop before the handle closes, so no later tick polls a closed handle.
			if (null != showTimer) showTimer.Stop();
			if (null != pairingTimer) pairingTimer.Stop();
			if (null != pairingWaitEvent) pairingWaitEvent.Close();
		}

		void showTimer_Tick(object sender, EventArgs e)
		{
			// Stops first so this fires once.
			showTimer.Stop();
			Close();
			Dispose();
		}

		readonly EventWaitHandle pairingWaitEvent;
		readonly System.Windows.Forms.Timer pairingTimer;

		/// <summary>
		/// Polls with a zero timeout so the UI thread never blocks; because the event auto-resets,
		/// a successful wait consumes the signal.
		/// </summary>
		void showPairingTimer_Tick(object sender, EventArgs e)
		{
			if (null == pairingWaitEvent)
			{
				pairingTimer.Stop();
				return;
			}

			if (pairingWaitEvent.WaitOne(0))
			{
				pairingTimer.Stop();
				// None, so that a pairing signal is never mistaken for an Ok or Cancel result.
				DialogResult = DialogResult.None;
				if (VkPressed != null)
					VkPressed(this, VirtualKey.PairingSuccess);
				if (CloseOnClick)
				{
					Close();
					Dispose();
				}
			}
		}

		void button_Click(object sender, EventArgs e)
		{
			object tag = ((Control)sender).Tag;
			// A control without a tag sets no result and raises nothing, but still closes when
			// CloseOnClick is set.
			if (tag != null)
			{
				VirtualKey vk = (VirtualKey)tag;
				DialogResult result = DialogResult.None;
				if (_mapping != null && _mapping.ContainsKey(vk))
					result = _mapping[vk];
				DialogResult = result;
				if (VkPressed != null)
					VkPressed(this, vk);
			}
			if (CloseOnClick)
			{
				Close();
				Dispose();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout whose base sizes AdaptResolutions rescales and the sizing methods then
		/// adjust; the button panel flows right to left without wrapping.
		/// </summary>
		private void InitializeComponent()
		{
			this.roundedDialog = new RoundedDialog();
			this.richTextBox = new RichTextBox();
			this.roundedPanelCenter = new RoundedPanel();
			this.labelIcon = new Label();
			this.panelButtons = new FlowLayoutPanel();
			this.labelTitle = new Label();
			this.roundedDialog.SuspendLayout();
			this.SuspendLayout();
			// 
			// roundedDialog
			// 
			this.roundedDialog.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.roundedDialog.ContentBackColor = Color.White;
			this.roundedDialog.Controls.Add(this.richTextBox);
			this.roundedDialog.Controls.Add(this.roundedPanelCenter);
			this.roundedDialog.Controls.Add(this.labelIcon);
			this.roundedDialog.Controls.Add(this.panelButtons);
			this.roundedDialog.Controls.Add(this.labelTitle);
			this.roundedDialog.Location = new Point(57, 45);
			this.roundedDialog.Name = "roundedDialog";
			this.roundedDialog.RoundedCornerRadius = 20;
			this.roundedDialog.Size = new Size(910, 492);
			this.roundedDialog.TabIndex = 1;
			this.roundedDialog.TitleBackColor = Color.WhiteSmoke;
			this.roundedDialog.TitleHeight = 40;
			// 
			// richTextBox
			// 
			this.richTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.richTextBox.BackColor = Color.White;
			this.richTextBox.BorderStyle = BorderStyle.None;
			this.richTextBox.Font = TouchUI.Default.MessageText;
			this.richTextBox.Location = new Point(39, 53);
			this.richTextBox.Name = "richTextBox";
			this.richTextBox.ReadOnly = true;
			this.richTextBox.Size = new Size(836, 120);
			this.richTextBox.TabIndex = 1;
			this.richTextBox.Text = "";
			// 
			// roundedPanelCenter
			// 
			this.roundedPanelCenter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.roundedPanelCenter.Location = new Point(39, 176);
			this.roundedPanelCenter.Name = "roundedPanelCenter";
			this.roundedPanelCenter.Padding = new System.Windows.Forms.Padding(10);
			this.roundedPanelCenter.RoundedCornerBackColor = Color.FromArgb(230, 230, 230);
			this.roundedPanelCenter.RoundedCornerRadius = 20;
			this.roundedPanelCenter.Size = new Size(836, 233);
			this.roundedPanelCenter.TabIndex = 9;
			// 
			// labelIcon
			// 
			this.labelIcon.Image = Resources.icon_info;
			this.labelIcon.Location = new Point(16, 15);
			this.labelIcon.Name = "labelIcon";
			this.labelIcon.Size = new Size(16, 16);
			this.labelIcon.TabIndex = 8;
			// 
			// panelButtons
			// 
			this.panelButtons.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.panelButtons.BackColor = Color.Transparent;
			this.panelButtons.FlowDirection = FlowDirection.RightToLeft;
			this.panelButtons.Location = new Point(39, 415);
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new Size(836, 53);
			this.panelButtons.TabIndex = 7;
			this.panelButtons.WrapContents = false;
			// 
			// labelTitle
			// 
			this.labelTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.labelTitle.Font = TouchUI.Default.Titles;
			this.labelTitle.Location = new Point(39, 0);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new Size(828, 39);
			this.labelTitle.TabIndex = 0;
			this.labelTitle.Text = "abcdefghijklmnopqrstvwxyz";
			this.labelTitle.TextAlign = ContentAlignment.MiddleLeft;
			this.labelTitle.UseMnemonic = false;
			// 
			// MessageBox
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.None;
			this.Controls.Add(this.roundedDialog);
			this.Name = "MessageBox";
			this.Size = new Size(1024, 577);
			this.roundedDialog.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
