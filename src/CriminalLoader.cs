using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prisoner prefabs a bus stop spawns from.
/// </summary>
public class CriminalLoader : MonoBehaviour {
	public List<DancePeople> criminalPrefabs = new List<DancePeople> ();
}
