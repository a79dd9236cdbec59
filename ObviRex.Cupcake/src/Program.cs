using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ObviRex.MobileBridge.DotNet20;

namespace ObviRex.Cupcake {
	/// <summary>
	/// The program's start: the licence agreement, the connection to the server, the login, then
	/// the main window.
	/// </summary>
	internal static class Program {
		[STAThread]
		static void Main() {
			if (!Eula.IsEulaAccepted) {
				using (Eula eula = new Eula()) {
					if (eula.ShowDialog() != DialogResult.OK) {
						return;
					}
				}
			}

			ReadConfigFile();
			try {
				Cupcake.Main.MobileBridge = new WesClient(Statics.url, Statics.MachineCode, null, Statics.InvocationTimeout);
			}
			catch (Exception) {
				Statics.DisplayNoConnection();
				return;
			}

			using (Login login = new Login()) {
				if (login.ShowDialog() != DialogResult.OK) {
					return;
				}
			}
			Application.Run(new Main());
		}

		/// <summary>
		/// The first line of the settings file beside the program that is not a comment gives the
		/// server's url; without the file Statics.url stays.
		/// </summary>
		private static void ReadConfigFile() {
			string path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Statics.MobileBridgeConfigFile);
			if (!File.Exists(path)) {
				return;
			}
			foreach (string line in File.ReadAllLines(path)) {
				string text = line.Trim();
				if (text.Length > 0 && !text.StartsWith(Statics.ConfigFileCommentMarker)) {
					Statics.url = text;
					return;
				}
			}
		}
	}
}
