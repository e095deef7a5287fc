// Stand-in for java.util.Locale: the default locale is this machine's, read from its locale
// settings (LC_ALL, LC_MESSAGES, LANG) as the Java runtime does; C or POSIX means English.
using System;
using UnityEngine;

namespace Java
{
	[JavaClass("java.util.Locale")]
	public class Locale
	{
		string language;

		public Locale(string language) { this.language = language; }

		public static Locale getDefault()
		{
			foreach (string name in new[] { "LC_ALL", "LC_MESSAGES", "LANG" })
			{
				string value = Environment.GetEnvironmentVariable(name);
				if (string.IsNullOrEmpty(value))
					continue;
				string lang = value.Split('_', '.', '@')[0].ToLowerInvariant();
				return new Locale(lang == "c" || lang == "posix" || lang == "" ? "en" : lang);
			}
			return new Locale("en");
		}

		public string getLanguage() { return language; }
	}
}
