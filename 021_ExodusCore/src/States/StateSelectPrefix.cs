/*
 * Guides the user to a phone-number prefix change set for a phonebook transfer and fills
 * TransferSetup.SelectedPrefixChange. Entry clears any earlier choice. The feature is enabled only
 * when phonebook content is selected and the INI flag is nonzero; in that case an
 * ExodusPrefixChange helper is created. The UI then calls ProcessAvailableChangePrefixSets. No
 * sets passes straight through, one set is taken automatically, and several raise m_showListEvent,
 * which the UI answers with ProcessSelectedPrefixChangeSet. Each character of the chosen set's
 * parameter string is one parameter. The helper either accepts a parameter or the state raises
 * m_userInput and waits for ProcessUserEnteredParameterValue. After the last parameter the helper
 * fills the dictionary and PrefixSelected fires. The section list, parameter string and index
 * persist between these calls.
 */
using System;
using System.Collections.Generic;
using Zalvetor.Exodus.Utilities;
using Exodus.Connector;

namespace Exodus.Core.States
{
    public class StateSelectPrefix : StateWithUi
    {
        #region Constructors ///////////////////////////////////////////////
        public StateSelectPrefix(StateConstructionData stateConstructionData)
            : base(stateConstructionData)
        {

        }
        #endregion
        
        #region State methods ///////////////////////////////////////////////

        public override void OnStateEntry()
        {
            base.OnStateEntry();

            // Clear the previous selection
            Types.TransferSetup transferSetup = Context.TransferSetup;
            transferSetup.SelectedPrefixChange.Clear();

            // Determine whether prefix change is enabled
            m_enablePrefixChange = false;
            // A bitwise test on the content flags: the state stays disabled if the PhoneBook bit
            // is clear or the INI value is zero, and a missing key also reads as zero.
            if (0 == (transferSetup.ContentToTransfer & Types.TransferContent.PhoneBook)
                ||
                0 == DataSource.IniFile.GetDWORD("Configuration", "EnablePrefixChange", 0))
                return;

            m_enablePrefixChange = true;

            // Create the helper class instance
            m_exodusPrefixChange = new ExodusPrefixChange();
            m_exodusPrefixChange.SetPhonesInfo(transferSetup);
        }
        #endregion

        public bool EnablePrefixChange { get { return m_enablePrefixChange; } }

        public static readonly Trigger PrefixSelected = new Trigger("StateSelectPrefix.PrefixSelected");
        
        /// <summary>
        /// Refills the reused list from the helper and returns its count, or 0 when no helper was
        /// created.
        /// </summary>
        public int CollectPrefixChangeSections()
        {
            if (null == m_exodusPrefixChange)
                return 0;

            if (null == m_sectionNameList)
                m_sectionNameList = new List<string>();

            m_sectionNameList.Clear();
            m_exodusPrefixChange.GetChangeSetNames(m_sectionNameList);

            return m_sectionNameList.Count;
        }

        /// <summary>
        /// Skips prefix selection: a back press continues backward, otherwise the state is marked
        /// as not needing UI and PrefixSelected fires.
        /// </summary>
        public void PassThrowState()
        {
            if (Context.BackPressed)
                GoToPreviousState();
            else
                SetNotRequiresUiAndFire(PrefixSelected);
        }

        public void ProcessAvailableChangePrefixSets()
        {
            if (false == m_enablePrefixChange)
            {
                PassThrowState();
                return;
            }

            int numSections = CollectPrefixChangeSections();
            if (0 == numSections)
            {
                // There's no change set in the INI
                PassThrowState();
                return;
            }

            // With one set, index 0 is processed directly and no menu is shown.
            if (1 == numSections)
            {
                // Only one change set; accept it and move to the next state
                ProcessSelectedPrefixChangeSet(0);
                return;
            }

            // Control returns to the UI here; the chosen index comes back through
            // ProcessSelectedPrefixChangeSet.
            m_showListEvent(m_sectionNameList); // Menu activation; wait for user input
        }

