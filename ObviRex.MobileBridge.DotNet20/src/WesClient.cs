namespace ObviRex.MobileBridge.DotNet20 {
	using System;
	using System.Collections;
	using System.Diagnostics;
	using System.Net;
	using System.Runtime.CompilerServices;
	using System.Security;
	using System.Threading;
	using System.Web.Services;
	using System.Web.Services.Protocols;
	using ObviRex.MobileBridge.DotNet20.WebEventsServer;

	/// <summary>
	/// C# implementation of the Web Events Server client protocol. See
	/// the Web Events platform user's guide for more information.
	/// </summary>
	public class WesClient : System.IDisposable {
		/// <summary>
		/// Event delegate.
		/// </summary>
		public delegate void WebEventHandler(object sender, WebEventArgs e);
		private event WebEventHandler m_webEvent;

		/// <summary>This event is raised when a single listener iteration
		/// times out. The client connection will continue to retry until
		/// the retry count is exceeded. The listener timed out event will
		/// be sent between retries.
		/// </summary>
		private event System.EventHandler m_listenerTimingOut;

		/// <summary>
		/// This event is raised when the maximum retry count limit
		/// is exceeded for listening attempts on the web events server. If
		/// this event is raised the client will no longer attempt to listen
		/// for events. So this can usually be interpreted as the web events
		/// server not responding to listen requests.
		/// </summary>
		private event System.EventHandler m_listenerTimedOut;

		private bool m_ExceptionOkay = false;
		private ClientService m_clientService = new ClientService();
		private string m_clientId;
		private ArrayList m_eventIds = new ArrayList();
		private string m_initialRevision;
		private bool m_keepRunning = true;
		private string m_listenEvidence;
		private ArrayList m_revisions = new ArrayList();
		private AutoResetEvent m_threadEvent = new AutoResetEvent(false);
		private Thread m_thread;
		private int m_RetryCount = 0;
		private int m_MaximumRetries = 5;
		private int m_SleepBetweenRetriesInMilliseconds = 5000;
		private bool m_Fetch;

		/// <summary>
		/// Constructor for WesClient.
		/// </summary>
		/// <param name="url">The url of the web events server.</param>
		/// <param name="identity">A client identity for the server to use for authentication.</param>
		/// <param name="evidence">A client evidence for the server to use for authentication.</param>
		/// <param name="initialconnectTimeoutInMilliseconds">The timeout in milliseconds for the initial connection.</param>
		public WesClient(string url, string identity, string evidence, int initialconnectTimeoutInMilliseconds) : this(url, identity, evidence, initialconnectTimeoutInMilliseconds, false) {
		}

		/// <summary>
		/// Constructor for WesClient.
		/// </summary>
		/// <param name="url">The url of the web events server.</param>
		/// <param name="identity">A client identity for the server to use for authentication.</param>
		/// <param name="evidence">A client evidence for the server to use for authentication.</param>
		/// <param name="initialConnectTimeoutInMilliseconds">The timeout in milliseconds for the initial connection.</param>
		/// <param name="fetch">True to use Fetch() instead of Listen() method calls.</param>
		public WesClient(string url, string identity, string evidence, int initialConnectTimeoutInMilliseconds, bool fetch) {
			// Evidence may be null; only the url and identity are checked.
			if (url == null) throw new ArgumentNullException("url");
			if (identity == null) throw new ArgumentNullException("identity");

			m_Fetch = fetch;
			m_clientService.Url = url;
			// This timeout covers only the sign-in call; the listener thread sets the timeout to
			// infinite once it starts.
			m_clientService.Timeout = initialConnectTimeoutInMilliseconds;
			// The stored id from the last run is sent so the server can resume that session and
			// send events missed while disconnected.
			m_clientId = m_clientService.GetClientId(identity, evidence, PreviousClientId, out m_initialRevision);
			// A null or empty id means the server refused the sign-in, and the constructor throws
			// before any thread starts.
			if (m_clientId == null || m_clientId.Length < 1) {
				throw new SecurityException("Failed to authenticate with the Web Events Server.");
			}
			// Saved before the thread starts, so the next run can resume even if this one ends
			// early.
			PreviousClientId = m_clientId;
			m_listenEvidence = evidence;
			m_thread = new Thread(new ThreadStart(WesClientThreadStart));
			// A background thread does not keep the process alive after the application exits.
			m_thread.IsBackground = true;
			m_thread.Start();
		}

		/// <summary>
		/// Event raised when a web event that you have expressed
		/// interest in arrives from the web events server.
		/// </summary>
		public event WebEventHandler WebEvent {
			// Synchronized accessors lock this instance, so adding and removing handlers is
			// serialized with each other.
			[MethodImpl(MethodImplOptions.Synchronized)] 
			add {
				m_webEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove{
				m_webEvent -= value;
			}
		}

		/// <summary>
		/// This event is raised when a single listener iteration
		/// times out. The client connection will continue to retry until
		/// the retry count is exceeded. The listener timed out event will
		/// be sent between retries.
		/// </summary>
		public event System.EventHandler ListenerTimingOut {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				m_listenerTimingOut += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				m_listenerTimingOut -= value;
			}
		}

		/// <summary>
		/// This event is raised when the maximum retry count limit
		/// is exceeded for listening attempts on the web events server. If
		/// this event is raised the client will no longer attempt to listen
		/// for events. So this can usually be interpreted as the web events
		/// server not responding to listen requests.
		/// </summary>
		public event System.EventHandler ListenerTimedOut {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				m_listenerTimedOut += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				m_listenerTimedOut -= value;
			}
		}

		/// <summary>
		/// Evidence to pass to the server during the listen callback. If
		/// evidence is needed to authenticate the client's identity then it
		/// is necessary to set this property to evidence that the client
		/// generates.
		/// </summary>
		public string ListenEvidence {
			get {
				return m_listenEvidence;
			}
			set {
				m_listenEvidence = value;
			}
		}

		/// <summary>
		/// Url of the web events server.
		/// </summary>
		public string Url {
			get {
				return m_clientService != null ? m_clientService.Url : null;
			}
		}

		/// <summary>
		/// Adds a web event id to the list of web events that we
		/// want to be notified for when they come from the web events
		/// server.
		/// </summary>
		/// <param name="eventId"></param>
		public void AddEventInterest(string eventId) {
			if (eventId == null) throw new ArgumentNullException("eventId");

			// m_eventIds and m_revisions are parallel lists: the same index holds an event id and
			// its last seen revision, so both change together under this lock.
			lock(m_eventIds) {
				if (m_eventIds.Contains(eventId)) {
					return;
				}
				m_eventIds.Add(eventId);
				// A new interest starts at the revision the server gave at sign-in.
				m_revisions.Add(m_initialRevision);
				// With the first interest the waiting thread is woken; otherwise the running long
				// poll is aborted so it starts again with the new list.
				if (m_eventIds.Count == 1) {
					m_threadEvent.Set();
				} else {
					m_ExceptionOkay = true;
					m_clientService.Abort();
				}
			}
		}

		/// <summary>
		/// Clears the list of web events that this client is interested in.
		/// </summary>
		public void ClearAllEventInterests() {
			lock(m_eventIds) {
				// The flag lets the listener thread ignore the WebException that Abort causes in
				// its pending call; the thread clears it when it starts its next call.
				m_ExceptionOkay = true;
				// Reset before clearing, so a thread that finds the list empty blocks until a new
				// interest is added.
				m_threadEvent.Reset();
				m_eventIds.Clear();
				m_revisions.Clear();
				try {m_clientService.Abort();} catch(System.IO.FileNotFoundException){/*ignore, not sure what this is about*/}
			}
		}

		/// <summary>
		/// Implementation of WesClient's dispose method for cleanup.
		/// </summary>
		public void Dispose() {
			lock(m_eventIds) {
				m_eventIds.Clear();
				m_revisions.Clear();
				// The loop ends on the next check; Abort below frees a thread stuck in a long
				// poll, and Set one waiting for a first interest.
				m_keepRunning = false;
				m_ExceptionOkay = true;
			}
			m_clientService.Abort();
			m_threadEvent.Set();
		}

		/// <summary>
		/// Invokes a function on the web events server. If the request fails,
		/// it is retried once.
		/// </summary>
		/// <param name="serverFunctionName">The function name to call on the server.</param>
		/// <param name="argumentData">The argument data to send to the server.</param>
		/// <param name="timeoutInMilliseconds">The timeout in milliseconds for this call.</param>
		/// <param name="evidence">The evidence your client is sending to the server to authenticate itself
		/// with the web events server</param>
		/// <returns></returns>
		public string Invoke(string serverFunctionName, string argumentData, int timeoutInMilliseconds, string evidence) {
			// Any exception from the first attempt leads to exactly one retry; an exception from
			// the retry goes to the caller.
			try {
				return PerformInvoke(serverFunctionName, argumentData, timeoutInMilliseconds, evidence);
			} catch {
				return PerformInvoke(serverFunctionName, argumentData, timeoutInMilliseconds, evidence);
			}
		}

		/// <summary>
		/// Performs the actual invoking of a function on the ServerFunction end point.
		/// </summary>
		/// <param name="serverFunctionName">The function name to call on the server.</param>
		/// <param name="argumentData">The argument data to send to the server.</param>
		/// <param name="timeoutInMilliseconds">The timeout in milliseconds for this call.</param>
		/// <param name="evidence">The evidence your client is sending to the server to authenticate itself
		/// with the web events server</param>
		/// <returns></returns>
		private string PerformInvoke(string serverFunctionName, string argumentData, int timeoutInMilliseconds, string evidence) {
			// A separate proxy, so this call neither aborts nor waits on the listener's pending
			// long poll and can use its own timeout.
			ClientService cs = new ClientService();
			cs.Url = m_clientService.Url;
			cs.Timeout = timeoutInMilliseconds;
			// A null evidence falls back to ListenEvidence.
			return cs.InvokeFunction(m_clientId, (evidence != null ? evidence : ListenEvidence), serverFunctionName, argumentData);
		}

		/// <summary>
		/// Removes a web event id from the list of web events that are being listened for.
		/// </summary>
		/// <param name="eventId">EventId to remove from the list of listened for web events.</param>
		public void RemoveEventInterest(string eventId) {
			if (eventId == null) throw new ArgumentNullException("eventId");

			int i;
			lock(m_eventIds) {
				if (m_eventIds.Contains(eventId)) {
					for(i = 0; i < m_eventIds.Count; i++) {
						if (m_eventIds[i].Equals(eventId)) {
							// Removing the last interest resets the event so the thread waits
							// instead of polling an empty list.
							if (m_eventIds.Count == 1) {
								m_threadEvent.Reset();
							}
							m_eventIds.RemoveAt(i);
							m_revisions.RemoveAt(i);
							// Aborting the pending call makes the thread poll again without the
							// removed id.
							m_ExceptionOkay = true;
							m_clientService.Abort();
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Convenience method for storing locally on the mobile device.
		/// This class uses this property to store the previous client id
		/// and if the connection is able to resume a previous attempt instead
		/// of starting over the server respects that on the backend and sends
		/// back new events to the client that it missed while it was disconnected.
		/// </summary>
		protected string PreviousClientId {
			// A missing or unreadable settings file gives null, which asks the server for a new
			// client id.
			get {
				try {
					return LocalSettings.GetSettings();
				} catch {
					return null;
				}
			}
			set {
				LocalSettings.SaveSettings(value);
			}
		}

		/// <summary>
		/// Raises the event to all listeners.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void OnWebEvent(object sender, WebEventArgs e) {
			WebEventHandler temp;

			// The handler is copied first so a concurrent removal cannot leave a null between the
			// check and the call.
			temp = m_webEvent;
			if (temp != null) {
				temp(sender, e);
			}
		}

		// the main listening thread loop
		protected virtual void WesClientThreadStart() {

			// no more timeouts
			m_clientService.Timeout = -1;

			while(m_keepRunning) {
				if (m_eventIds.Count > 0) {
					// Snapshots are sent so that the shared lists can change during the long call.
					// They are taken under the lock so that they match; an abort flagged before
					// this point was for an earlier call.
					string[] eventIds;
					string[] revisions;
					lock(m_eventIds) {
						m_ExceptionOkay = false;
						eventIds = (string[])m_eventIds.ToArray(typeof(string));
						revisions = (string[])m_revisions.ToArray(typeof(string));
					}
					try {
						string[] results;
						if (m_Fetch) {
							results = m_clientService.Fetch(m_clientId, ListenEvidence, ref eventIds, ref revisions);
						} else {
							results = m_clientService.Listen(m_clientId, ListenEvidence, ref eventIds, ref revisions);
						}
						// if we didn't time out, reset the retry count
						m_RetryCount = 0;
						// Each reply entry is matched by id against the current list; ids removed
						// during the call are dropped, and a matching id gets its new revision
						// before the event is raised.
						lock(m_eventIds) {
							for(int i = 0; i < results.Length; i++) {
								for(int j = 0; j < m_eventIds.Count; j++) {
									if (m_eventIds[j].Equals(eventIds[i])) {
										m_revisions[j] = revisions[i];
										OnWebEvent(this, new WebEventArgs(eventIds[i], results[i]));
									}
								}
							}
						}
					} catch (Exception e) when (e is WebException || e is SoapException || e is InvalidOperationException) {
						// A failed call, a fault or a malformed reply counts as a retry, unless it
						// comes from an abort after adding, clearing or removing interests.
						if (m_ExceptionOkay) {
							// we're okay
						} else {
							// Post-increment compares the old value, so the listener gives up on
							// the seventh failure in a row with 5 allowed retries.
							if (m_RetryCount++ > m_MaximumRetries) {
								System.Diagnostics.Debug.WriteLine("FATAL: WesClient Listen failed after too many retries. Clearing all event IDs and raising ListenerTimedOut event.");
								try {
									// Clearing all interests puts the thread into waiting until
									// the application adds new interests.
									ClearAllEventInterests();
									m_RetryCount = 0;
								} catch { /* ignore */}
								System.EventHandler timedOut = m_listenerTimedOut;
								if (timedOut != null) {
									timedOut(this, EventArgs.Empty);
								}
							} else {
								System.Diagnostics.Debug.WriteLine("WARNING: WesClient Listen failed! Retry #" + m_RetryCount);
								System.EventHandler timingOut = m_listenerTimingOut;
								if (timingOut != null) {
									timingOut(this, EventArgs.Empty);
								}
								// Waits 5000 ms before the next attempt so a server that is down
								// is not polled in a tight loop.
								Thread.Sleep(m_SleepBetweenRetriesInMilliseconds);
							}
						}
					} catch {/*ignore*/}
				} else {
					// Blocks with no timeout until AddEventInterest adds the first id.
					m_threadEvent.WaitOne();
				}
			}
		}
	}
}
