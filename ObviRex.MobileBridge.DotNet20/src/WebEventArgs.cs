namespace ObviRex.MobileBridge.DotNet20 {
	using System;

	
	/// <summary>
	/// Event arguments class for sending or receiving web events.
	/// </summary>
	public class WebEventArgs : System.EventArgs {
		private string m_EventData;
		private string m_EventId;
		/// <summary>
		/// Constructor for the web event args class.
		/// </summary>
		public WebEventArgs(string eventId, string eventData) {
			// Only the id is required; event data may be null, and a null id throws before any
			// field is set.
			if (eventId == null) throw new System.ArgumentNullException("eventId");

			m_EventId = eventId;
			m_EventData = eventData;
		}

		/// <summary>
		/// The data to send or receive.
		/// </summary>
		public string EventData {
			get {return m_EventData;}
		}

		/// <summary>
		/// The id of the event to send or receive.
		/// </summary>
		public string EventId {
			get {return m_EventId;}
		}

	}
}
