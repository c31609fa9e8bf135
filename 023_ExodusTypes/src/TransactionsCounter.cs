using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using log4net;

namespace Exodus.Types
{
    /// <summary>
    /// static class that helps us hold a success\failure counter for each transaction type
    /// </summary>
    public static class TransactionsCounter
    {
        private class TransactionCounterInfo : ITransactionCounterInfo
        {
            #region ITransactionCounterInfo interface
            public string Title { get; set; }

            public int Counter { get; set; }
            #endregion
            public bool m_enabled;

            public TransactionCounterInfo(string transactionTitle, bool enabled, int transactionCounter = 0)
            {
                this.Title = transactionTitle;
                this.Counter = transactionCounter;
                this.m_enabled = enabled;
            }

            public TransactionCounterInfo(TransactionCounterInfo other)
            {
                this.Title = other.Title;
                this.Counter = other.Counter;
                this.m_enabled = other.m_enabled;
            }
        }

        private const int m_versionNumber = 1;
        private static Dictionary<TransferType,TransactionCounterInfo> m_counters;
        private static string m_fileName;
        private static ILog mLog = LogManager.GetLogger(typeof(TransactionsCounter));
        
        static TransactionsCounter()
        {
            m_counters = new Dictionary<TransferType, TransactionCounterInfo>();
            m_fileName = null;
        }

        /// <summary>
        /// create and initialize, or set fields, to specified transactionType
        /// </summary>
        /// <param name="transferType">the transaction type</param>
        /// <param name="title">a title for display \ extraction results purposes (IITransactionCounterDataProvider)</param>
        /// <param name="enabled">should the counter be enabled</param>
        public static void SetupTransactionCounter(TransferType transferType, string title, bool enabled)
        {
            if (!m_counters.ContainsKey(transferType))
            {
                TransactionCounterInfo transCnt = new TransactionCounterInfo(title,enabled);
                m_counters.Add(transferType, transCnt);
            }
            else
            {
                m_counters[transferType].Title = title;
                m_counters[transferType].m_enabled = enabled;
            }
        }

        /// <summary>
        /// increase failure counter by one
        /// </summary>
        /// <param name="transferType">the transaction type</param>
        public static void IncreaseCounter(TransferType transferType)
        {
            if (!m_counters.ContainsKey(transferType))
                return;

            if (m_counters[transferType].m_enabled)
            {
                m_counters[transferType].Counter += 1;
                Save();
            }
        }

        /// <summary>
        /// retreive counter properties
        /// returns a bool indicating if the counter exists, and \ or is being tracked
        /// to eliminate isEnabled method (provide an iface that doesnt allow any manipulation to the counter object)
        /// </summary>
        /// <param name="transferType">the transaction type</param>
        /// <param name="iInfo">IITransactionCounterDataProvider with read only data of the requested counter</param>
        /// <returns>true if the counter exists and is enabled, false otherwise.</returns>
        public static bool GetTransactionCounter(TransferType transferType,out ITransactionCounterInfo iInfo)
        {
            iInfo = null;
            if (!m_counters.ContainsKey(transferType))
                return false;

            if (!m_counters[transferType].m_enabled)
                return false;

            iInfo = new TransactionCounterInfo(m_counters[transferType]);
            return true;
        }

        /// <summary>
        /// adds all the tracked counters into one value
        /// </summary>
        /// <returns></returns>
        public static int GetCauntersTotal()
        {
            int total = 0;
            foreach (KeyValuePair<TransferType, TransactionCounterInfo> counter in m_counters)
            {
                if (counter.Value.m_enabled)
                    total += counter.Value.Counter;
            }

            return total;
        }

        /// <summary>
        /// reset(zeroize) all the counters
        /// </summary>
        public static void ResetAllCounters()
        {
            foreach (KeyValuePair<TransferType, TransactionCounterInfo> counter in m_counters)
            {
                counter.Value.Counter = 0;
            }

            Save();
        }

        /// <summary>
        /// save the counters into a file
        /// </summary>
        private static void Save()
        {
            if (string.IsNullOrEmpty(m_fileName))
                return;

            FileStream fs = null;
            
            BinaryWriter bw = null;

            try { fs = File.Open(m_fileName, FileMode.Create); }
            catch (Exception e)
            {
                mLog.Error("Save: error open file " + m_fileName + e.ToString());
                TryDelete(m_fileName);
                return;
            }

            try { bw = new BinaryWriter(fs, Encoding.Unicode); }
            catch (Exception e)
            {
                mLog.Error("Save: error create binary writer " + e.ToString());
                fs.Close();
                TryDelete(m_fileName);
                return;
            }

            try
            {
                //write the version number of the file
                //used if in the future we wish to modify it and maintain backwards compatibility.
                bw.Write(m_versionNumber);
                bw.Write(m_counters.Count);

                foreach (KeyValuePair<TransferType, TransactionCounterInfo> counter in m_counters)
                {
                    StringBuilder sb = new StringBuilder(counter.Key.ToString());
                    //hide the transfer title
                    for (int i = 0; i < sb.Length; i++)
                    {
                        sb[i] += (char)700;
                    }

                    bw.Write(sb.ToString());
                    bw.Write(counter.Value.Counter);
                }

                bw.Flush();
                bw.Close();
                fs.Close();
            }
            catch (Exception e)
            {
                mLog.Error("Save: error write counters info " + e.ToString());
                bw.Close();
                fs.Close();
                TryDelete(m_fileName);
            }
        }

