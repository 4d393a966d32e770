using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Named notifications: posting calls the method of that name, taking the Notification, on each
/// live observer of the name.
/// </summary>
public class NotificationCenter {
	static NotificationCenter defaultCenter = new NotificationCenter ();
	public static NotificationCenter DefaultCenter {
		get { return defaultCenter; }
	}

	List<KeyValuePair<string, Component>> observers = new List<KeyValuePair<string, Component>> ();

	public void AddObserver (Component observer, string name) {
		observers.Add (new KeyValuePair<string, Component> (name, observer));
	}

	public void PostNotification (Component sender, string name) {
		Notification note = new Notification { sender = sender, name = name };
		// Destroyed observers are dropped, as the objects of a left scene are.
		observers.RemoveAll (o => o.Value == null);
		foreach (KeyValuePair<string, Component> observer in observers.ToArray ()) {
			if (observer.Key == name) {
				MethodInfo method = observer.Value.GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof (Notification) }, null);
				if (method != null) {
					method.Invoke (observer.Value, new object[] { note });
				}
			}
		}
	}

	public class Notification {
		public Component sender;
		public string name;
	}
}
