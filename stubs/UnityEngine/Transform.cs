// Stand-in for the Unity engine's Transform hierarchy and the UI's RectTransform: world and local
// poses with scale, kept by real arithmetic. Not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();

		internal virtual void CopyPose (Transform source) {
			localPosition = source.localPosition;
			localRotation = source.localRotation;
			localScale = source.localScale;
		}

		public Transform parent {
			get { return parentTransform; }
			set { SetParent (value, true); }
		}

		/// <summary>
		/// With worldPositionStays the world position, rotation and scale are kept under the new
		/// parent.
		/// </summary>
		public void SetParent (Transform newParent, bool worldPositionStays) {
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			parentTransform?.children.Remove (this);
			parentTransform = newParent;
			newParent?.children.Add (this);
			if (worldPositionStays) {
				position = worldPosition;
				rotation = worldRotation;
				localScale = newParent == null ? worldScale : Divide (worldScale, newParent.lossyScale);
			}
		}

		Vector3 lossyScale {
			get { return parent == null ? localScale : Multiply (parent.lossyScale, localScale); }
		}

		static Vector3 Multiply (Vector3 a, Vector3 b) {
			return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);
		}

		// A zero scale gives zero, where Unity's matrices would give no answer.
		static Vector3 Divide (Vector3 a, Vector3 b) {
			return new Vector3 (b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.TransformPoint (localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value); }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation (value); }
		}

		public Vector3 up {
			get { return rotation * Vector3.up; }
		}

		public Transform root {
			get { return parent == null ? this : parent.root; }
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild (int index) {
			// An index out of range throws the list's ArgumentOutOfRangeException here, where
			// Unity throws a UnityException.
			return children[index];
		}

		/// <summary>
		/// A top-level object counts among the scene's top-level objects.
		/// </summary>
		public int GetSiblingIndex () {
			return parent != null ? parent.children.IndexOf (this) : GameObject.scene.Where (g => g.transform.parent == null).ToList ().IndexOf (gameObject);
		}

		internal T[] GetComponentsInChildren<T> (bool includeInactive) {
			List<T> found = new List<T> ();
			if (includeInactive || gameObject.activeInHierarchy) {
				found.AddRange (gameObject.components.OfType<T> ());
				foreach (Transform child in children.ToArray ()) {
					found.AddRange (child.GetComponentsInChildren<T> (includeInactive));
				}
			}
			return found.ToArray ();
		}

		public void LookAt (Transform target) {
			forward = target.position - position;
		}

		public void Translate (float x, float y, float z) {
			position += rotation * new Vector3 (x, y, z);
		}

		public void Rotate (Vector3 eulers) {
			localRotation = localRotation * Quaternion.Euler (eulers);
		}

		public Vector3 TransformPoint (Vector3 point) {
			Vector3 local = localPosition + localRotation * Multiply (localScale, point);
			return parent == null ? local : parent.TransformPoint (local);
		}

		public Vector3 InverseTransformPoint (Vector3 point) {
			Vector3 local = parent == null ? point : parent.InverseTransformPoint (point);
			return Divide (Quaternion.Inverse (localRotation) * (local - localPosition), localScale);
		}
	}

	/// <summary>
	/// Size and position inside the parent's rect, from anchors, pivot and the size delta.
	/// </summary>
	public class RectTransform : Transform {
		public enum Axis { Horizontal, Vertical }

		public Vector2 anchorMin = new Vector2 (0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2 (0.5f, 0.5f);
		/// <summary>
		/// Anchors and anchoredPosition never move position or localPosition here, while in Unity
		/// they set the object's place in its parent's rect.
		/// </summary>
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta = new Vector2 (100, 100);
		public Vector2 pivot = new Vector2 (0.5f, 0.5f);

		internal override void CopyPose (Transform source) {
			base.CopyPose (source);
			RectTransform rectSource = (RectTransform)source;
			anchorMin = rectSource.anchorMin;
			anchorMax = rectSource.anchorMax;
			anchoredPosition = rectSource.anchoredPosition;
			sizeDelta = rectSource.sizeDelta;
			pivot = rectSource.pivot;
		}

		Vector2 ParentSize {
			get {
				RectTransform rectParent = parent as RectTransform;
				return rectParent == null ? new Vector2 (0, 0) : new Vector2 (rectParent.rect.width, rectParent.rect.height);
			}
		}

		public Rect rect {
			get {
				// Only the size is given; Unity's rect also holds the corner's x and y relative to
				// the pivot.
				return new Rect { width = ParentSize.x * (anchorMax.x - anchorMin.x) + sizeDelta.x, height = ParentSize.y * (anchorMax.y - anchorMin.y) + sizeDelta.y };
			}
		}

		public void SetSizeWithCurrentAnchors (Axis axis, float size) {
			if (axis == Axis.Horizontal) {
				sizeDelta.x = size - ParentSize.x * (anchorMax.x - anchorMin.x);
			} else {
				sizeDelta.y = size - ParentSize.y * (anchorMax.y - anchorMin.y);
			}
		}

		public Vector2 offsetMin {
			get { return new Vector2 (anchoredPosition.x - sizeDelta.x * pivot.x, anchoredPosition.y - sizeDelta.y * pivot.y); }
			set {
				Vector2 change = new Vector2 (value.x - offsetMin.x, value.y - offsetMin.y);
				sizeDelta = new Vector2 (sizeDelta.x - change.x, sizeDelta.y - change.y);
				anchoredPosition = new Vector2 (anchoredPosition.x + change.x * (1 - pivot.x), anchoredPosition.y + change.y * (1 - pivot.y));
			}
		}

		public Vector2 offsetMax {
			get { return new Vector2 (anchoredPosition.x + sizeDelta.x * (1 - pivot.x), anchoredPosition.y + sizeDelta.y * (1 - pivot.y)); }
			set {
				Vector2 change = new Vector2 (value.x - offsetMax.x, value.y - offsetMax.y);
				sizeDelta = new Vector2 (sizeDelta.x + change.x, sizeDelta.y + change.y);
				anchoredPosition = new Vector2 (anchoredPosition.x + change.x * pivot.x, anchoredPosition.y + change.y * pivot.y);
			}
		}
	}

	public struct Rect {
		public float width;
		public float height;
	}
}
