using System.Collections.Generic;

namespace ExtensityMethodLibrary {
	public static class ExtensityMethod {
		/// <summary>
		/// Drops null items and destroyed objects, which equal null.
		/// </summary>
		public static void ClearNullItem<T> (ref List<T> list) {
			list.RemoveAll (item => item == null || item.Equals (null));
		}
	}
}
