// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour and
// MonoBehaviour with its messages, Invoke and coroutines. Not Unity's code; Host.cs plays the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		static bool Alive (Object o) {
			return (object)o != null && !o.destroyed;
		}

		// As in Unity, a destroyed object equals null.
		public static bool operator == (Object a, Object b) {
			return Alive (a) || Alive (b) ? ReferenceEquals (a, b) && Alive (a) : true;
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals (object other) {
			return other == null || other is Object ? this == (Object)other : false;
		}

		public override int GetHashCode () {
			return base.GetHashCode ();
		}

		/// <summary>
		/// Copies the object's whole GameObject tree; references into that tree point at the copy.
		/// </summary>
		public static Object Instantiate (Object original) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object> ();
			GameObject copy = CopyTree (source, copies);
			foreach (KeyValuePair<Object, Object> pair in copies) {
				if (pair.Key is Transform) {
					((Transform)pair.Value).CopyPose ((Transform)pair.Key);
				} else if (pair.Key is Component) {
					CopyFields (pair.Key, pair.Value, copies);
				}
			}
			copy.name = source.name + "(Clone)";
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			return copies[original];
		}

		public static T Instantiate<T> (T original) where T : Object {
			return (T)Instantiate ((Object)original);
		}

		static GameObject CopyTree (GameObject source, Dictionary<Object, Object> copies) {
			GameObject copy = new GameObject (source.name, source.transform.GetType ());
			copy.activeSelf = source.activeSelf;
			copy.tag = source.tag;
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			foreach (Component part in source.components.Skip (1)) {
				copies[part] = copy.AddComponent (part.GetType ());
			}
			foreach (Transform child in source.transform.children) {
				CopyTree (child.gameObject, copies).transform.SetParent (copy.transform, false);
			}
			return copy;
		}

		// Unity copies the serialized fields: public ones and those marked SerializeField.
		static void CopyFields (Object source, Object copy, Dictionary<Object, Object> copies) {
			for (Type type = source.GetType (); type != typeof (Component); type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Public fields marked NonSerialized are copied too, while Unity leaves them
					// out of a clone.
					if (field.IsPublic || field.IsDefined (typeof (SerializeField))) {
						field.SetValue (copy, CopyValue (field.GetValue (source), copies));
					}
				}
			}
		}

		static object CopyValue (object value, Dictionary<Object, Object> copies) {
			Object target;
			if (value is Object && copies.TryGetValue ((Object)value, out target)) {
				return target;
			}
			IList list = value as IList;
			if (list == null) {
				// Any other value is shared, so a public field holding a plain class object points
				// at one instance from both copies; Unity copies serializable class fields by
				// value instead.
				return value;
			}
			IList copy = value is Array ? Array.CreateInstance (value.GetType ().GetElementType (), list.Count) : (IList)Activator.CreateInstance (value.GetType ());
			for (int i = 0; i < list.Count; i++) {
				if (copy.IsFixedSize) {
					copy[i] = CopyValue (list[i], copies);
				} else {
					copy.Add (CopyValue (list[i], copies));
				}
			}
			return copy;
		}

		/// <summary>
		/// At once, unlike Unity's end of frame, so the object is null from here on.
		/// </summary>
		public static void Destroy (Object target) {
			GameObject gameObject = target as GameObject;
			if (gameObject == null) {
				target.destroyed = true;
				((Component)target).gameObject.components.Remove ((Component)target);
				return;
			}
			gameObject.transform.SetParent (null, false);
			foreach (GameObject part in gameObject.transform.GetComponentsInChildren<Transform> (true).Select (t => t.gameObject)) {
				part.destroyed = true;
				part.components.ForEach (c => c.destroyed = true);
				GameObject.scene.Remove (part);
			}
		}

		public static void DontDestroyOnLoad (Object target) {
			GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
			gameObject.transform.root.gameObject.kept = true;
		}

		public static T FindObjectOfType<T> () where T : Object {
			return GameObject.scene.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<T> ().FirstOrDefault ();
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		internal bool kept;
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; }

		public GameObject (string name, params Type[] parts) : this (name, true, parts) {
		}

		internal GameObject (string name, bool inScene, params Type[] parts) {
			this.name = name;
			activeSelf = true;
			AddComponent (parts.Contains (typeof (RectTransform)) ? typeof (RectTransform) : typeof (Transform));
			foreach (Type part in parts.Where (p => !typeof (Transform).IsAssignableFrom (p))) {
				AddComponent (part);
			}
			if (inScene) {
				scene.Add (this);
			}
		}

		public Transform transform {
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject {
			get { return this; }
		}

		internal bool activeInHierarchy {
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// The first activation runs the pending Awake of the parts below; every activation their
		/// OnEnable.
		/// </summary>
		public void SetActive (bool value) {
			if (activeSelf == value) {
				return;
			}
			activeSelf = value;
			// Turning an object off calls no OnDisable here, while Unity calls it on each enabled
			// script below.
			if (activeInHierarchy && scene.Contains (this)) {
				foreach (MonoBehaviour part in GetComponentsInChildren<MonoBehaviour> ()) {
					part.Wake ();
				}
			}
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T[] GetComponentsInChildren<T> () {
			return transform.GetComponentsInChildren<T> (false);
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent (typeof (T));
		}

		internal Component AddComponent (Type type) {
			// No Awake or OnEnable runs from here, while Unity runs both at once for a script
			// added to an active object.
			Component part = (Component)Activator.CreateInstance (type, true);
			part.gameObject = this;
			components.Add (part);
			return part;
		}

		/// <summary>
		/// Calls the method on every part of an active object: the overload taking the value first,
		/// else the one without parameters.
		/// </summary>
		public void SendMessage (string methodName, object value = null) {
			if (!activeInHierarchy) {
				return;
			}
			// A method that no part has is passed over silently, while Unity's SendMessage by
			// default logs an error.
			foreach (Component part in components.ToArray ()) {
				MethodInfo method = value == null ? null : Message (part.GetType (), methodName, value.GetType ());
				if (method != null) {
					method.Invoke (part, new object[] { value });
				} else {
					Message (part.GetType (), methodName, null)?.Invoke (part, null);
				}
			}
		}

		internal static MethodInfo Message (Type type, string methodName, Type argument) {
			for (; type != null; type = type.BaseType) {
				foreach (MethodInfo method in type.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					ParameterInfo[] parameters = method.GetParameters ();
					if (method.Name == methodName && (argument == null ? parameters.Length == 0 : parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom (argument))) {
						return method;
					}
				}
			}
			return null;
		}

		public static GameObject Find (string name) {
			// A name with slashes is matched as plain text, while Unity reads it as a path down
			// the hierarchy.
			return scene.FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return scene.FirstOrDefault (g => g.tag == tag && g.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag {
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		public T[] GetComponentsInChildren<T> () {
			return gameObject.GetComponentsInChildren<T> ();
		}
	}

	public class Behaviour : Component {
		[SerializeField]
		bool isEnabled = true;
		internal bool awake;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled != value) {
					isEnabled = value;
					if (value && awake && gameObject.activeInHierarchy) {
						Call ("OnEnable");
					}
				}
			}
		}

		internal void Call (string methodName) {
			if (!destroyed) {
				GameObject.Message (GetType (), methodName, null)?.Invoke (this, null);
			}
		}

		internal void Wake () {
			if (!awake) {
				awake = true;
				Call ("Awake");
			}
			if (enabled) {
				Call ("OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal static List<Invocation> invokes = new List<Invocation> ();
		internal static List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>> ();

		/// <summary>
		/// Calls the method after that many seconds of scaled time.
		/// </summary>
		public void Invoke (string methodName, float time) {
			invokes.Add (new Invocation { due = Time.time + time, owner = this, method = methodName });
		}

		public void CancelInvoke (string methodName) {
			invokes.RemoveAll (i => i.owner == this && i.method == methodName);
		}

		/// <summary>
		/// Runs to the first yield at once; Host resumes it after the frame's Update, or at the
		/// frame's end for WaitForEndOfFrame.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) {
			// The routine starts even on an inactive object here, where Unity refuses it with an
			// error.
			Resume (new KeyValuePair<MonoBehaviour, IEnumerator> (this, routine));
		}

		internal static void Resume (KeyValuePair<MonoBehaviour, IEnumerator> routine) {
			coroutines.Remove (routine);
			// Only destruction stops a coroutine here; Unity also stops the coroutines of an
			// object that is deactivated.
			if (!routine.Key.destroyed && routine.Value.MoveNext ()) {
				coroutines.Add (routine);
			}
		}
	}

	internal class Invocation {
		public float due;
		public MonoBehaviour owner;
		public string method;
	}

	public class WaitForEndOfFrame {
	}
}
