// Stand-in for the Localization Editor plug-in (LEManager): picks the language and reads the game's
// localization table, the embedded resource Localization.tsv (from src/Resources).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace LocalizationEditor {
	public static class LEManager {
		const string DefaultLocSet = "id";
		static string currentLocSet = DefaultLocSet;
		static string[] languages;
		static Dictionary<string, string[]> table;

		static LEManager() {
			Engine.Reset += () => currentLocSet = DefaultLocSet;
		}

		public static string CurrentLocSet {
			get { return currentLocSet; }
			set { currentLocSet = value; }
		}

		// The text for the key in the current language, or null when the table lacks it.
		public static string GetLocString(string key) {
			if (table == null) Load();
			int column = Array.IndexOf(languages, currentLocSet);
			string[] row;
			if (key == null || column < 0 || !table.TryGetValue(key, out row)) return null;
			if (column >= row.Length || row[column] == "") return null;
			return row[column];
		}

		// Header "key<TAB>id<TAB>en-US", then a key per line; a cell's "\n" (backslash, n) is a newline.
		static void Load() {
			Stream stream = typeof(LEManager).Assembly.GetManifestResourceStream("Localization.tsv");
			if (stream == null) throw new InvalidOperationException("The embedded resource Localization.tsv is missing.");
			Dictionary<string, string[]> rows = new Dictionary<string, string[]>();
			string[] header;
			using (StreamReader reader = new StreamReader(stream, Encoding.UTF8)) {
				header = reader.ReadLine().Split('\t');
				string line;
				while ((line = reader.ReadLine()) != null) {
					string[] cells = line.Split('\t');
					if (cells[0] == "") continue;
					string[] row = new string[cells.Length - 1];
					for (int i = 1; i < cells.Length; i++) row[i - 1] = cells[i].Replace("\\n", "\n");
					rows[cells[0]] = row;
				}
			}
			languages = new string[header.Length - 1];
			Array.Copy(header, 1, languages, 0, languages.Length);
			table = rows;
		}
	}
}
