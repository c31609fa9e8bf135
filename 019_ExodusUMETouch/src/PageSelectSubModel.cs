/*
 * Shows the current container's phone models as a touch list, titles the page from the state's
 * family, operator and side, and passes the tapped model back to the state. ConnectToState builds
 * the caption, sorts the model list by display name and hands it to DataItems. A shared formatter
 * then sets each button's text from the model's DupName.
 */
using System.Collections.Generic;
using Exodus.Core.Helpers.Controls;
using Exodus.Core.States;
using Exodus.Types;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch
{
    public class PageSelectSubModel : ListSelector<IPhoneModel>
    {
        private StateSelectSubModel State
        {
            get { return (StateSelectSubModel) _state; }
        }

        public PageSelectSubModel(MainWindow owner, StateSelectSubModel state)
            : base(owner, state, false)
        {
            // One static formatter instance serves every page, which is possible because it keeps
            // no per-page data.
            tsButtonsBoard.CustomFormatter = buttonsBoardFormatter;
        }

        public override void ConnectToState()
        {
            base.ConnectToState();

            string family_caption = CaptionHelper.GetFamilyCaption(State.CurrentFamily,
                                                                   State.CurrentOperator);

            string step_caption;
            // Buyback uses a fixed caption; other application types join the by-family caption and
            // the container name with " - ".
            if (Settings.Default.ApplicationType == ApplicationType.Buyback)
                step_caption = Strings.PageSelectSubModel_Caption;
            else
                step_caption = string.Format("{0} - {1}",
                                             string.Format(Strings.PageSelectModel_Caption_ByFamily, family_caption),
                                             State.PhoneModelsContainer.Name);

            _owner.Caption = FormatStandardCaption(step_caption, State.Side, false, true);

            // The list is sorted in place, so the container's own list is reordered rather than a
            // copy.
            var phoneModels=State.PhoneModelsContainer.PhoneModels as List<IPhoneModel>;
            phoneModels.Sort(ComparisonOfIPhoneModel);
            DataItems = phoneModels;
        }

        /// <summary>
        /// Uses DupName when set, else Name; e.g. DupName "B" sorts before Name "C", even if that
        /// model's Name is "Z".
        /// </summary>
        int ComparisonOfIPhoneModel(IPhoneModel x, IPhoneModel y)
        {
            return string.Compare(string.IsNullOrEmpty(x.DupName) ? x.Name : x.DupName,
                                  string.IsNullOrEmpty(y.DupName) ? y.Name : y.DupName);
        }


        protected override void SetSetupItem(IPhoneModel selectedModel)
        {
            State.SelectModel(selectedModel);
        }

        private static readonly ButtonsBoardFormatter buttonsBoardFormatter = new ButtonsBoardFormatter();
        private class ButtonsBoardFormatter : Zalvetor.Exodus.UI.Controls.ITsButtonsBoardCustomFormatter
        {
            private log4net.ILog slog = log4net.LogManager.GetLogger(typeof (ButtonsBoardFormatter).ToString());

            /// <summary>
            /// A phone model's button text is its DupName alone, so a model without one gets null
            /// or empty text, which is logged. Other items use ToString, and no item gets an image.
            /// </summary>
            public void Format(object item, out string text, out System.Drawing.Image image)
            {
                if (item is IPhoneModel)
                {
                    text = (item as Exodus.Types.IPhoneModel).DupName;
                    if (string.IsNullOrEmpty(text))
                        slog.InfoFormat("text: {0}", text);
                }
                else
                    text = item.ToString();
                image = null;
            }
        }
    }
}
