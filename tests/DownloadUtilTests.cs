/*
 * Runs DownloadUtil.DownloadDataAsync against a one-shot HttpListener on the loopback address and
 * checks both what the caller got and what the server received. ServeOnce starts listening before
 * it returns, so the download can begin at once. Each test awaits the server task after the
 * download, which makes sure the listener has closed and gives the captured request headers.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using GarmeLin.Utils;
using Xunit;

namespace Tests
{
    public class DownloadUtilTests
    {
        /// <summary>
        /// Answers one request on 127.0.0.1 with the status and body, and gives the request's
        /// headers.
        /// </summary>
        private static Task<NameValueCollection> ServeOnce(HttpStatusCode status, byte[] body, out string url)
        {
            // Port 0 makes the OS pick a free port, and the probe is stopped at once so
            // HttpListener can bind it; another process could take the port in between.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            url = $"http://127.0.0.1:{port}/";
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            return Task.Run(async () =>
            {
                try
                {
                    HttpListenerContext context = await listener.GetContextAsync();
                    // The headers are copied here so the returned collection stays readable after
                    // the response and the listener are closed.
                    var headers = new NameValueCollection(context.Request.Headers);
                    context.Response.StatusCode = (int)status;
                    context.Response.ContentLength64 = body.Length;
                    context.Response.KeepAlive = false;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                    return headers;
                }
                finally
                {
                    // Closing in finally frees the port even when writing the response throws.
                    listener.Close();
                }
            });
        }

        [Fact]
        public async Task DownloadSendsCookiesRefererAndHeadersAndGivesTheBody()
        {
            Task<NameValueCollection> received = ServeOnce(HttpStatusCode.OK, new byte[] { 1, 2, 3 }, out string url);
            var cookies = new CookieContainer();
            cookies.Add(new Uri(url), new Cookie("session", "abc"));

            byte[] data = await DownloadUtil.DownloadDataAsync(DownloadUtil.DownloadMethod.DEFAULT, url + "notes.md",
                cookies: cookies, referer: url + "index.html", extraHeaders: new NameValueCollection { { "X-Token", "42" } });
            NameValueCollection headers = await received;

            Assert.Equal(new byte[] { 1, 2, 3 }, data);
            Assert.Equal("session=abc", headers["Cookie"]);
            Assert.Equal(url + "index.html", headers["Referer"]);
            Assert.Equal("42", headers["X-Token"]);
        }

        [Fact]
        public async Task ErrorStatusReachesTheCaller()
        {
            Task<NameValueCollection> received = ServeOnce(HttpStatusCode.NotFound, new byte[0], out string url);

            // A 404 is expected to surface as a WebException that still carries the
            // HttpWebResponse, not as an empty result.
            var exception = await Assert.ThrowsAsync<WebException>(() => DownloadUtil.DownloadDataAsync(DownloadUtil.DownloadMethod.DEFAULT, url));
            // Awaiting the server task brings up any exception it threw.
            await received;

            Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)exception.Response).StatusCode);
        }
    }
}