        public void ProcessSelectedPrefixChangeSet(int index)
        {
            Dictionary<char, string> selectedPrefixChange = Context.TransferSetup.SelectedPrefixChange;
            
            // Requires m_sectionNameList to be filled by CollectPrefixChangeSections. An
            // out-of-range index, such as -1 or 3 when there are 3 sections, clears the selection
            // and passes through.
            if (index < 0 || index >= m_sectionNameList.Count)
            {
                selectedPrefixChange.Clear();
                PassThrowState();
                return;
            }

            m_prefixSetParams = m_exodusPrefixChange.GetSelectedSetParams(index);
            // A set without parameters completes at once. The exception is an auto-selected single
            // set reached by a back press, which goes back because there is no list to return to.
            if (string.IsNullOrEmpty(m_prefixSetParams))
            {
                if (1 == m_sectionNameList.Count && Context.BackPressed)
                {
                    GoToPreviousState();
                }
                else
                {
                    m_exodusPrefixChange.GetPrefixChangeInfo(selectedPrefixChange);
                    Fire(PrefixSelected);
                }

                return;
            }

            // Ask for the first parameteres
            m_prefixSetParamsIndex = 0;
            ProcessPrefixChangeSetParam();
        }

        private void ProcessPrefixChangeSetParam()
        {
            string meaningStr = "";
            string valueStr = "";
            int minLen = 0, maxLen = 0;
            
            // The current parameter character is handed to the helper, which fills the prompt,
            // default value and length bounds through the ref arguments. A false result means user
            // input is needed.
            bool prefix_ok = m_exodusPrefixChange.GetParamOfSelectedSet(
                m_prefixSetParams[m_prefixSetParamsIndex],
                ref meaningStr, ref valueStr, ref minLen, ref maxLen);

            if (false == prefix_ok)
            {
                // Control returns to the UI until ProcessUserEnteredParameterValue is called.
                m_userInput(minLen, maxLen, meaningStr, valueStr); // Wait for input from user
                return;
            }

           ProcessNextParameter();
        }

        private void ProcessNextParameter()
        {
            // For a parameter string "AB", the index goes 0 to 1 and prompts for B, then reaches
            // 2, which equals Length, so the set is finalized.
            m_prefixSetParamsIndex++;
            if (m_prefixSetParamsIndex < m_prefixSetParams.Length)
            {
                ProcessPrefixChangeSetParam();
                return;
            }

            // The helper writes the finished change set into the transfer setup's dictionary.
            m_exodusPrefixChange.GetPrefixChangeInfo(Context.TransferSetup.SelectedPrefixChange);
            Fire(PrefixSelected);
        }

        public void ProcessUserEnteredParameterValue(string userEnteredValue, bool cancelbuttonPressed)
        {
            if (cancelbuttonPressed)
            {
                // Backup to the previous step
                m_prefixSetParamsIndex--;
                // Cancelling on the first parameter drops the index to -1. With several sets the
                // list is shown again; with only one there is no list, so the previous state is
                // entered.
                if (m_prefixSetParamsIndex < 0)
                {
                    // Beginning of the prefix set => return to the last state
                    if (m_sectionNameList.Count > 1)
                        m_showListEvent(m_sectionNameList) ;
                    else
                        GoToPreviousState();
                }
                else
                    ProcessPrefixChangeSetParam();

                return;
            }

            // The value is stored under the current parameter character before advancing.
            m_exodusPrefixChange.SetParamOfSelectedSet(m_prefixSetParams[m_prefixSetParamsIndex], userEnteredValue);

            ProcessNextParameter();
        }

        #region Private data members ///////////////////////////////////////////////

        // Menu activation. Parameters: Name list
        public event Action<List<string>> m_showListEvent;

        // User input request. Parameters: Minimum length (zero - not limited), Maximum length, Prompt, Default value
        public event Action<int, int, string, string> m_userInput;
        
        private bool m_enablePrefixChange;
        private ExodusPrefixChange m_exodusPrefixChange;
        /// <summary>
        /// Change-set names; list positions are the indices passed to the helper.
        /// </summary>
        private List<string> m_sectionNameList;
        /// <summary>
        /// One character per parameter of the selected set; null or empty means the set needs no
        /// input.
        /// </summary>
        private string m_prefixSetParams;
        /// <summary>
        /// Position in m_prefixSetParams; it drops to -1 when the first parameter is cancelled.
        /// </summary>
        private int m_prefixSetParamsIndex;
        #endregion
    }
}
