/*
 * Presents a multi-select board of installable packages and reports the operator's choice through
 * the OK and Cancel events. Setting Items filters the input down to IPackage objects and hands
 * them to the board, with PackageFormatter supplying the captions, then centres the board in its
 * panel. The board's selection events keep SelectedItems in step with what the operator has
 * picked. After confirming, ShowProgress is called, which locks both buttons and swaps the board
 * for a marquee progress bar.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core.Helpers;

namespace Exodus.UMETouch.Dialogs.Lightbox
{
    public class InstallPackageCtrl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel mTableLayout;
        private Panel mTitlePanel;
        private Panel mPackagesPanel;
        private ExodusButton mOKBTN;
        private ExodusButton mCancelBTN;
        private Label labelOptions;
        private TsButtonsBoard mListView;

        public InstallPackageCtrl()
        {
            InitializeComponent();

            if (DesignMode)
            {
                return;
            }

            // The list is created here and afterwards only grown or shrunk by the two selection
            // handlers below, so it follows the board's selection in the order items were picked.
            SelectedItems = new List<object>();

            mListView.ItemSelected += item => SelectedItems.Add(item);
            // Remove drops the first matching entry; deselecting an item that is not in the list
            // leaves the list unchanged.
            mListView.ItemDeselected += item => SelectedItems.Remove(item);

            mListView.ReleasedButtonImage = Properties.Resources.button_install_pack;
            mListView.PressedButtonImage = Properties.Resources.button_install_pack;

            LowResSupport.AdaptTsButtonBoard(mListView);

            // The badge that marks a selected button sits at one of two fixed positions, chosen by
            // whether the screen is low resolution.
            mListView.SelectedBadgeLocation = LowresHelper.IsNotLowRes ? new Point(445, 52) : new Point(357, 60);
        }

        /// <summary>
        /// Builds the caption for each board button. Packages and packaged items get a prefixed
        /// name. Any other type raises a trace failure and keeps an empty caption. No image is ever
        /// returned.
        /// </summary>
        private class PackageFormatter : ITsButtonsBoardCustomFormatter
        {
            #region ITsButtonsBoardCustomFormatter Members

            public void Format(object item, out string text, out Image image)
            {
                text = "";

                if (item is PackageInstaller.IPackage)
                {
                    var package = (PackageInstaller.IPackage)item;
                    text = "Package: " + package.Name;
                }
                else if (item is PackageInstaller.IPackagedItem)
                {
                    var packageItem = (PackageInstaller.IPackagedItem)item;
                    text = "Package item: " + packageItem.Name;
                }
                else
                {
                    System.Diagnostics.Trace.Fail("Invalid Item type: " + item.GetType().ToString());
                }

                image = null;
            }

            #endregion
        }

        public event System.EventHandler Cancel;
        public event System.EventHandler OK;

        public IEnumerable<object> Items
        {
            set
            {
                // A null assignment is ignored, so the board keeps its previous items.
                if (value == null)
                {
                    return;
                }

                // Keeps only IPackage entries, in input order, so the board never receives other
                // item types from this setter.
                System.Func<IEnumerable<object>, List<object>> descriptionItemsFromTreeNodeCollection =
                      delegate(IEnumerable<object> tree)
                      {
                          var items = new List<object>();
                          foreach (var node in tree)
                          {
                              if (node is PackageInstaller.IPackage)
                              {
                                  items.Add(node);
                              }
                          }
                          return items;
                      };

                var res = descriptionItemsFromTreeNodeCollection(value);

                mListView.CustomFormatter = new PackageFormatter();
                mListView.MultipleSelectable = true;
                mListView.Items = res;
                // When every button fits in one column, the board is centred on its text area;
                // otherwise it is centred on its full width. For example, a panel 600 wide with a
                // text rectangle 400 wide gives Left = 100.
                if (res.Count <= mListView.ButtonsInColumn)
                {
                    mListView.Left = (mPackagesPanel.Width - mListView.TextRectangle.Width) / 2;
                }
                else
                {
                    mListView.Left = (mPackagesPanel.Width - mListView.Width) / 2;
                }
            }
        }

        public List<object> SelectedItems { get; set; }

        private void mOKBTN_Click(object sender, System.EventArgs e)
        {
            if (OK != null) { OK(this, System.EventArgs.Empty); }
        }

        private void mCancelBTN_Click(object sender, System.EventArgs e)
        {
            if (Cancel != null) { Cancel(this, System.EventArgs.Empty); }
        }

        internal void ShowProgress()
        {
            // Disabling both buttons and removing the board stops the selection from changing
            // during installation; nothing here restores them.
            mOKBTN.Enabled = mCancelBTN.Enabled = false;
            mPackagesPanel.Controls.Remove(mListView);
            labelOptions.Text = Strings.PackageInstaller_InstallingMessage;
            var progressBar = new System.Windows.Forms.ProgressBar();
            Size progressBarSize = new Size(250, 23);

            // Centres the fixed 250x23 bar using integer division; a 500x200 panel gives a
            // location of (125, 88).
            progressBar.Location = new System.Drawing.Point((mPackagesPanel.Width - progressBarSize.Width) / 2, (mPackagesPanel.Height - progressBarSize.Height) / 2);
            progressBar.MarqueeAnimationSpeed = 50;
            progressBar.Size = progressBarSize;
            progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;

            mPackagesPanel.Controls.Add(progressBar);
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container and a board taken out of its panel are released here; child
            // controls in Controls are released by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && mListView != null && mListView.Parent == null)
            {
                mListView.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Puts the title and package panels across both columns, with OK and Cancel side by side
        /// in the bottom row; sizes and texts come from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallPackageCtrl));
            this.mTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.mOKBTN = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.mCancelBTN = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.mTitlePanel = new System.Windows.Forms.Panel();
            this.labelOptions = new System.Windows.Forms.Label();
            this.mPackagesPanel = new System.Windows.Forms.Panel();
            this.mListView = new Zalvetor.Exodus.UI.Controls.TsButtonsBoard();
            this.mTableLayout.SuspendLayout();
            this.mTitlePanel.SuspendLayout();
            this.mPackagesPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mTableLayout
            // 
            this.mTableLayout.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.mTableLayout, "mTableLayout");
            this.mTableLayout.Controls.Add(this.mOKBTN, 0, 2);
            this.mTableLayout.Controls.Add(this.mCancelBTN, 1, 2);
            this.mTableLayout.Controls.Add(this.mTitlePanel, 0, 0);
            this.mTableLayout.Controls.Add(this.mPackagesPanel, 0, 1);
            this.mTableLayout.Name = "mTableLayout";
            // 
            // mOKBTN
            // 
            resources.ApplyResources(this.mOKBTN, "mOKBTN");
            this.mOKBTN.Name = "mOKBTN";
            this.mOKBTN.Click += new System.EventHandler(this.mOKBTN_Click);
            // 
            // mCancelBTN
            // 
            resources.ApplyResources(this.mCancelBTN, "mCancelBTN");
            this.mCancelBTN.Name = "mCancelBTN";
            this.mCancelBTN.Click += new System.EventHandler(this.mCancelBTN_Click);
            // 
            // mTitlePanel
            // 
            this.mTitlePanel.BackColor = System.Drawing.Color.Transparent;
            this.mTableLayout.SetColumnSpan(this.mTitlePanel, 2);
            this.mTitlePanel.Controls.Add(this.labelOptions);
            resources.ApplyResources(this.mTitlePanel, "mTitlePanel");
            this.mTitlePanel.Name = "mTitlePanel";
            // 
            // labelOptions
            // 
            resources.ApplyResources(this.labelOptions, "labelOptions");
            this.labelOptions.Font = TouchUI.Default.Titles;
            this.labelOptions.Name = "labelOptions";
            // 
            // mPackagesPanel
            // 
            this.mPackagesPanel.BackColor = System.Drawing.Color.Transparent;
            this.mTableLayout.SetColumnSpan(this.mPackagesPanel, 2);
            this.mPackagesPanel.Controls.Add(this.mListView);
            resources.ApplyResources(this.mPackagesPanel, "mPackagesPanel");
            this.mPackagesPanel.Name = "mPackagesPanel";
            // 
            // mListView
            // 
            resources.ApplyResources(this.mListView, "mListView");
            this.mListView.ContrastTextColor = System.Drawing.Color.White;
            this.mListView.CurrentPage = 0;
            this.mListView.CustomFormatter = null;
            this.mListView.EnableEnterKeySelect = false;
            this.mListView.EnableRollover = true;
            this.mListView.HighlightFormatter = null;
            this.mListView.Name = "mListView";
            // 
            // InstallPackageCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.mTableLayout);
            this.Name = "InstallPackageCtrl";
            resources.ApplyResources(this, "$this");
            this.mTableLayout.ResumeLayout(false);
            this.mTitlePanel.ResumeLayout(false);
            this.mPackagesPanel.ResumeLayout(false);
            this.mPackagesPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
