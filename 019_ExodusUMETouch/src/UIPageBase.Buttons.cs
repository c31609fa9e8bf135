/*
 * The handlers that HandleNavigationButton calls for the forward and cancel buttons. A page that
 * shows one of these buttons overrides its handler; Back is handled by UIPageBase itself. The
 * pages read their state and their Start button through State and StartButton.
 */
using Exodus.Controls.MetaData;
using Exodus.Core.States;

namespace Exodus.UMETouch
{
    public partial class UIPageBase
    {
        protected StateBase State
        {
            get { return _state; }
        }

        protected ButtonMetadata StartButton
        {
            get { return buttonStart; }
        }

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
