using System.Collections.Generic;
using GameDataEditor;

/// <summary>
/// The game's data: loaded on first use and kept, changes included, for the whole run.
/// </summary>
public class Main {
	static Main main;

	public static Main Sington () {
		if (main == null) {
			main = new Main ();
			GDEDataManager.Init ("gde_data");
		}
		return main;
	}

	public GDEUserData GetUserData () {
		return new GDEUserData ("User");
	}

	public List<string> GetKeysBySchema (string schema) {
		List<string> keys;
		GDEDataManager.GetAllDataKeysBySchema (schema, out keys);
		return keys;
	}
}
