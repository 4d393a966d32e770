/*
 * Holds a prefab reference and a helper that copies one transform's parent and local position,
 * rotation and scale onto another transform.
 */
using UnityEngine;

public class SceneObjectPrefabReplace : MonoBehaviour
{
	public GameObject targetPrefab;

	static void CopyTransformInfo (Transform source, Transform target)
	{
		target.parent = source.parent;
		target.localPosition = source.localPosition;
		target.localRotation = source.localRotation;
		target.localScale = source.localScale;
	}

}
