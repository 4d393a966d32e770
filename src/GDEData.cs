using System;
using System.Collections.Generic;
using System.Linq;

namespace GameDataEditor {
	/// <summary>
	/// A car of the game data, an unlockable item with more fields; paints and wheels are kept as
	/// item keys.
	/// </summary>
	public class GDECarData : GDEItemData {
		public GDECarData (string key) : base (key) {
		}

		public string toshow => (string)f["toshow"];
		public int money => (int)f["money"];
		public int upDateMoney => (int)f["upDateMoney"];
		public int speed => (int)f["speed"];
		public int speedAdd => (int)f["speedAdd"];
		public int handl => (int)f["handl"];
		public int handlAdd => (int)f["handlAdd"];
		public float buycarneedrealmoney => Convert.ToSingle (f["buycarneedrealmoney"]);
		public string buycarkeykey => (string)f["buycarkeykey"];
		public string fullUpdatekey => (string)f["fullUpdatekey"];
		public List<GDEItemData> paint_list => Items ("paint_list");
		public List<GDEItemData> wheel_list => Items ("wheel_list");

		public int nowLevel { get { return (int)f["nowLevel"]; } set { f["nowLevel"] = value; } }
		public GDEItemData nowpaint { get { return new GDEItemData ((string)f["nowpaint"]); } set { f["nowpaint"] = value.Key; } }
		public GDEItemData nowwheel { get { return new GDEItemData ((string)f["nowwheel"]); } set { f["nowwheel"] = value.Key; } }

		List<GDEItemData> Items (string field) {
			return ((List<object>)f[field]).Select (key => new GDEItemData ((string)key)).ToList ();
		}
	}

	/// <summary>
	/// An unlockable item of the game data, as a paint or a wheel. Members read and write the item's
	/// fields in the loaded data, so what is written stays there.
	/// </summary>
	public class GDEItemData {
		public string Key;
		protected Dictionary<string, object> f;

		public GDEItemData (string key) {
			Key = key;
			f = (Dictionary<string, object>)GDEDataManager.DataDictionary[key];
		}

		public bool isunlcok { get { return (bool)f["isunlcok"]; } set { f["isunlcok"] = value; } }
	}

	/// <summary>
	/// The player's coins and chosen car.
	/// </summary>
	public class GDEUserData {
		Dictionary<string, object> f;

		public GDEUserData (string key) {
			f = (Dictionary<string, object>)GDEDataManager.DataDictionary[key];
		}

		public int money { get { return (int)f["money"]; } set { f["money"] = value; } }
		public string nowcar { get { return (string)f["nowcar"]; } set { f["nowcar"] = value; } }
	}
}
