/*
 * The handlers that HandleNavigationButton calls for the forward and cancel buttons. A page that
 * shows one of these buttons overrides its handler; Back is handled by UIPageBase itself.
 */
namespace Exodus.UMETouch
{
    public partial class UIPageBase
    {
        protected virtual void OnCancelClicked()
        {
        }

        protected virtual void OnNextClicked()
        {
        }

        protected virtual void OnRetryClicked()
        {
        }

        protected virtual void OnStartClicked()
        {
        }

        protected virtual void OnSubmitClicked()
        {
        }
    }
}
