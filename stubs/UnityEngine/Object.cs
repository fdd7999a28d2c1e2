// Stand-in for the Unity engine: Object, the base of everything the engine owns (null semantics, Destroy, Instantiate, FindObjectOfType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// A destroyed object compares equal to null, as in Unity.
		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		// Takes effect at the end of the frame (or t seconds of game time later).
		public static void Destroy(Object obj, float t = 0f)
		{
			if (IsNull(obj))
				return;
			Host.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Host.objects)
			{
				if (go.isAsset || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					return go;
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c))
						return c;
			}
			return null;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Instantiate(original);
			GameObject go = clone as GameObject ?? (clone as Component)?.gameObject;
			if (go != null)
			{
				go.transform.position = position;
				go.transform.rotation = rotation;
			}
			return clone;
		}

		// Clones a GameObject (or a Component's GameObject) with its whole hierarchy; references into the
		// cloned hierarchy are pointed at the clones. Woken at once inside a frame, else at the next one.
		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(source, null, map);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = source.transform.position;
			root.transform.localRotation = source.transform.rotation;
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
			{
				if (pair.Key is Component c && !(c is Transform))
				{
					CopyFields(c, pair.Value, map);
					if (c is Behaviour b)
						((Behaviour)pair.Value).isEnabled = b.isEnabled;
				}
			}
			Host.Wake(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name);
			go.layer = source.layer;
			go.tag = source.tag;
			go.activeSelf = source.activeSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			Transform t = go.transform;
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			if (parent != null)
			{
				t.parentTransform = parent;
				parent.children.Add(t);
			}
			foreach (Component c in source.components)
				if (!(c is Transform))
					map[c] = go.Attach(c.GetType());
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, t, map);
			return go;
		}

		// Scripts: public fields (not readonly, not [NonSerialized]); engine types (this assembly): all fields.
		static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			for (Type t = source.GetType(); t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool all = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Private fields marked [SerializeField] are skipped here, unlike Unity, whose
					// Instantiate copies them along with the public serialized fields.
					if (!all && (!f.IsPublic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)))
						continue;
					f.SetValue(target, CloneValue(f.GetValue(source), map));
				}
			}
		}

		static object CloneValue(object value, Dictionary<object, object> map)
		{
			if (value == null)
				return null;
			if (value is Object o)
				return map.TryGetValue(o, out object mapped) ? mapped : o;
			Type type = value.GetType();
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CloneValue(array.GetValue(i), map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					copy.Add(CloneValue(item, map));
				return copy;
			}
			// Plain [Serializable] classes of the game or the engine are copied by value, once per clone.
			if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System"))
			{
				if (map.TryGetValue(value, out object done))
					return done;
				object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
					? Activator.CreateInstance(type, true)
					: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				map[value] = copy;
				CopyFields(value, copy, map);
				return copy;
			}
			// Other reference values, such as a Dictionary or an instance of a class without
			// [Serializable], are shared with the original here. Unity copies only serialized
			// data, so it would leave such a script field at its initial value.
			return value;
		}
	}
}
