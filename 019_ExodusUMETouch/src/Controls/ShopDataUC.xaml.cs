/*
 * Shows the shop the unit is assigned to, inside UnitToShopMatchingUC: the caller sets ShopData and
 * then calls UpdateLabelsTexts. With no shop data the labels are emptied.
 */
using System.Windows.Controls;
using Exodus.Core.Helpers;

namespace Exodus.UMETouch.Controls
{
    /// <summary>
    /// Interaction logic for ShopDataUC.xaml
    /// </summary>
    public partial class ShopDataUC : UserControl
    {
        public ShopDataUC()
        {
            InitializeComponent();
        }

        public UnitToShopMatchingHelper.UnitShopData ShopData { get; set; }

        public void UpdateLabelsTexts()
        {
            labelShopName.Text = ShopData?.ShopName ?? string.Empty;
            labelShopId.Text = ShopData?.ShopId ?? string.Empty;
            labelShopAddress.Text = ShopData?.ShopAddress ?? string.Empty;
        }
    }
}
