// Stand-in for the Game Data Editor add-on: the game data, a JSON file in Resources (item key ->
// its fields, "_schema" naming the item's schema), read into plain values and changed in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace GameDataEditor {
	public static class GDEDataManager {
		public static Dictionary<string, object> DataDictionary = new Dictionary<string, object> ();

		public static void Init (string dataFile) {
			DataDictionary = (Dictionary<string, object>)Value (JsonDocument.Parse (((TextAsset)Resources.Load (dataFile)).text).RootElement);
		}

		// Objects become Dictionary<string, object>, arrays List<object>, numbers int or float.
		static object Value (JsonElement e) {
			switch (e.ValueKind) {
			case JsonValueKind.Object: return e.EnumerateObject ().ToDictionary (p => p.Name, p => Value (p.Value));
			case JsonValueKind.Array: return e.EnumerateArray ().Select (Value).ToList ();
			case JsonValueKind.String: return e.GetString ();
			case JsonValueKind.Number: return e.TryGetInt32 (out int i) ? i : (object)e.GetSingle ();
			default: return e.GetBoolean ();
			}
		}

		public static void GetAllDataKeysBySchema (string schema, out List<string> keys) {
			keys = DataDictionary.Where (item => (string)((Dictionary<string, object>)item.Value)["_schema"] == schema).Select (item => item.Key).ToList ();
		}

		/// <summary>
		/// Makes the data object of the key through its constructor taking the key.
		/// </summary>
		public static bool TryGetCustom<TKey, TValue, TCustom> (this Dictionary<TKey, TValue> dictionary, TKey key, out TCustom data) {
			bool found = dictionary.ContainsKey (key);
			data = found ? (TCustom)Activator.CreateInstance (typeof (TCustom), key) : default (TCustom);
			return found;
		}
	}
}
