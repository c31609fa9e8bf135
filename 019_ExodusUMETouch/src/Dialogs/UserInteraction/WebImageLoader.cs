/*
 * Downloads an image from a web address asynchronously and hands the decoded bitmap to a caller's
 * callback. LoadImage starts the request and packs the address, request and callback into a
 * RequestAttributes object passed as async state. LoadImageAsyncCallback unpacks it when the
 * response arrives. Failures at either stage are only logged, so the callback runs only on
 * success.
 */
using System.Drawing;
using System.IO;
using System.Net;
using log4net;

namespace Exodus.UMETouch.Dialogs.UserInteraction
{
    public class WebImageLoader : IImageLoader
    {
        private readonly ILog _log = LogManager.GetLogger("CheckBoxDialogButtonsBoardConverter");

        public void LoadImage(string url, System.Action<Image> onImageLoaded)
        {
            try
            {
                var webRequest = WebRequest.Create(url);
                var requestAttributes = new RequestAttributes(url, webRequest, onImageLoaded);
                // This returns before the download finishes. The callback later runs on a
                // thread-pool thread, not the caller's thread.
                var response = webRequest.BeginGetResponse(LoadImageAsyncCallback, requestAttributes);
            }
            catch (System.Exception exp)
            {
                _log.Error(string.Format("Diagnostics: WebImageLoader.OnImageLoaded: Image '{0}' loading error:\r\n{1}", url, exp));
            }
        }

        private void LoadImageAsyncCallback(System.IAsyncResult ar)
        {
            var requestAttributes = (RequestAttributes) ar.AsyncState;

            try
            {
                using (var response = requestAttributes.WebRequest.EndGetResponse(ar))
                {
                    using (var imageStream = response.GetResponseStream())
                    {
                        // A null response stream means no callback, the same as a failure.
                        if (imageStream != null)
                        {
                            using (var sourceImage = new Bitmap(imageStream))
                            {
                                requestAttributes.OnImageLoaded(new Bitmap(sourceImage));
                            }
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                _log.Error(string.Format("Diagnostics: WebImageLoader.LoadImageAsyncCallback: Image '{0}' loading error:\r\n{1}", requestAttributes.Url, exp));
            }
        }

        #region Nested classes

        /// <summary>
        /// Carries everything the completion callback needs through IAsyncResult.AsyncState.
        /// </summary>
        private class RequestAttributes
        {
            public readonly string Url;
            public readonly WebRequest WebRequest;
            public readonly System.Action<Image> OnImageLoaded;

            public RequestAttributes(string url, WebRequest webRequest, System.Action<Image> onImageLoaded)
            {
                Url = url;
                WebRequest = webRequest;
                OnImageLoaded = onImageLoaded;
            }
        }

        #endregion
    }
}
