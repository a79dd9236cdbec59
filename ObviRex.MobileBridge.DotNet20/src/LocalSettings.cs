/*
 * Keeps one settings string in a file named after the executing assembly with a ".bin" extension,
 * in a special device folder. SaveSettings overwrites that file, and GetSettings returns its whole
 * text or null when reading fails.
 */
namespace ObviRex.MobileBridge.DotNet20 {
	using System;
	using System.IO;

	public class LocalSettings {
		[System.Runtime.InteropServices.DllImport("coredll.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
		static extern bool SHGetSpecialFolderPath(int hwndOwner,
			string lpszPath,int nFolder, bool fCreate);

		internal static void SaveSettings(string settings) {
			using(StreamWriter sw = File.CreateText(GetPath())) {
				sw.Write(settings);
			}
		}
		internal static string GetSettings() {
			string data;
			try {
				using(StreamReader sw = File.OpenText(GetPath())) {
					data = sw.ReadToEnd();
				}
				return data;
			} catch {
				return null;
			}
		}

		private static string GetPath() {
			// The native call writes the folder path into this 255-character buffer.
			string path = string.Empty.PadLeft(255, ' ');
			SHGetSpecialFolderPath(0, path, 26 /* Application Data */, false);
			// Cut off the unused tail after the native terminator.
			if (path.IndexOf((char)0) > -1) {
				path = path.Substring(0, path.IndexOf((char)0));
			}
			if (!path.EndsWith(Path.DirectorySeparatorChar.ToString())) {
				path += Path.DirectorySeparatorChar;
			}
			path += System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".bin";
			return path;
		}
	}
}
