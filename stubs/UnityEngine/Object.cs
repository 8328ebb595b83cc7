// Stand-in for Unity's objects, game objects and prefab copies; Unity itself can't run here.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object o)
		{
			return (object)o != null && !o.destroyed;
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			return a || b ? ReferenceEquals(a, b) : true;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return base.Equals(o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static void Destroy(Object obj, float t = 0)
		{
			PlayerLoop.destroys.Add(new KeyValuePair<GameObject, float>((GameObject)obj, Time.time + t));
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			Transform transform = ((GameObject)(Object)original).transform;
			return Instantiate(original, transform.position, transform.rotation);
		}

		// Copies the prefab's hierarchy and components; references into the copied hierarchy point at the copies.
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = Copy((GameObject)(Object)original, null, copies);
			foreach (KeyValuePair<Object, Object> pair in copies)
			{
				for (Type type = pair.Key.GetType(); pair.Key is Component && type != typeof(Component); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = field.GetValue(pair.Key);
						Object target;
						if (!field.IsNotSerialized)
							field.SetValue(pair.Value, value is Object && copies.TryGetValue((Object)value, out target) ? target : value);
					}
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.SetActive(true);
			return (T)(Object)copy;
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(original.name);
			copy.activeSelf = original.activeSelf && parent != null;
			copy.tag = original.tag;
			copy.transform.SetParent(parent, false);
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			foreach (Component component in original.components)
				if (!(component is Transform))
					copies[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
			foreach (Transform child in original.transform)
				Copy(child.gameObject, copy.transform, copies);
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();

		public string tag = "Untagged";

		public Transform transform { get; private set; }

		public bool activeSelf { get; internal set; }

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = (Transform)Attach(new Transform());
			all.Add(this);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			PlayerLoop.Wake(this);
		}

		internal Component Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public Component AddComponent(Type type)
		{
			Component component = Attach((Component)Activator.CreateInstance(type));
			PlayerLoop.Wake(this);
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
				if (component is T)
					return (T)(object)component;
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			foreach (Transform child in transform)
				if (found == null)
					found = child.gameObject.GetComponentInChildren<T>();
			return found;
		}

		public T GetComponentInParent<T>()
		{
			T found = GetComponent<T>();
			return found != null || transform.parent == null ? found : transform.parent.gameObject.GetComponentInParent<T>();
		}

		public static GameObject Find(string name)
		{
			return all.Find(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return all.Find(g => g.tag == tag && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return all.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}
}
