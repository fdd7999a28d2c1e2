// Stand-in for the Unity engine: GameObject (components, active state, layer, tag, Find, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset, keepOnLoad;

		/// <summary>
		/// Any int is kept here, while Unity rejects a layer outside 0 to 31 with an error.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string is accepted here, while Unity throws when the tag being set is not defined.
		/// </summary>
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;


		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value)
				return;
			bool was = activeInHierarchy;
			activeSelf = value;
			Host.ActiveChanged(this, was);
		}

		// Finds an active scene object by name.
		public static GameObject Find(string name)
		{
			// A name with a slash is compared whole here, while Unity reads it as a path through
			// the hierarchy.
			foreach (GameObject go in Host.objects)
				if (!go.isAsset && go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		internal Component Attach(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component AddComponent(Type type)
		{
			Component c = Attach(type);
			Host.Wake(this);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		// This object first, then its active children depth first.
		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy)
				return null;
			Component c = GetComponent(type);
			foreach (Transform child in transform.children)
				c = c ?? child.gameObject.GetComponentInChildren(type);
			return c;
		}


		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Host.Send(new List<GameObject> { this }, methodName, value, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			var targets = new List<GameObject>();
			for (Transform t = transform; t != null; t = t.parent)
				targets.Add(t.gameObject);
			Host.Send(targets, methodName, value, options);
		}


		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Host.Send(Host.Subtree(this), methodName, value, options);
		}


		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}
}
