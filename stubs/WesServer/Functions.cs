// Stand-in for the Web Events Server (the game's SOAP server) used to run the client on this
// machine: the server functions that the client invokes, with its accounts and sessions.
namespace ObviRex.WesServer {
	using System;
	using System.Collections.Generic;
	using System.Globalization;

	public class Functions {
		private class Account {
			public string Password;
			public string Nickname;
		}

		private object m_lock = new object();
		private int m_lastId;
		private Dictionary<string, Account> m_accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
		private Dictionary<string, string> m_userSessions = new Dictionary<string, string>();

		public string NewId() {
			lock(m_lock) {
				return (++m_lastId).ToString(CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Adds an account; the answer is null, or why it was refused.
		/// </summary>
		public string AddAccount(string email, string password, string nickname) {
			if (String.IsNullOrEmpty(email) || String.IsNullOrEmpty(password) || String.IsNullOrEmpty(nickname)) {
				return "Err: e-mail, nickname and password are required";
			}
			lock(m_lock) {
				if (m_accounts.ContainsKey(email)) {
					return "Err: e-mail already registered";
				}
				foreach (Account account in m_accounts.Values) {
					if (String.Equals(account.Nickname, nickname, StringComparison.OrdinalIgnoreCase)) {
						return "Err: nickname already taken";
					}
				}
				Account added = new Account();
				added.Password = password;
				added.Nickname = nickname;
				m_accounts[email] = added;
				return null;
			}
		}

		public string Invoke(string name, string data) {
			string[] fields = (data ?? String.Empty).Split('\t');
			switch(name) {
				case "startlightweightsession":
					return NewId();
				case "Login":
					return fields.Length < 3 ? "Err: bad login data" : Login(fields[1], fields[2]);
				case "CreateAccount":
					if (fields.Length < 4) {
						return "Err: bad account data";
					}
					return AddAccount(fields[1], fields[3], fields[2]) ?? Login(fields[1], fields[3]);
				case "StartTableSession":
					return StartTableSession(data);
				case "EndTableSession":
					Program.Print("table session " + data + " ended");
					return "0";
				default:
					return "-1";
			}
		}

		private string Login(string email, string password) {
			lock(m_lock) {
				Account account;
				if (!m_accounts.TryGetValue(email, out account) || account.Password != password) {
					return "Err: unknown e-mail or password";
				}
				string userSessionId = NewId();
				m_userSessions[userSessionId] = account.Nickname;
				return userSessionId + "\t" + account.Nickname;
			}
		}

		private string StartTableSession(string userSessionId) {
			string nickname;
			lock(m_lock) {
				if (userSessionId == null || !m_userSessions.TryGetValue(userSessionId, out nickname)) {
					return "-1";
				}
			}
			string tableSessionId = NewId();
			Program.Print("table session " + tableSessionId + " started for " + nickname);
			return tableSessionId;
		}
	}
}
