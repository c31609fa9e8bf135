/*
 * Presents one trade-in question as a text label above a board of large answer buttons. Assigning
 * Question fills both the label and the board. Tapping an answer records it on that same question
 * object through SetAnswer and closes with OK. The cancel button closes with Cancel and records
 * nothing.
 */
using System;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Buyback;

namespace Exodus.UMETouch.Dialogs.Buyback
{
    public partial class BuybackQuestionDialog : LightboxDialog
    {
        /// <summary>
        /// Starts as BuybackQuestion.Default so the tap handler never works on a null question.
        /// </summary>
        private BuybackQuestion _question = BuybackQuestion.Default;

        public BuybackQuestionDialog()
        {
            InitializeComponent();



            buttonsBoard_Answers.Converter = new BuybackButtonsBoardConverter();
            buttonsBoard_Answers.ButtonClick += (i) =>
            {
                // The converter accepts only BuybackAnswer items, so this cast matches what the
                // board was filled with.
                _question.SetAnswer(i as BuybackAnswer);

                this.DialogResult = DialogResult.OK;
                this.Close();
            };

            buttonsBoard_Answers.DefaultButton.ImageSize = System.Drawing.Size.Empty;
            buttonsBoard_Answers.DefaultButton.BackColor = System.Drawing.Color.DeepSkyBlue;
            buttonsBoard_Answers.DefaultButton.ForeColor = System.Drawing.Color.White;
            buttonsBoard_Answers.DefaultButton.Size = new System.Drawing.Size(218, 86);
            buttonsBoard_Answers.DefaultButton.Margin = new System.Windows.Forms.Padding(0, 4, 4, 0);

        }

        public BuybackQuestion Question
        {
            get { return _question; }
            set
            {
                if (null == value) { throw new ArgumentNullException("Question can't be null"); }
                _question = value;
                textBox_Question.Text = _question.Text;

                // Items are set after _question, so a tap always records into the question whose
                // answers are on screen.
                buttonsBoard_Answers.Items = _question.Answers;
            }
        }

        #region Events

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #endregion
    }

}
