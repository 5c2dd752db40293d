// Stand-in for Unity's PlayerPrefs: kept in a file (Host.prefsPath), so the next start reads what
// the last one wrote.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		internal static void Reload()
		{
			values = null;
		}

		static Dictionary<string, string> Values()
		{
			if (values == null) {
				values = File.Exists(Host.prefsPath)
					? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Host.prefsPath))
					: new Dictionary<string, string>();
			}
			return values;
		}

		// Each value is kept with its kind, s, i or f, as Unity keeps them apart.
		static string Get(string kind, string key)
		{
			string value;
			if (Values().TryGetValue(key, out value) && value.StartsWith(kind + ":")) {
				return value.Substring(2);
			}
			return null;
		}

		static void Set(string kind, string key, string value)
		{
			Values()[key] = kind + ":" + value;
			File.WriteAllText(Host.prefsPath, JsonSerializer.Serialize(values));
		}

		public static string GetString(string key)
		{
			return Get("s", key) ?? "";
		}

		public static void SetString(string key, string value)
		{
			Set("s", key, value ?? "");
		}

		public static int GetInt(string key)
		{
			string value = Get("i", key);
			return value == null ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
		}

		public static void SetInt(string key, int value)
		{
			Set("i", key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value)
		{
			Set("f", key, value.ToString(CultureInfo.InvariantCulture));
		}
	}
}
