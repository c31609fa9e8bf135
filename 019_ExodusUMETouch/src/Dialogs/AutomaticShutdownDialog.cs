/*
 * Shows a modal countdown dialog each time the shutdown manager raises its timeout event, then
 * acts on how the dialog closed. A one-second timer counts _countdownSeconds down and closes the
 * form at zero, while the Cancel button sets the counter to -1 and closes. Once ShowDialog
 * returns, a negative counter restarts the manager and any other value shuts down.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Exodus.Core.Helpers;
using log4net;

namespace Exodus.UMETouch.Dialogs
{
	/// <summary>
	/// UFED Touch automatic shutdown dialog.
	/// </summary>
	public class AutomaticShutdownDialog : Form
	{
		private const int COUNTDOWN_TIME_IN_SECS = 120;

		private const int COUNTDOWN_TIME_INTERVAL_IN_SECS = 1;

		private static readonly ILog Log = LogManager.GetLogger(typeof(AutomaticShutdownManager));

		private readonly Timer _countdownTimer;

		/// <summary>
		/// Starts at 120 and loses one per tick down to 0; -1 is set only by Cancel, and
		/// ShutdownCanceled reads that sign.
		/// </summary>
		private int _countdownSeconds;

		private IContainer components;

		private Button buttonCancel;

		private Label labelMessage;

		/// <summary>
		/// Creates a new UFED Touch <see cref="AutomaticShutdownDialog"/>.
		/// </summary>
		public AutomaticShutdownDialog()
		{
			InitializeComponent();

			this.labelMessage.Text = string.Format(Strings.AutomaticShutdown_Message, COUNTDOWN_TIME_IN_SECS);
			this.buttonCancel.Text = Strings.Cancel;

			this._countdownSeconds = COUNTDOWN_TIME_IN_SECS;
			this._countdownTimer = new Timer();
			this._countdownTimer.Enabled = false;
			// One second becomes an interval of 1000 ms.
			this._countdownTimer.Interval = (int) TimeSpan.FromSeconds(COUNTDOWN_TIME_INTERVAL_IN_SECS).TotalMilliseconds;
			this._countdownTimer.Tick += _countdownTimer_Tick;

			Load += AutomaticShutdownDialog_Load;
			Closed += AutomaticShutdownDialog_Closed;
		}

		private void AutomaticShutdownDialog_Load(object sender, System.EventArgs e)
		{
			// Starting on Load means the 120 seconds are counted only once the dialog is on
			// screen.
			this._countdownTimer.Start();
		}

		private void AutomaticShutdownDialog_Closed(object sender, System.EventArgs e)
		{
			this._countdownTimer.Stop();
		}

		private void _countdownTimer_Tick(object sender, System.EventArgs e)
		{
			this._countdownSeconds--;

			this.labelMessage.Text = string.Format(Strings.AutomaticShutdown_Message, this._countdownSeconds);

			// Closing at 0 leaves the counter non-negative, so ShutdownCanceled is false and the
			// handler shuts down.
			if (this._countdownSeconds == 0)
			{
				this._countdownTimer.Stop();
				this.Close();
			}
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Any negative value reads as canceled, and the tick never takes the counter below 0.
			this._countdownSeconds = -1;
			this.Close();
		}

		/// <summary>
		/// Gets a value indicating whether automatic shutdown has been canceled.
		/// </summary>
		public bool ShutdownCanceled
		{
			get
			{
				lock (this)
				{
					return (this._countdownSeconds < 0);
				}
			}
		}

		/// <summary>
		/// Initiaizes the UFED Touch event handler.
		/// </summary>
		static AutomaticShutdownDialog()
		{
			// Runs once, before the class is first used, so calling the empty Init is enough to
			// make this subscription.
			AutomaticShutdownManager.ShutdownTimeoutExpired += AutomaticShutdownManager_ShutdownTimeoutExpired;
		}

		/// <summary>
		/// Initiaizes the UFED Touch automatic shutdown dialog.
		/// </summary>
		public static void Init()
		{
		}

		private static void AutomaticShutdownManager_ShutdownTimeoutExpired(object sender, System.EventArgs e)
		{
			var dialog = new AutomaticShutdownDialog();
			dialog.StartPosition = FormStartPosition.CenterParent;
			// ShowDialog blocks until the countdown ends or Cancel is pressed, so the counter is
			// final when read below.
			dialog.ShowDialog();
			bool canceled = dialog.ShutdownCanceled;
			dialog.Dispose();

			if (canceled)
			{
				AutomaticShutdownManager.Start();
			}
			else
			{
				AutomaticShutdownManager.Shutdown();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(AutomaticShutdownDialog));
			this.buttonCancel = new Button();
			this.labelMessage = new Label();
			this.SuspendLayout();

			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += buttonCancel_Click;

			resources.ApplyResources(this.labelMessage, "labelMessage");
			this.labelMessage.Name = "labelMessage";

			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.None;
			this.ControlBox = false;
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AutomaticShutdownDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Hide;
			this.TopMost = true;
			this.ResumeLayout(false);
		}
	}
}
