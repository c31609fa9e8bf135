/*
 * Resolves friendly names for the listed Bluetooth devices by polling a timer every 500 ms,
 * pairing each board item with an address by position. Each tick asks BlueToothWrapper for every
 * unresolved address, writes any name it gets into the matching item, and redraws the list only if
 * something changed. Polling ends once no address is left or the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using System.Windows.Controls;
using Exodus.Connector;

namespace Exodus.UMETouch
{
    public class GetItemFromListDialogBT : GetItemFromListDialog
    {
        /// <summary>
        /// Indexed in step with base.boardItems, so it must be at least as long as that list. Zero
        /// means the item has nothing left to look up. The caller's array is stored, so it is
        /// zeroed in place.
        /// </summary>
        private long[] m_arBTAddr;

        private readonly int m_timerTimeOut = 500;
        private Timer   m_timer = new Timer(); 

        System.ComponentModel.IContainer components;
        #region GetItemFromListDialogBT (ctor)
        public GetItemFromListDialogBT(string title, bool cancelEnabled, IEnumerable<ListItem> items, long[] arBtAddr, String canceButtonTitle) :
            base(title, cancelEnabled, items)
        {
            m_arBTAddr = arBtAddr;
            if (!String.IsNullOrEmpty(canceButtonTitle))
                ButtonCancelTitle = canceButtonTitle;
            m_timer.Interval = m_timerTimeOut;
            m_timer.Tick += new EventHandler(OnTimer);
            this.Closed +=new LightboxDialog.CloseHandler(GetItemFromListDialogBT_Closed);
            m_timer.Start();
        }
        #endregion

        /// <summary>
        /// Stops polling so ticks no longer touch the list of a closed dialog.
        /// </summary>
        void GetItemFromListDialogBT_Closed(LightboxDialog dialog, DialogResult result)
        {
            m_timer.Stop();
        }

        private void OnTimer(object sender, EventArgs e)
        {
            int nIdx = 0;
            Boolean  bTimerEnabled = false;
            Boolean  bModified = false;
            string   sName;
            foreach (GetItemFromListDialog.BoardItem itm in base.boardItems)
            {
                if (m_arBTAddr[nIdx] != 0)
                {
                    sName = BlueToothWrapper.GetDeviceNameByAddr(m_arBTAddr[nIdx]);
                    // An empty name means the device is not named yet, so it is asked again next
                    // tick.
                    if (sName.Length > 0)
                    {
                        itm.name = sName;
                        m_arBTAddr[nIdx] = 0;
                        bModified = true;
                    }
                    // This is also set when the name was just found, so the timer stops one tick
                    // after the last name arrives.
                    bTimerEnabled = true;       // there are more to look for
                }
                nIdx++;
            }
            if (!bTimerEnabled)
                m_timer.Stop();
            // Only redraws when a name changed.
            if (bModified)
                tsButtonsBoard.UpdateItemList(base.boardItems);
           
        }

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        }
    }
}
