/*
 * Tests WesClient against two servers: WesServerProcess, which logs each call and can post events,
 * and FakeServer, an in-process HttpListener that answers each SOAP operation from a function.
 * Received subscribes to WebEvent and ListenerTimingOut and lets a test wait for an event or a
 * timeout, using a lock with Monitor. The tests cover saving the client id, argument checks,
 * delivery by listen and by fetch, adding and dropping interests, Invoke with its single retry,
 * and loss of the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using ObviRex.MobileBridge.DotNet20;
using Xunit;

namespace Cupcake.Tests
{
    public class WesClientTests
    {
        private const string Identity = "MBtest-machine";
        /// <summary>
        /// Both values are in milliseconds. Timeout is passed to the client and also bounds waits
        /// for server output, and DeliveryWait bounds the waits in Received.
        /// </summary>
        private const int Timeout = 5000;
        private const int DeliveryWait = 15000;

        [Fact]
        public void ConnectSavesClientIdAndOffersItOnTheNextConnect()
        {
            using (WesServerProcess server = new WesServerProcess())
            {
                // The first connect stores the id the server assigned in a file under HOME, and
                // the server logs that id on its "-> client" line.
                new WesClient(server.Url, Identity, null, Timeout).Dispose();
                string saved = File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "ObviRex.MobileBridge.DotNet20.bin"));
                Assert.True(server.WaitForOutput("-> client " + saved + " ", Timeout), server.Output);

                // The second connect offers the saved id back as "previous".
                new WesClient(server.Url, Identity, null, Timeout).Dispose();
                Assert.True(server.WaitForOutput("identity " + Identity + " previous " + saved + " ->", Timeout), server.Output);
            }
        }

        [Fact]
        public void EmptyClientIdIsRefused()
        {
            // A GetClientId reply with an empty result makes the constructor throw
            // SecurityException.
            using (FakeServer server = new FakeServer(operation => "<GetClientIdResult /><initialRevision>0</initialRevision>"))
            {
                Assert.Throws<SecurityException>(() => new WesClient(server.Url, Identity, null, Timeout));
            }
        }

        [Fact]
        public void MissingUrlOrIdentityIsRejected()
        {
            // A null url or identity is rejected before any connection, with the parameter's name.
            Assert.Equal("url", Assert.Throws<ArgumentNullException>(() => new WesClient(null, Identity, null, Timeout)).ParamName);
            Assert.Equal("identity", Assert.Throws<ArgumentNullException>(() => new WesClient("http://localhost:1/", null, null, Timeout)).ParamName);
        }

        [Fact]
        public void PostedEventArrivesUntilDisposed()
        {
            using (WesServerProcess server = new WesServerProcess())
            using (WesClient client = new WesClient(server.Url, Identity, null, Timeout))
            {
                Received received = new Received(client);
                client.AddEventInterest("table7");
                // Data containing markup and an entity must arrive exactly as posted, neither
                // decoded nor encoded.
                server.Post("table7", "200,S_A H_K D_7,3 <b>&amp;</b>");
                Assert.True(received.WaitFor("table7=200,S_A H_K D_7,3 <b>&amp;</b>"), server.Output);

                // After Dispose a further post is not delivered, and after a one-second wait
                // ListenerTimingOut must still not have been raised.
                client.Dispose();
                server.Post("table7", "200,C_2,4");
                Thread.Sleep(1000);
                Assert.Single(received.Events);
                Assert.False(received.TimingOut, server.Output);
            }
        }

        [Fact]
        public void FetchDeliversPostedEvent()
        {
            using (WesServerProcess server = new WesServerProcess())
            using (WesClient client = new WesClient(server.Url, Identity, null, Timeout, true))
            {
                Received received = new Received(client);
                client.AddEventInterest("table8");
                server.Post("table8", "200,S_A,1");
                Assert.True(received.WaitFor("table8=200,S_A,1"), server.Output);
                Assert.True(server.WaitForOutput("Fetch client ", Timeout), server.Output);
            }
        }

        [Fact]
        public void EachPostArrivesOnceWhenInterestIsAddedTwice()
        {
            using (WesServerProcess server = new WesServerProcess())
            using (WesClient client = new WesClient(server.Url, Identity, null, Timeout))
            {
                Received received = new Received(client);
                client.AddEventInterest("t");
                // Adding the same interest twice still delivers each post exactly once, in order.
                client.AddEventInterest("t");
                server.Post("t", "one");
                Assert.True(received.WaitFor("t=one"), server.Output);
                server.Post("t", "two");
                Assert.True(received.WaitFor("t=two"), server.Output);
                Assert.Equal(new string[] { "t=one", "t=two" }, received.Events);
            }
        }

        [Fact]
        public void InterestAddedDuringListenIsDeliveredWithoutTimingOut()
        {
            using (WesServerProcess server = new WesServerProcess())
            using (WesClient client = new WesClient(server.Url, Identity, null, Timeout))
            {
                Received received = new Received(client);
                client.AddEventInterest("a");
                // The "Listen client " line shows that a listen is pending before "b" is added;
                // "b" must still be delivered without a timeout.
                Assert.True(server.WaitForOutput("Listen client ", Timeout), server.Output);
                client.AddEventInterest("b");
                server.Post("b", "1");
                Assert.True(received.WaitFor("b=1"), server.Output);
                Assert.False(received.TimingOut, server.Output);
            }
        }

        [Fact]
        public void RemovedInterestIsNotDelivered()
        {
            AssertDroppedInterestIsNotDelivered(client => client.RemoveEventInterest("a"));
        }

        [Fact]
        public void ClearedInterestsAreNotDelivered()
        {
            AssertDroppedInterestIsNotDelivered(client => client.ClearAllEventInterests());
        }

        [Fact]
        public void InvokeReturnsTheServerReply()
        {
            using (WesServerProcess server = new WesServerProcess("ann@example.com:secret:Ann"))
            using (WesClient client = new WesClient(server.Url, Identity, null, Timeout))
            {
                // The session id returned here is the first tab-separated field of Login's
                // arguments. A right password yields a reply ending in a tab and the nickname, and
                // a wrong one yields a reply starting with "Err".
                string session = client.Invoke("startlightweightsession", null, Timeout, null);
                string reply = client.Invoke("Login", session + "\tann@example.com\tsecret\t" + Identity + "\t127.0.0.1", Timeout, null);
                Assert.EndsWith("\tAnn", reply);
                Assert.StartsWith("Err", client.Invoke("Login", session + "\tann@example.com\twrong\t" + Identity + "\t127.0.0.1", Timeout, null));
            }
        }

        [Fact]
        public void InvokeRetriesOnce()
        {
            // failures counts how many of the next calls are answered with HTTP 500, and calls
            // counts every request except GetClientId.
            int failures = 1;
            int calls = 0;
            Func<string, string> answer = operation =>
            {
                if (operation == "GetClientId")
                {
                    return "<GetClientIdResult>1</GetClientIdResult><initialRevision>0</initialRevision>";
                }
                calls++;
                // The post-decrement means that with failures at 1 the first call fails and the
                // second returns pong.
                return failures-- > 0 ? null : "<InvokeFunctionResult>pong</InvokeFunctionResult>";
            };
            using (FakeServer server = new FakeServer(answer))
            using (WesClient client = new WesClient(server.Url, Identity, null, Timeout))
            {
                Assert.Equal("pong", client.Invoke("ping", null, Timeout, null));
                // Two calls were made: the failed call and one retry.
                Assert.Equal(2, calls);

                failures = 2;
                // With two failures the retry fails as well and Invoke throws. calls rises from 2
                // to 4, so there is no third attempt.
                Assert.ThrowsAny<Exception>(() => client.Invoke("ping", null, Timeout, null));
                Assert.Equal(4, calls);
            }
        }

        [Fact]
        public void LostServerRaisesListenerTimingOut()
        {
            using (WesServerProcess server = new WesServerProcess())
            using (WesClient client = new WesClient(server.Url, Identity, null, Timeout))
            {
                Received received = new Received(client);
                client.AddEventInterest("table9");
                Assert.True(server.WaitForOutput("Listen client ", Timeout), server.Output);
                // Disposing the server while a listen is pending must raise ListenerTimingOut
                // within DeliveryWait.
                server.Dispose();
                Assert.True(received.WaitForTimingOut());
            }
        }

        [Fact]
        public void FailedReplyToListenRaisesListenerTimingOut()
        {
            // Only GetClientId is answered, and every other operation gets an HTTP 500, so the
            // client connects but its first listen fails.
            Func<string, string> answer = operation => operation == "GetClientId" ? "<GetClientIdResult>1</GetClientIdResult><initialRevision>0</initialRevision>" : null;
            using (FakeServer server = new FakeServer(answer))
            using (WesClient client = new WesClient(server.Url, Identity, null, Timeout))
            {
                Received received = new Received(client);
                client.AddEventInterest("table9");
                Assert.True(received.WaitForTimingOut());
            }
        }

        private static void AssertDroppedInterestIsNotDelivered(Action<WesClient> drop)
        {
            using (WesServerProcess server = new WesServerProcess())
            using (WesClient client = new WesClient(server.Url, Identity, null, Timeout))
            {
                Received received = new Received(client);
                client.AddEventInterest("a");
                Assert.True(server.WaitForOutput("Listen client ", Timeout), server.Output);
                // The interest in "a" is dropped while a listen is pending and "b" is added after
                // it. Events must then hold b=2 alone.
                drop(client);
                client.AddEventInterest("b");
                server.Post("a", "1");
                server.Post("b", "2");
                Assert.True(received.WaitFor("b=2"), server.Output);
                Assert.Equal(new string[] { "b=2" }, received.Events);
                Assert.False(received.TimingOut, server.Output);
            }
        }

        private sealed class Received
        {
            private readonly List<string> m_Events = new List<string>();
            /// <summary>
            /// A manual-reset event stays set once raised, so TimingOut and WaitForTimingOut both
            /// see a raise that happened earlier.
            /// </summary>
            private readonly ManualResetEvent m_TimingOut = new ManualResetEvent(false);

            public Received(WesClient client)
            {
                client.WebEvent += OnWebEvent;
                // The handlers are attached before the test adds any interest, so no event is
                // missed.
                client.ListenerTimingOut += delegate { m_TimingOut.Set(); };
            }

            /// <summary>Whether ListenerTimingOut was raised.</summary>
            public bool TimingOut
            {
                // WaitOne(0) checks the state without blocking.
                get { return m_TimingOut.WaitOne(0); }
            }

            public bool WaitForTimingOut()
            {
                return m_TimingOut.WaitOne(DeliveryWait);
            }

            public string[] Events
            {
                get
                {
                    lock (m_Events)
                    {
                        // The copy is taken under the lock, so callers can enumerate it while
                        // events keep arriving.
                        return m_Events.ToArray();
                    }
                }
            }

            public bool WaitFor(string entry)
            {
                // The deadline is fixed once, so repeated wake-ups do not lengthen the total wait
                // beyond DeliveryWait.
                DateTime deadline = DateTime.UtcNow.AddMilliseconds(DeliveryWait);
                lock (m_Events)
                {
                    while (!m_Events.Contains(entry))
                    {
                        TimeSpan left = deadline - DateTime.UtcNow;
                        if (left <= TimeSpan.Zero)
                        {
                            return false;
                        }
                        // Monitor.Wait releases the lock so OnWebEvent can add and pulse. After
                        // each wake-up the loop checks for the entry again.
                        Monitor.Wait(m_Events, left);
                    }
                    return true;
                }
            }

            private void OnWebEvent(object sender, WebEventArgs e)
            {
                lock (m_Events)
                {
                    // Stored as "id=data", for example "t=one", which is the form WaitFor and the
                    // tests compare against.
                    m_Events.Add(e.EventId + "=" + e.EventData);
                    // PulseAll wakes every waiting WaitFor so each checks for its own entry.
                    Monitor.PulseAll(m_Events);
                }
            }
        }

        /// <summary>
        /// Answers each SOAP call with the response element's content given for its operation,
        /// or with an empty HTTP 500 for null.
        /// </summary>
        private sealed class FakeServer : IDisposable
        {
            private readonly HttpListener m_Listener = new HttpListener();
            private readonly Func<string, string> m_Answer;

            public FakeServer(Func<string, string> answer)
            {
                m_Answer = answer;
                // The Url ends in "/", as HttpListener prefixes require.
                Url = "http://localhost:" + WesServerProcess.FreePort() + "/";
                m_Listener.Prefixes.Add(Url);
                m_Listener.Start();
                Thread thread = new Thread(Run);
                // A background thread does not keep the test process alive.
                thread.IsBackground = true;
                thread.Start();
            }

            public string Url { get; private set; }

            public void Dispose()
            {
                // Closing the listener makes the pending GetContext throw, which ends Run.
                m_Listener.Close();
            }

            private void Run()
            {
                while (true)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = m_Listener.GetContext();
                    }
                    catch (Exception)
                    {
                        // Any failure to get a request, including the one caused by Dispose, ends
                        // the loop.
                        return;
                    }
                    // The SOAPAction header is trimmed of quotes, and its text after the last '/'
                    // is the operation name handed to m_Answer.
                    string action = context.Request.Headers["SOAPAction"].Trim('"');
                    string operation = action.Substring(action.LastIndexOf('/') + 1);
                    string content = m_Answer(operation);
                    // Non-null content is wrapped in an "operation"Response element inside a SOAP
                    // envelope; null yields an empty body.
                    byte[] body = Encoding.UTF8.GetBytes(content == null ? string.Empty :
                        "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><" + operation +
                        "Response xmlns=\"urn://obvirex.com/wes\">" + content + "</" + operation + "Response></soap:Body></soap:Envelope>");
                    context.Response.StatusCode = content == null ? 500 : 200;
                    context.Response.ContentType = "text/xml; charset=utf-8";
                    // The length is set before the body is written, and each response is closed
                    // before the next request is taken.
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }
        }
    }
}
