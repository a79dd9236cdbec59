// Stand-in for the Web Events Server (the game's SOAP server) used to run the client on this
// machine: answers ClientService's SOAP 1.1 calls on http://localhost:PORT/ and posts each line
// typed on standard input, "EVENTID DATA", as the newest revision of that event.
//   mono WesServer.exe PORT [email:password:nickname ...]
namespace ObviRex.WesServer {
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Net;
	using System.Text;
	using System.Threading;
	using System.Xml;

	public class Program {
		private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
		private const string WesNamespace = "urn://obvirex.com/wes";
		private const int ListenMilliseconds = 20000;

		private static Events s_events = new Events();
		private static Functions s_functions = new Functions();

		public static int Main(string[] args) {
			int port;
			if (args.Length < 1 || !int.TryParse(args[0], out port)) {
				Console.Error.WriteLine("usage: mono WesServer.exe PORT [email:password:nickname ...]");
				return 1;
			}
			for(int i = 1; i < args.Length; i++) {
				string[] account = args[i].Split(':');
				string refused = account.Length == 3 ? s_functions.AddAccount(account[0], account[1], account[2]) : "Err: not email:password:nickname";
				if (refused != null) {
					Console.Error.WriteLine(args[i] + ": " + refused);
					return 1;
				}
			}
			string prefix = "http://localhost:" + port + "/";
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(prefix);
			listener.Start();
			Print("listening on " + prefix);

			Thread input = new Thread(ReadInput);
			input.IsBackground = true;
			input.Start();
			while(true) {
				HttpListenerContext context = listener.GetContext();
				Thread serve = new Thread(Serve);
				serve.IsBackground = true;
				serve.Start(context);
			}
		}

		public static void Print(string line) {
			lock(Console.Out) {
				Console.Out.WriteLine(line);
				Console.Out.Flush();
			}
		}

		private static void ReadInput() {
			string line;
			while((line = Console.In.ReadLine()) != null) {
				if (line.Trim().Length == 0) {
					continue;
				}
				int space = line.IndexOf(' ');
				string eventId = space < 0 ? line : line.Substring(0, space);
				string data = space < 0 ? String.Empty : line.Substring(space + 1);
				s_events.Post(eventId, data);
			}
		}

		private static void Serve(object state) {
			HttpListenerContext context = (HttpListenerContext)state;
			byte[] answer;
			int status = 200;
			try {
				XmlDocument request = new XmlDocument();
				request.Load(context.Request.InputStream);
				answer = Answer(FirstElement(Child(request.DocumentElement, "Body")));
			} catch(Exception e) {
				Print("fault: " + e.Message);
				status = 500;
				answer = Fault(e.Message);
			}
			try {
				context.Response.StatusCode = status;
				context.Response.ContentType = "text/xml; charset=utf-8";
				context.Response.ContentLength64 = answer.Length;
				context.Response.OutputStream.Write(answer, 0, answer.Length);
				context.Response.Close();
			} catch(Exception e) {
				Print("client went away: " + e.Message);
			}
		}

		private static byte[] Answer(XmlElement call) {
			switch(call.LocalName) {
				case "GetClientId": {
					string clientId = s_functions.NewId();
					string revision = s_events.Revision;
					Print("GetClientId identity " + Show(Text(call, "identity")) + " previous " + Show(Text(call, "previousClientId")) +
						" -> client " + clientId + " revision " + revision);
					return Envelope("GetClientId", "GetClientIdResult", clientId, "initialRevision", revision);
				}
				case "InvokeFunction": {
					string name = Text(call, "name");
					string data = Text(call, "data");
					string reply = s_functions.Invoke(name, data);
					Print("InvokeFunction " + name + " " + Show(data) + " -> " + Show(reply));
					return Envelope("InvokeFunction", "InvokeFunctionResult", reply);
				}
				case "Listen":
				case "Fetch": {
					string operation = call.LocalName;
					string clientId = Text(call, "clientId");
					string[] eventIds = Strings(call, "eventIds");
					string[] revisions = Strings(call, "revisions");
					Print(operation + " client " + clientId + " [" + Pairs(eventIds, revisions) + "]");
					List<string> results = new List<string>();
					List<string> resultIds = new List<string>();
					List<string> resultRevisions = new List<string>();
					s_events.Collect(eventIds, revisions, ListenMilliseconds, results, resultIds, resultRevisions);
					Print(operation + " client " + clientId + " answered [" + Pairs(resultIds.ToArray(), resultRevisions.ToArray()) + "]");
					return Envelope(operation, operation + "Result", results.ToArray(), "eventIds", resultIds.ToArray(), "revisions", resultRevisions.ToArray());
				}
				default:
					throw new NotSupportedException("unknown operation " + call.LocalName);
			}
		}

