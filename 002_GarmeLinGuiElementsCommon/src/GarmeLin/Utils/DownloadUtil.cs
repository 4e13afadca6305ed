using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace GarmeLin.Utils
{
    public static class DownloadUtil
    {
        public enum DownloadMethod
        {
            /// <summary>
            /// An HTTP GET request.
            /// </summary>
            DEFAULT
        }

        /// <summary>
        /// Downloads the resource at the URL, sending the credentials, cookies, referer and extra
        /// headers that are given and going through the proxy when one is given. An error status
        /// reaches the caller as a WebException.
        /// </summary>
        public static async Task<byte[]> DownloadDataAsync(DownloadMethod method, string url, ICredentials credentials = null,
            IWebProxy proxy = null, CookieContainer cookies = null, string referer = null, NameValueCollection extraHeaders = null)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Credentials = credentials;
            if (proxy != null)
                request.Proxy = proxy;
            request.CookieContainer = cookies;
            request.Referer = referer;
            if (extraHeaders != null)
                request.Headers.Add(extraHeaders);

            using (WebResponse response = await request.GetResponseAsync())
            using (Stream stream = response.GetResponseStream())
            using (var data = new MemoryStream())
            {
                await stream.CopyToAsync(data);
                return data.ToArray();
            }
        }
    }
}
