/*
 * Runs WesServer.exe from the test assembly's folder under Mono as a child process, with a free
 * loopback port and the accounts as command-line arguments. Stdout and stderr lines are appended
 * asynchronously to one shared buffer, which tests read through Output and poll with
 * WaitForOutput, while Post writes lines to the server's stdin. The constructor blocks until the
 * server prints its listening line, or kills it and throws. Dispose kills the process if it is
 * still running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Cupcake.Tests
{
    /// <summary>
    /// The Web Events Server stand-in (WesServer.exe beside the tests) run as a child process on a
    /// free loopback port; accounts are given as email:password:nickname.
    /// </summary>
    public sealed class WesServerProcess : IDisposable
    {
        private readonly Process m_Process = new Process();
        /// <summary>
        /// Shared by the reader callbacks and waiting threads, and also the monitor object for Wait
        /// and PulseAll, so every access goes through lock on it.
        /// </summary>
        private readonly StringBuilder m_Output = new StringBuilder();
        private bool m_Disposed;

        public WesServerProcess(params string[] accounts)
        {
            // The port is chosen before launch so that Url matches the server's startup line.
            Port = FreePort();
            string exe = Path.Combine(Path.GetDirectoryName(typeof(WesServerProcess).Assembly.Location), "WesServer.exe");
            // Mono is the program and the exe path is its first argument, e.g. "…/WesServer.exe"
            // 50123 "a@b:pw:nick".
            StringBuilder arguments = new StringBuilder("\"" + exe + "\" " + Port);
            foreach (string account in accounts)
            {
                arguments.Append(" \"").Append(account).Append('"');
            }
            m_Process.StartInfo = new ProcessStartInfo(MonoPath(), arguments.ToString());
            m_Process.StartInfo.UseShellExecute = false;
            m_Process.StartInfo.RedirectStandardInput = true;
            m_Process.StartInfo.RedirectStandardOutput = true;
            m_Process.StartInfo.RedirectStandardError = true;
            m_Process.StartInfo.StandardOutputEncoding = Encoding.UTF8;
            m_Process.OutputDataReceived += OnOutput;
            m_Process.ErrorDataReceived += OnOutput;
            m_Process.Start();
            // Async reading can only begin after Start, and must begin before waiting, or the
            // listening line is never captured.
            m_Process.BeginOutputReadLine();
            m_Process.BeginErrorReadLine();
            if (!WaitForOutput("listening on " + Url, 15000))
            {
                // Kills the child so it does not outlive the failed constructor; Output stays
                // readable because the buffer is separate from the process.
                Dispose();
                throw new InvalidOperationException("WesServer did not start: " + Output);
            }
        }

        public static WesServerProcess Start(params string[] accounts)
        {
            return new WesServerProcess(accounts);
        }

        public int Port { get; private set; }

        public string Url
        {
            get { return "http://localhost:" + Port + "/"; }
        }

        /// <summary>
        /// Everything the server printed so far, one call or post a line.
        /// </summary>
        public string Output
        {
            get
            {
                lock (m_Output)
                {
                    return m_Output.ToString();
                }
            }
        }

        /// <summary>
        /// Posts data as the newest revision of the event, as a line typed on the server's input.
        /// </summary>
        public void Post(string eventId, string data)
        {
            // The first space separates the id from the data, and each post must be one line; e.g.
            // Post("e1", "{x}") writes "e1 {x}".
            if (eventId.Length == 0 || eventId.IndexOf(' ') >= 0 || (eventId + data).IndexOfAny(new char[] { '\r', '\n' }) >= 0)
            {
                throw new ArgumentException("an event id without spaces and data on one line");
            }
            m_Process.StandardInput.WriteLine(eventId + " " + data);
            m_Process.StandardInput.Flush();
        }

        public bool WaitForOutput(string text, int timeoutMilliseconds)
        {
            DateTime deadline = DateTime.UtcNow.AddMilliseconds(timeoutMilliseconds);
            lock (m_Output)
            {
                // The whole buffer is rescanned after each wake-up, so text spanning several
                // '\n'-joined lines can also match.
                while (m_Output.ToString().IndexOf(text, StringComparison.Ordinal) < 0)
                {
                    TimeSpan left = deadline - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero)
                    {
                        return false;
                    }
                    // Wait releases the lock so OnOutput can append, and returns on PulseAll or
                    // when the remaining time runs out; the loop then recomputes what is left.
                    Monitor.Wait(m_Output, left);
                }
                return true;
            }
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Port 0 lets the OS choose a free port; the listener is stopped so the server can
            // bind it.
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            if (m_Disposed)
            {
                return;
            }
            // Set first, so a repeated call returns at once.
            m_Disposed = true;
            try
            {
                if (!m_Process.HasExited)
                {
                    m_Process.Kill();
                }
                m_Process.WaitForExit(5000);
            }
            catch (InvalidOperationException)
            {
            }
            m_Process.Dispose();
        }

        private void OnOutput(object sender, DataReceivedEventArgs e)
        {
            // A null Data marks the end of the stream, not an empty line.
            if (e.Data == null)
            {
                return;
            }
            lock (m_Output)
            {
                m_Output.Append(e.Data).Append('\n');
                Monitor.PulseAll(m_Output);
            }
        }

        private static string MonoPath()
        {
            string running = Process.GetCurrentProcess().MainModule.FileName;
            // Reuses the current executable when the tests themselves run under mono; otherwise it
            // uses the fixed path.
            return Path.GetFileName(running).StartsWith("mono", StringComparison.Ordinal) ? running : "/usr/bin/mono";
        }
    }
}
