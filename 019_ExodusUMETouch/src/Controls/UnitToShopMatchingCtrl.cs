/*
 * The unit-to-shop assignment (UnitToShopMatchingUC) for Windows Forms hosts: the settings tab and
 * the optional start-up module. Its events and ShowEnterShopCodeDialog are the WPF control's.
 */
using System;
using System.Windows.Forms.Integration;

namespace Exodus.UMETouch.Controls
{
    public class UnitToShopMatchingCtrl : ElementHost
    {
        private readonly UnitToShopMatchingUC _unitToShopMatchingUC = new UnitToShopMatchingUC();

        public UnitToShopMatchingCtrl()
        {
            Child = _unitToShopMatchingUC;
        }

        public event Action UnitToShopMatchingUpdated
        {
            add { _unitToShopMatchingUC.UnitToShopMatchingUpdated += value; }
            remove { _unitToShopMatchingUC.UnitToShopMatchingUpdated -= value; }
        }

        public event Action UnitToShopMatchingProcessCancelled
        {
            add { _unitToShopMatchingUC.UnitToShopMatchingProcessCancelled += value; }
            remove { _unitToShopMatchingUC.UnitToShopMatchingProcessCancelled -= value; }
        }

        public void ShowEnterShopCodeDialog()
        {
            _unitToShopMatchingUC.ShowEnterShopCodeDialog();
        }
    }
}