        /// <summary>
        /// read the counters from the file
        /// </summary>
        /// <param name="fileName">the file name</param>
        public static void Read(string fileName)
        {
            if (!string.IsNullOrEmpty(m_fileName))
                return;
            
            m_fileName = fileName;
            FileStream fs = null;

            BinaryReader br = null;

            try { fs = File.Open(m_fileName, FileMode.Open); }
            catch (Exception e)
            {
                mLog.Error("Read: error open file " + m_fileName + e.ToString());
                TryDelete(m_fileName);
                return;
            }

            try { br = new BinaryReader(fs, Encoding.Unicode); }
            catch (Exception e)
            {
                mLog.Error("Read: error create binary writer " + e.ToString());
                fs.Close();
                return;
            }

            try
            {
                int ver = br.ReadInt32();

                int count = br.ReadInt32();
                for (int i = 0; i < count; ++i)
                {
                    StringBuilder sb = new StringBuilder(br.ReadString());
                    //unhide
                    for (int j = 0; j < sb.Length; j++)
                    {
                        sb[j] -= (char)700;
                    }

                    TransferType transferType = (TransferType)Enum.Parse(typeof(TransferType),sb.ToString());
                    int read = br.ReadInt32();
                    if (m_counters.ContainsKey(transferType))
                    {
                        m_counters[transferType].Counter = read;
                    }
                    else
                    { 
                        TransactionCounterInfo transCnt = new TransactionCounterInfo("", false,read);
                        m_counters.Add(transferType, transCnt);
                    }
                }

                br.Close();
                fs.Close();

            }
            catch (Exception e)
            {
                mLog.Error("Read: error read counters " + e.ToString());
                m_counters.Clear();
                br.Close();
                fs.Close();
            }
        }

        public static void ExtractTo(string targetDirPath)
        {
            //check for non existance dir in the case the user tried to extract without any data to extract
            // to the path he supplied
            if (!Directory.Exists(targetDirPath))
            {
                Directory.CreateDirectory(targetDirPath);
            }

            StringBuilder sb = new StringBuilder(@"ExtractionCounter.txt");
            string[] fileEntries = Directory.GetFiles(targetDirPath);

            int i;
            //find out if there are other ExtractionCounter files in this folder, extract the result to a
            // file name with a number at the end
            if (fileEntries != null && fileEntries.Length > 0)
            {
                bool fileExist = false;
                for (i = 1; i < 50000; i++) // add a number up to 50,000 at the end of the file name
                {
                    fileExist = false;
                    foreach (string fileName in fileEntries)
                    {
                        if (fileName.Contains(sb.ToString()))
                        {
                            fileExist = true;
                            break;
                        }
                    }

                    if (!fileExist)
                        break;

                    //prep everything for a new iteration
                    sb.Clear();
                    sb.AppendFormat("ExtractionCounter{0}.txt", i);
                }

                //in the unlikely event that all 50,000 file names are taken, nothing is extracted
                if (fileExist)
                    return;
            }

            //anyway, the complete path + counter's file name
            string targetFilePath = Path.Combine(targetDirPath, sb.ToString());
            using (StreamWriter outfile = new StreamWriter(targetFilePath, false, Encoding.Unicode))
            {
                var values = Enum.GetValues(typeof(TransferType)).OfType<TransferType>().Distinct();
                ITransactionCounterInfo counterInfo;
                foreach (TransferType transferType in values)
                {
                    if (GetTransactionCounter(transferType, out counterInfo))
                        outfile.WriteLine("{0}: {1}", counterInfo.Title, counterInfo.Counter);
                }

                outfile.WriteLine("Total: {0}", TransactionsCounter.GetCauntersTotal().ToString());
                outfile.Close();
            }
        }

        private static void TryDelete(string path)
        {
            try
            {
                if (File.Exists(path))
                    File.Delete(path);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// iface to drill down into the counter's object...,
        /// cant touch this
        /// </summary>
        public interface ITransactionCounterInfo
        {
            string Title { get; }
            int Counter { get; }
        }
    }

    
}
