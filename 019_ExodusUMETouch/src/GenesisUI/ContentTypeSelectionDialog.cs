/*
 * Builds a content-type picker from an array of ContentTypeInfo records. Each record whose type is
 * in the known map gets a checked row in the check-box list, plus a label beside it with its size
 * and, when the estimator returns a nonzero time, that time. The dialog keeps the same records
 * array: the check handler writes each row's checked state back into the matching record's
 * selected flag by array index, then recomputes the total label from every selected record. OK
 * closes with DialogResult.OK and the other button with DialogResult.Abort, and the caller reads
 * the choices from the records it passed in.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Connector;
using Exodus.Core;
using Exodus.UMETouch.Properties;
using Exodus.Types;

namespace Exodus.UMETouch.GenesisUI
{
  [ToolboxItem(false)]
  [DesignTimeVisible(false)]
  public class ContentTypeSelectionDialog : LightboxDialog
  {
    /// <summary>
    /// This is the caller's array itself, not a copy, so selection changes made here are visible to
    /// the caller after the dialog closes.
    /// </summary>
    ContentTypeInfo[] _contentTypeInfo = null;

    #region Members

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    private RoundedDialog roundedDialog;
    private RoundedPanel roundedPanelCenter;
    private Label labelIcon;
    private Label labelTitle;
    private Label labelMessageText;
    private ExodusButton buttonOk;
    private ExodusButton buttonAbort;
    private CheckBoxList listContentTypes;
    private Label labelTotalInfo;
    private Label labelTotalCaption;
    private TableLayoutPanel tableLayoutPanelButtons;

    #endregion

    #region .Ctor

    public ContentTypeSelectionDialog(ContentTypeInfo[] records)
    {
      InitializeComponent();
      // Runs before the size labels are placed below, so their positions are read from the list's
      // bounds after the resolution adjustment.
      AdaptResolutions();
      _contentTypeInfo = records;

      labelTitle.Text = Exodus.UMETouch.Properties.Strings.ContentTypeSelectionDialog_Title;
      labelMessageText.Text = Exodus.UMETouch.Properties.Strings.ContentTypeSelectionDialog_Message;

      buttonOk.Text = "OK";
      buttonAbort.Text = Exodus.Connector.DataSource.GetString(Exodus.Types.StringId.Ctrls_Cancel);

      // ctype, SID
      Dictionary<uint, Exodus.Types.StringId> checkBoxIDs = new Dictionary<uint, Exodus.Types.StringId>
      {
        { /*Documents */ 1, Exodus.Types.StringId.AnalysisInfo_Content_Type_Documents },
        { /* Media */     4, Exodus.Types.StringId.AnalysisInfo_Content_Type_Media },
        { /* Call logs */ 8, Exodus.Types.StringId.AnalysisInfo_Content_Type_Call_logs },
        { /* Messages */  2, Exodus.Types.StringId.AnalysisInfo_Content_Type_Messages },
      };

      // for listContentTypes
      Label labelContentTypeSize;
      TimeSpan ts;
      for (int i=0; i<records.Length; i++)
      {
        ContentTypeInfo ci = records[i];
        // Records whose type is not one of the four keys get no row or label, yet their selected
        // flag still counts toward the total.
        if (checkBoxIDs.ContainsKey(ci.type))
        {
          // The record index i becomes the row Id, which the check handler later uses to find the
          // same record again.
          listContentTypes.Add(i, Exodus.Connector.DataSource.GetString(checkBoxIDs[ci.type]), true, true);
          // Each label sits 10 pixels right of the list and is centred on its row: with
          // ButtonHeight 40 and margin 5, row 2 lands at y = 20 + 45 × 2 = 110.
          labelContentTypeSize = new Label()
          {
            Location = new System.Drawing.Point(listContentTypes.Right + 10, (listContentTypes.ButtonHeight / 2) + (listContentTypes.ButtonHeight + listContentTypes.VerticalButtonMargin) * (listContentTypes.CheckBoxes.Count - 1)),
            Text = SizeToString(ci.size),
            Font = labelMessageText.Font,
            AutoSize = true
          };
          ts = Exodus.Core.Helpers.TimeEstimator.Instance.EstimateTime(ci.size);
          if (ts != TimeSpan.Zero)
            labelContentTypeSize.Text += " - " + ts.ToString().Substring(0, 8);
          roundedPanelCenter.Controls.Add(labelContentTypeSize);
        }
      }

      listContentTypes.CheckStateChanged += listContentTypes_CheckStateChanged;

      CalculateTotalSize();
    }

    public bool HasItemsForSelection
    {
      get
      {
        // False when no record matched a known type, since only those records add rows.
        return listContentTypes.CheckBoxes.Count > 0;
      }
    }

    #endregion

    #region Event handlers

    private void listContentTypes_CheckStateChanged(object sender, EventArgs e)
    {
      CheckBoxList.CheckBox cb = (CheckBoxList.CheckBox)sender;
      // The selected flag is written into the caller's record first, because CalculateTotalSize
      // reads only those flags.
      _contentTypeInfo[cb.Id].selected = cb.Checked;
      CalculateTotalSize();
    }

    private string SizeToString(ulong size)
    {
      // Zero gives an empty string, so a zero-size type shows no size text.
      if (size == 0) return "";

      double d_size = (double)size;
      // Each branch divides by the unit below its upper bound and keeps one decimal: 1536 gives
      // "1.5 KB" and 1073741824 gives "1.0 GB"; below 1024 the raw count is shown, as in "512 B".
      if (size < 1024)
        return size + " B";
      else if (size < 1048576)
      {
        double d = d_size / 1024;
        return d.ToString("0.0") + " KB";
      }
      else if (size < 1073741824)
      {
        double d = d_size / 1048576;
        return d.ToString("0.0") + " MB";
      }
      else
      {
        double d = d_size / 1073741824;
        return d.ToString("0.0") + " GB";
      }
    }

    private void CalculateTotalSize()
    {
      ulong total_size = 0;
      foreach (ContentTypeInfo ctInfo in _contentTypeInfo)
      {
        if (ctInfo.selected)
          total_size += ctInfo.size;
      }

      // A zero total, as when nothing is selected, blanks both the caption and the value.
      if (total_size == 0)
      {
        labelTotalCaption.Text = "";
        labelTotalInfo.Text = "";
      }
      else
      {
        labelTotalCaption.Text = Exodus.UMETouch.Properties.Strings.ContentTypeSelectionDialog_Total;
        TimeSpan ts = Exodus.Core.Helpers.TimeEstimator.Instance.EstimateTime(total_size);
        labelTotalInfo.Text = SizeToString(total_size);
        if (ts != TimeSpan.Zero)
          labelTotalInfo.Text += " - " + ts.ToString().Substring(0, 8);
      }
    }

    private void AdaptResolutions()
    {
      LowResSupport.AdaptSizes(new Control[] { this });
      LowResSupport.AdaptSizes(new Control[] { roundedDialog });
      LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { labelIcon, labelTitle, labelMessageText, labelTotalInfo, roundedPanelCenter, listContentTypes, tableLayoutPanelButtons }, roundedDialog);
      LowResSupport.AdaptRoundedCorners(new IControlWithRoundedCorners[] { roundedDialog, roundedPanelCenter });
      LowResSupport.AdaptRoundedDialogsTitleHeight(new RoundedDialog[] { roundedDialog });
    }

    #region Dialog buttons
    private void buttonOk_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.OK;
      Close();
    }

    private void buttonAbort_Click(object sender, EventArgs e)
    {
      // Closes with Abort rather than Cancel, so callers must test for DialogResult.Abort.
      DialogResult = DialogResult.Abort;
      Close();
    }

    #endregion

    #endregion

    #region Dispose

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #endregion

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContentTypeSelectionDialog));
      this.roundedDialog = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
      this.tableLayoutPanelButtons = new System.Windows.Forms.TableLayoutPanel();
      this.buttonOk = new Zalvetor.Exodus.UI.Controls.ExodusButton();
      this.labelTotalInfo = new System.Windows.Forms.Label();
      this.labelTotalCaption = new System.Windows.Forms.Label();
      this.buttonAbort = new Zalvetor.Exodus.UI.Controls.ExodusButton();
      this.roundedPanelCenter = new Zalvetor.Exodus.UI.Controls.RoundedPanel();
      this.listContentTypes = new Zalvetor.Exodus.UI.Controls.CheckBoxList();
      this.labelIcon = new System.Windows.Forms.Label();
      this.labelTitle = new System.Windows.Forms.Label();
      this.labelMessageText = new System.Windows.Forms.Label();
      this.roundedDialog.SuspendLayout();
      this.tableLayoutPanelButtons.SuspendLayout();
      this.roundedPanelCenter.SuspendLayout();
      this.SuspendLayout();
      // 
      // roundedDialog
      // 
      resources.ApplyResources(this.roundedDialog, "roundedDialog");
      this.roundedDialog.ContentBackColor = System.Drawing.Color.White;
      this.roundedDialog.Controls.Add(this.tableLayoutPanelButtons);
      this.roundedDialog.Controls.Add(this.roundedPanelCenter);
      this.roundedDialog.Controls.Add(this.labelIcon);
      this.roundedDialog.Controls.Add(this.labelTitle);
      this.roundedDialog.Controls.Add(this.labelMessageText);
      this.roundedDialog.Name = "roundedDialog";
      this.roundedDialog.RoundedCornerRadius = 20;
      this.roundedDialog.TitleBackColor = System.Drawing.Color.WhiteSmoke;
      this.roundedDialog.TitleHeight = 40;
      // 
      // tableLayoutPanelButtons
      // 
      resources.ApplyResources(this.tableLayoutPanelButtons, "tableLayoutPanelButtons");
      this.tableLayoutPanelButtons.Controls.Add(this.buttonOk, 2, 0);
      this.tableLayoutPanelButtons.Controls.Add(this.labelTotalInfo, 0, 1);
      this.tableLayoutPanelButtons.Controls.Add(this.labelTotalCaption, 0, 0);
      this.tableLayoutPanelButtons.Controls.Add(this.buttonAbort, 1, 0);
      this.tableLayoutPanelButtons.Name = "tableLayoutPanelButtons";
      // 
      // buttonOk
      // 
      resources.ApplyResources(this.buttonOk, "buttonOk");
      this.buttonOk.ButtonStyle = Zalvetor.Exodus.UI.Controls.ExodusButtonStyle.Highlighted;
      this.buttonOk.Name = "buttonOk";
      this.tableLayoutPanelButtons.SetRowSpan(this.buttonOk, 2);
      this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
      // 
      // labelTotalInfo
      // 
      resources.ApplyResources(this.labelTotalInfo, "labelTotalInfo");
      this.labelTotalInfo.Font = TouchUI.Default.MessageText;
      this.labelTotalInfo.Name = "labelTotalInfo";
      // 
      // labelTotalCaption
      // 
      resources.ApplyResources(this.labelTotalCaption, "labelTotalCaption");
      this.labelTotalCaption.Font = TouchUI.Default.MessageText;
      this.labelTotalCaption.Name = "labelTotalCaption";
      // 
      // buttonAbort
      // 
      resources.ApplyResources(this.buttonAbort, "buttonAbort");
      this.buttonAbort.Name = "buttonAbort";
      this.tableLayoutPanelButtons.SetRowSpan(this.buttonAbort, 2);
      this.buttonAbort.Click += new System.EventHandler(this.buttonAbort_Click);
      // 
      // roundedPanelCenter
      // 
      resources.ApplyResources(this.roundedPanelCenter, "roundedPanelCenter");
      this.roundedPanelCenter.Controls.Add(this.listContentTypes);
      this.roundedPanelCenter.Name = "roundedPanelCenter";
      this.roundedPanelCenter.RoundedCornerBackColor = System.Drawing.Color.FromArgb(230, 230, 230);
      this.roundedPanelCenter.RoundedCornerRadius = 20;
      // 
      // listContentTypes
      // 
      this.listContentTypes.BackColor = System.Drawing.Color.Transparent;
      resources.ApplyResources(this.listContentTypes, "listContentTypes");
      this.listContentTypes.Name = "listContentTypes";
      this.listContentTypes.VerticalButtonMargin = 5;
      // 
      // labelIcon
      // 
      this.labelIcon.Image = global::Exodus.UMETouch.Properties.Resources.icon_info;
      resources.ApplyResources(this.labelIcon, "labelIcon");
      this.labelIcon.Name = "labelIcon";
      // 
      // labelTitle
      // 
      resources.ApplyResources(this.labelTitle, "labelTitle");
      this.labelTitle.Font = TouchUI.Default.Titles;
      this.labelTitle.Name = "labelTitle";
      this.labelTitle.UseMnemonic = false;
      // 
      // labelMessageText
      // 
      resources.ApplyResources(this.labelMessageText, "labelMessageText");
      this.labelMessageText.BackColor = System.Drawing.Color.Transparent;
      this.labelMessageText.Font = TouchUI.Default.MessageText;
      this.labelMessageText.Name = "labelMessageText";
      this.labelMessageText.UseMnemonic = false;
      // 
      // ContentTypeSelectionDialog
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Controls.Add(this.roundedDialog);
      this.Name = "ContentTypeSelectionDialog";
      resources.ApplyResources(this, "$this");
      this.roundedDialog.ResumeLayout(false);
      this.tableLayoutPanelButtons.ResumeLayout(false);
      this.tableLayoutPanelButtons.PerformLayout();
      this.roundedPanelCenter.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