		private static XmlElement Child(XmlElement parent, string localName) {
			foreach(XmlNode node in parent.ChildNodes) {
				if (node is XmlElement && node.LocalName == localName) {
					return (XmlElement)node;
				}
			}
			return null;
		}

		private static XmlElement FirstElement(XmlElement parent) {
			foreach(XmlNode node in parent.ChildNodes) {
				if (node is XmlElement) {
					return (XmlElement)node;
				}
			}
			throw new InvalidDataException("empty " + parent.Name);
		}

		private static string Value(XmlElement element) {
			if (element == null || element.GetAttribute("nil", "http://www.w3.org/2001/XMLSchema-instance") == "true") {
				return null;
			}
			return element.InnerText;
		}

		private static string Text(XmlElement call, string name) {
			return Value(Child(call, name));
		}

		private static string[] Strings(XmlElement call, string name) {
			List<string> values = new List<string>();
			XmlElement list = Child(call, name);
			if (list != null) {
				foreach(XmlNode node in list.ChildNodes) {
					if (node is XmlElement) {
						values.Add(Value((XmlElement)node));
					}
				}
			}
			return values.ToArray();
		}

		private static string Show(string text) {
			return text == null ? "(none)" : text.Replace("\t", "\\t");
		}

		private static string Pairs(string[] eventIds, string[] revisions) {
			StringBuilder text = new StringBuilder();
			for(int i = 0; i < eventIds.Length; i++) {
				text.Append(i > 0 ? " " : "").Append(eventIds[i]).Append('@').Append(i < revisions.Length ? revisions[i] : "");
			}
			return text.ToString();
		}

		// parts are pairs of element name and value; a string[] value becomes <string> children
		// and a null value is left out.
		private static byte[] Envelope(string operation, params object[] parts) {
			return Write(delegate(XmlWriter writer) {
				writer.WriteStartElement(operation + "Response", WesNamespace);
				for(int i = 0; i < parts.Length; i += 2) {
					string[] list = parts[i + 1] as string[];
					if (list != null) {
						writer.WriteStartElement((string)parts[i]);
						foreach(string value in list) {
							writer.WriteElementString("string", value);
						}
						writer.WriteEndElement();
					} else if (parts[i + 1] != null) {
						writer.WriteElementString((string)parts[i], (string)parts[i + 1]);
					}
				}
				writer.WriteEndElement();
			});
		}

		private static byte[] Fault(string message) {
			return Write(delegate(XmlWriter writer) {
				writer.WriteStartElement("soap", "Fault", SoapNamespace);
				writer.WriteElementString("faultcode", "soap:Server");
				writer.WriteElementString("faultstring", message);
				writer.WriteEndElement();
			});
		}

		private static byte[] Write(Action<XmlWriter> writeBody) {
			MemoryStream stream = new MemoryStream();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = new UTF8Encoding(false);
			using(XmlWriter writer = XmlWriter.Create(stream, settings)) {
				writer.WriteStartDocument();
				writer.WriteStartElement("soap", "Envelope", SoapNamespace);
				writer.WriteStartElement("soap", "Body", SoapNamespace);
				writeBody(writer);
				writer.WriteEndDocument();
			}
			return stream.ToArray();
		}
	}
}
