// Stand-in for the Unity engine (not the real one): scene objects and their transforms.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject
	{
		public string name;
		public int layer;
		public Transform transform;
		private List<MonoBehaviour> components = new List<MonoBehaviour>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform(this);
			PlayerLoop.objects.Add(this);
		}

		/// <summary>
		/// Finds an object by its path from a root object, e.g. "UIHall/Camera".
		/// </summary>
		public static GameObject Find(string path)
		{
			Transform found = null;
			foreach (string part in path.Split('/'))
			{
				List<Transform> level = new List<Transform>();
				if (found == null)
				{
					foreach (GameObject go in PlayerLoop.objects)
					{
						if (go.transform.parent == null)
						{
							level.Add(go.transform);
						}
					}
				}
				else
				{
					level = found.children;
				}
				found = level.Find(t => t.gameObject.name == part);
				if (found == null)
				{
					return null;
				}
			}
			return found.gameObject;
		}

		public T AddComponent<T>() where T : MonoBehaviour
		{
			return (T)AddComponent(typeof(T));
		}

		public MonoBehaviour AddComponent(Type type)
		{
			MonoBehaviour b = (MonoBehaviour)Activator.CreateInstance(type, true);
			b.gameObject = this;
			components.Add(b);
			PlayerLoop.Add(b);
			return b;
		}

		/// <summary>
		/// Only added MonoBehaviours are searched, so GetComponent&lt;Transform&gt;() gives null
		/// here, unlike Unity, which returns the object's transform.
		/// </summary>
		public T GetComponent<T>() where T : class
		{
			foreach (MonoBehaviour b in components)
			{
				if (b is T)
				{
					return b as T;
				}
			}
			return null;
		}
	}

	public class Transform
	{
		public GameObject gameObject;
		public Vector3 localScale = Vector3.one;
		public Vector3 localPosition;
		internal List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		internal Transform(GameObject go)
		{
			gameObject = go;
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
			}
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one = new Vector3(1, 1, 1);
		public static Vector3 zero = new Vector3(0, 0, 0);
	}
}
