/*
 * Switches a set of mesh renderers between day and night materials and turns the point lights on
 * or off. Each action can be run from an editor context menu entry or a public call. The two
 * search entries walk the hierarchy below root to fill mapRendererList and mapPointLightList.
 * ChangeToDay and ChangeToNight work only on those cached lists, so a search must run first, or
 * the lists must be filled in the Inspector. Day and night materials are paired by their index in
 * the two lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialReplace : MonoBehaviour
{ 

	public Transform root;
	/// <summary>
	/// A renderer or light is kept only if its parent's name contains this text. An empty value
	/// accepts every parent.
	/// </summary>
	public string parentKeyStr;
	

	public List<Material> nightMaterialList = new List<Material> ();
	public List<Material> dayMaterialList = new List<Material> ();

	public  List<MeshRenderer> mapRendererList  = new List<MeshRenderer>();

	public List<Light> mapPointLightList = new List<Light>();
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	[ContextMenu("SearchChildrenTargetType")]
	public void SearchChildrenTargetType ()
	{
		if (root == null) {
			return;
		}
		mapRendererList.Clear ();
		SearchChildrenTargetType (root, ref mapRendererList);
	
	}

	/// <summary>
	/// Depth-first walk. A child that has a MeshRenderer is collected when its parent's name
	/// matches, and its own children are never visited. Only children without a renderer are
	/// descended into. For example, in root &gt; A(renderer) &gt; B(renderer), only A is collected.
	/// </summary>
	public void SearchChildrenTargetType (Transform target, ref List<MeshRenderer> resultList)
	{
	
		for (int i = 0; i < target.childCount; i++) {
			Transform child = target.GetChild (i);
			MeshRenderer rendererObj = child.gameObject.GetComponent<MeshRenderer> ();
		
			if (rendererObj != null) {
				if (target.name.Contains (parentKeyStr) || string.IsNullOrEmpty(parentKeyStr)) {
					resultList.Add (rendererObj);
				}
			} else {
				SearchChildrenTargetType (child, ref resultList);
			}
		}
	}

	[ContextMenu("SearchChildrenPointLightTargetType")]
	public void SearchChildrenPointLightTargetType ()
	{
		if (root == null) {
			return;
		}
		mapPointLightList.Clear ();
		SearchChildrenPointLightTargetType (root, ref mapPointLightList);
		
	}

	
	/// <summary>
	/// Uses the same walk as the renderer search. Any child with a Light stops the descent, even if
	/// that light is not a point light, so point lights below it are skipped.
	/// </summary>
	public void SearchChildrenPointLightTargetType (Transform target, ref List<Light> resultList)
	{
		
		for (int i = 0; i < target.childCount; i++) {
			Transform child = target.GetChild (i);
			Light rendererObj = child.gameObject.GetComponent<Light> ();
			
			if (rendererObj != null) {
				if (rendererObj.type == LightType.Point) {

					if (target.name.Contains (parentKeyStr) || string.IsNullOrEmpty (parentKeyStr)) {
						resultList.Add (rendererObj);
					}
				}
			} else {
				SearchChildrenPointLightTargetType (child, ref resultList);
			}
		}
	}

	[ContextMenu("ChangeToDay")]
	public void ChangeToDay ()
	{
		ChangeTimeType (true);
	}

	[ContextMenu("ChangeToNight")]
	public void ChangeToNight ()
	{
		ChangeTimeType (false);
	}

	void ChangeTimeType (bool changeToDayTime)
	{
		for (int i = 0; i < mapRendererList.Count; i++) {
			if (mapRendererList [i] != null) {
				// The edited array has to be assigned back below before the renderer uses it.
				Material[] materialArray = mapRendererList [i].sharedMaterials;
				if (changeToDayTime) {
					ReplaceMateriArray (ref materialArray, nightMaterialList, dayMaterialList);
				} else {
					ReplaceMateriArray (ref materialArray, dayMaterialList, nightMaterialList);
				}
				mapRendererList [i].sharedMaterials = materialArray;
			}
		}
		
		// Point lights turn on at night and off during the day.
		TogglePointLights (!changeToDayTime);
	}

	[ContextMenu("TogglePointLightOn")]
	public void TogglePointLightOn ()
	{
		TogglePointLights (true);
	}

	[ContextMenu("TogglePointLightOff")]
	public void TogglePointLightOff ()
	{
		TogglePointLights (false);
	}

	public void TogglePointLights (bool isToggleOn)
	{
		for (int i = 0; i < mapPointLightList.Count; i++) {
			if (mapPointLightList [i] != null) {
				mapPointLightList [i].gameObject.SetActive (isToggleOn);
			}
		}
	}

	/// <summary>
	/// Each element found in old is replaced by the entry at the same index in targetNew. Elements
	/// that are not in old stay as they are. For example, with old [N0,N1], new [D0,D1] and current
	/// [N1,X], the result is [D1,X]. targetNew must have an entry at every matched index.
	/// </summary>
	public void ReplaceMateriArray (ref Material[] current, List<Material> old, List<Material> targetNew)
	{
		for (int i = 0; i < current.Length; i++) {
			if (old.Contains (current [i])) {
				current [i] = targetNew [old.IndexOf (current [i])];
			}
		}
	}
}
