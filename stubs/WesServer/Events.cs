// Stand-in for the Web Events Server (the game's SOAP server) used to run the client on this
// machine: the web events, each id holding its newest data and the revision it was posted at.
namespace ObviRex.WesServer {
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Threading;

	public class Events {
		private object m_lock = new object();
		private int m_revision;
		private Dictionary<string, string> m_data = new Dictionary<string, string>();
		private Dictionary<string, int> m_revisions = new Dictionary<string, int>();

		public string Revision {
			get {
				lock(m_lock) {
					return m_revision.ToString(CultureInfo.InvariantCulture);
				}
			}
		}

		public void Post(string eventId, string data) {
			lock(m_lock) {
				m_revision++;
				m_data[eventId] = data;
				m_revisions[eventId] = m_revision;
				Program.Print("posted " + eventId + " revision " + m_revision + ": " + data);
				Monitor.PulseAll(m_lock);
			}
		}

		/// <summary>
		/// Collects, for each id asked for, its newest data when that is past the client's
		/// revision; waits up to waitMilliseconds for a post when there is none.
		/// </summary>
		public void Collect(string[] eventIds, string[] revisions, int waitMilliseconds,
			List<string> results, List<string> resultIds, List<string> resultRevisions) {
			DateTime deadline = DateTime.UtcNow.AddMilliseconds(waitMilliseconds);
			lock(m_lock) {
				while(true) {
					for(int i = 0; i < eventIds.Length; i++) {
						int known;
						if (eventIds[i] == null || !m_revisions.TryGetValue(eventIds[i], out known)) {
							continue;
						}
						if (known > ClientRevision(revisions, i)) {
							results.Add(m_data[eventIds[i]]);
							resultIds.Add(eventIds[i]);
							resultRevisions.Add(known.ToString(CultureInfo.InvariantCulture));
						}
					}
					TimeSpan left = deadline - DateTime.UtcNow;
					if (results.Count > 0 || left <= TimeSpan.Zero) {
						return;
					}
					Monitor.Wait(m_lock, left);
				}
			}
		}

		private static int ClientRevision(string[] revisions, int index) {
			int revision;
			if (index < revisions.Length && int.TryParse(revisions[index], NumberStyles.Integer, CultureInfo.InvariantCulture, out revision)) {
				return revision;
			}
			return 0;
		}
	}
}
