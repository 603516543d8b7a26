/*
 * Serves a test HTTP endpoint on a free loopback port that answers with the status and body the
 * test last set, or asks for Basic credentials. The constructor starts a background thread that
 * loops on the listener and reads the public fields again for each request, so a test may change
 * them between runs. Dispose closes the listener, which makes the blocked GetContext throw and
 * ends that loop.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace BSM.Tests
{
    /// <summary>
    /// A local HTTP listener on 127.0.0.1 that answers every request with the status and body
    /// set on it, or 401 with a Basic challenge while a user name is set and not sent.
    /// </summary>
    sealed class FeedServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public readonly string Url;
        public volatile int StatusCode = 200;
        public volatile string Body = "";
        public string UserName;
        public string Password;
        private int requests;

        /// <summary>
        /// How many requests have been answered so far.
        /// </summary>
        public int Requests
        {
            get { return requests; }
        }

        public FeedServer()
        {
            // Binding to port 0 lets the system pick a free port, which is released here and then
            // reused for the HttpListener prefix.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/rssAll";
            // The prefix covers the host root, so the /rssAll path in Url, and any other path,
            // reaches Serve.
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Thread thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    // This runs before the credential check, so a request turned away with 401 is
                    // counted too.
                    Interlocked.Increment(ref requests);
                    string expected = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(UserName + ":" + Password));
                    // While UserName is null the check is skipped and every request is served, and
                    // the string built above plays no part.
                    if (UserName != null && context.Request.Headers["Authorization"] != expected)
                    {
                        context.Response.StatusCode = 401;
                        context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"feed\"");
                        context.Response.Close();
                        continue;
                    }
                    byte[] body = Encoding.UTF8.GetBytes(Body);
                    context.Response.StatusCode = StatusCode;
                    context.Response.ContentType = "application/atom+xml";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
                // The listener was closed.
            }
        }

        /// <summary>
        /// An Atom feed with one entry per (title, minutes ago) pair.
        /// </summary>
        public static string Atom(params object[] entries)
        {
            StringBuilder feed = new StringBuilder("<feed xmlns=\"http://www.w3.org/2005/Atom\"><title>All</title><id>urn:feed</id><updated>2026-01-01T00:00:00Z</updated>");
            for (int i = 0; i < entries.Length; i += 2)
            {
                // Every second argument must be a boxed int of minutes, or the cast throws. For
                // example, Atom("a", 10, "b", 5) gives ids urn:0 and urn:2, published ten and five
                // minutes before now in UTC, and the entries stay in argument order rather than
                // date order.
                string published = DateTime.UtcNow.AddMinutes(-(int)entries[i + 1]).ToString("yyyy-MM-ddTHH:mm:ssZ");
                feed.AppendFormat("<entry><title>{0}</title><id>urn:{1}</id><published>{2}</published><updated>{2}</updated></entry>", entries[i], i, published);
            }
            return feed.Append("</feed>").ToString();
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
