/*
 * Once the window has loaded, a BackgroundWorker reloads the licence and builds the caches. Each
 * partial result from the builder goes through ReportProgress, so the progress bar is updated on
 * the UI thread. The window refuses to close until the worker finishes. Completion then unlocks
 * closing and sets DialogResult to the success flag, which closes a window opened with ShowDialog.
 * The worker thread writes _cachingSucceeded, and the completion handler reads it afterwards on
 * the UI thread.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Exodus.Core;
using Exodus.Core.CacheBuilder;
using Exodus.UMETouch.Properties;
using log4net;

namespace Exodus.UMETouch.Dialogs
{
    /// <summary>
    /// Interaction logic for CachingWindow.xaml
    /// </summary>
    public partial class CachingWindow : Window
    {
        private readonly ILog Log = LogManager.GetLogger(typeof (CachingWindow));
        private bool _cachingSucceeded;
        private bool _canClose;
        private BackgroundWorker _worker;

        public CachingWindow()
        {
            Loaded += CahingWindow_Loaded;
            Closing += CachingWindow_Closing;
            InitializeComponent();
        }

        private void CachingWindow_Closing(object sender, CancelEventArgs e)
        {
            if (!_canClose)
            {
                e.Cancel = true;
            }
        }

        private void CahingWindow_Loaded(object sender, RoutedEventArgs e)
        {
            _cachingSucceeded = false;
            _canClose = false;
            _worker = new BackgroundWorker();
            _worker.DoWork += worker_DoWork;
            _worker.ProgressChanged += worker_ProgressChanged;
            _worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            // Without this flag, ReportProgress throws InvalidOperationException.
            _worker.WorkerReportsProgress = true;
            _worker.RunWorkerAsync();
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This must come before DialogResult, because that assignment raises Closing, which
            // would be cancelled while _canClose is false.
            _canClose = true;
            DialogResult = _cachingSucceeded;
        }

        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            Log.Debug("CachingWindow background worker started");
            try
            {
                LicenseHandler.ReloadLicense(false);

                Log.DebugFormat("Create CacheBuilder({0})", Properties.Settings.Default.ApplicationType);
                ICacheBuilder cacheBuilder = CacheBuilder.Create(Properties.Settings.Default.ApplicationType);

                foreach (var partialResult in cacheBuilder.Build())
                {
                    _worker.ReportProgress(partialResult);
                }
                Log.DebugFormat("CacheBuilder({0}) Success", Properties.Settings.Default.ApplicationType);
                _cachingSucceeded = true;
            }
            catch (Exception ex)
            {
                Log.Error("CachingWindow error on building caches: ", ex);
                // Catching here means RunWorkerCompleted sees no error, and only the dialog result
                // reports the failure.
                _cachingSucceeded = false;
            }
        }
    }
}
