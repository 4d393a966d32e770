// Stand-in for the Unity engine's parts that the game sets and reads: physics bodies and colliders
// (no solver: Host moves a Rigidbody by its velocity, and no collider is ever hit), Animator state,
// renderers, lights, cameras and UI graphics. Nothing is drawn. Not Unity's code.
using System.Linq;

namespace UnityEngine {
	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 centerOfMass;
		public float mass = 1;
		internal Vector3 force;

		public void AddForce (Vector3 added) {
			force += added;
		}

		// One physics step: no gravity and no collisions.
		internal void Step (float deltaTime) {
			velocity += force * (deltaTime / mass);
			force = Vector3.zero;
			transform.position += velocity * deltaTime;
		}
	}

	public class Collider : Component {
		public bool isTrigger;
		public bool enabled = true;
	}

	public class MeshCollider : Collider {
	}

	public class WheelCollider : Collider {
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;
		public float rpm;
	}

	public struct RaycastHit {
		public Vector3 point;
	}

	public static class Physics {
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit) {
			hit = new RaycastHit ();
			return false;
		}
	}

	/// <summary>
	/// Keeps the state last played; its clip bears the state's name.
	/// </summary>
	public class Animator : Behaviour {
		public float speed = 1;
		public string state;

		public void Play (string stateName, int layer = -1, float normalizedTime = 0) {
			state = stateName;
		}

		public void CrossFade (string stateName, float transitionDuration) {
			state = stateName;
		}

		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo (int layerIndex) {
			return state == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = new AnimationClip { name = state } } };
		}

		public AnimatorClipInfo[] GetNextAnimatorClipInfo (int layerIndex) {
			return GetCurrentAnimatorClipInfo (layerIndex);
		}
	}

	public struct AnimatorClipInfo {
		public AnimationClip clip;
	}

	public class AnimationClip : Object {
	}

	public class SpriteRenderer : Component {
		public Color color = Color.white;
	}

	public class MeshRenderer : Component {
		[SerializeField]
		Material[] materials = new Material[0];

		public Material[] sharedMaterials {
			get { return materials.ToArray (); }
			set { materials = value.ToArray (); }
		}
	}

	public class Material : Object {
	}

	public enum LightType { Spot, Directional, Point }

	public class Light : Behaviour {
		public LightType type = LightType.Point;
	}

	public class Camera : Behaviour {
		public static Camera main {
			get { return GameObject.FindGameObjectWithTag ("MainCamera")?.GetComponent<Camera> (); }
		}

		// Nothing is projected: a screen point is taken as a point in the camera's own space.
		public Vector3 ScreenToWorldPoint (Vector3 position) {
			return transform.TransformPoint (position);
		}
	}

	public class Sprite : Object {
	}

	public class TextAsset : Object {
		public string text;
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}

	public class Image : Behaviour {
		public Color color = Color.white;
		public Sprite sprite;
		public float fillAmount = 1;

		public RectTransform rectTransform {
			get { return transform as RectTransform; }
		}

		// Nothing is drawn, so a sprite has no size to take.
		public void SetNativeSize () {
		}
	}
}
