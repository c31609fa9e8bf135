/*
 * Fills one board button from a data item: the item must be a BuybackAnswer, whose Text becomes
 * the button's caption, and any other type raises an ArgumentException naming both the expected
 * and the actual type.
 */
using System;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Buyback;

namespace Exodus.UMETouch.Dialogs.Buyback
{
    public class BuybackButtonsBoardConverter : IDoubleImageButtonsBoardConverter
    {
        public void Convert(object item, DoubleImageButton button)
        {
            if (!(item is BuybackAnswer))
            {
                throw new ArgumentException(
                    String.Format("Expected '{0}' data type rather than '{1}'.",
                        typeof(BuybackAnswer).FullName, item.GetType().FullName));
            }

            BuybackAnswer answer = item as BuybackAnswer;

            button.ButtonText = answer.Text;
        }
    }

}
