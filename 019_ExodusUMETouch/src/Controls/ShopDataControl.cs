/*
 * The shop data view (ShopDataUC) for Windows Forms dialogs: setting ShopData shows that shop's
 * name, id and address, or empty labels for none.
 */
using System.Windows.Forms.Integration;
using Exodus.Core.Helpers;

namespace Exodus.UMETouch.Controls
{
    public class ShopDataControl : ElementHost
    {
        private readonly ShopDataUC _shopDataUC = new ShopDataUC();

        public ShopDataControl()
        {
            Child = _shopDataUC;
        }

        public UnitToShopMatchingHelper.UnitShopData ShopData
        {
            get { return _shopDataUC.ShopData; }
            set
            {
                _shopDataUC.ShopData = value;
                _shopDataUC.UpdateLabelsTexts();
            }
        }
    }
}
