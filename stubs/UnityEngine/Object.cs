// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform). Plain stand-in: no renderer; Engine.Frame runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool bDestroyed;

		public string name { get; set; }

		/// <summary>
		/// In this stub the call does nothing, while Unity keeps the target alive across scene
		/// loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		// A clone has the same components with their public fields copied, as Unity copies
		// serialized fields; private fields start empty. Children are not cloned.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned in this stub, and any other Object throws
			// InvalidCastException. Unity also clones from a component and returns the clone's
			// matching component.
			GameObject Source = (GameObject)original;
			GameObject Clone = new GameObject(Source.name);
			Clone.transform.localScale = Source.transform.localScale;
			Clone.transform.rotation = rotation;
			Clone.transform.position = position;
			Clone.bActiveSelf = Source.bActiveSelf;
			foreach (Component Comp in Source.Components.ToArray())
			{
				if (Comp is Transform) continue;
				Component Copy = Clone.Add(Comp.GetType(), false);
				foreach (var Field in Comp.GetType().GetFields())
				{
					if (!Field.IsInitOnly) Field.SetValue(Copy, Field.GetValue(Comp));
				}
				if (Comp is Behaviour) ((Behaviour)Copy).enabled = ((Behaviour)Comp).enabled;
			}
			foreach (Component Comp in Clone.Components.ToArray())
			{
				Engine.Call(Comp, "Awake");
			}
			return Clone;
		}

		/// <summary>
		/// This stub marks the object destroyed at once, so it compares equal to null right away;
		/// Unity destroys it only after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if ((object)obj == null) return;
			obj.bDestroyed = true;
			if (obj is GameObject)
			{
				foreach (Component Comp in ((GameObject)obj).Components) Comp.bDestroyed = true;
			}
			else if (obj is Component && ((Component)obj).MyGameObject != null)
			{
				((Component)obj).MyGameObject.Components.Remove((Component)obj);
			}
		}

		// For the host: every component of that type on an active object.
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> Found = new List<T>();
			foreach (GameObject Go in Engine.Objects.ToArray())
			{
				if (!Go.activeInHierarchy) continue;
				foreach (Component Comp in Go.Components)
				{
					if (Comp is T) Found.Add((T)(Object)Comp);
				}
			}
			return Found.ToArray();
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.bDestroyed;
			bool bNull = (object)b == null || b.bDestroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object ? this == (Object)other : base.Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> Components = new List<Component>();
		internal bool bActiveSelf = true;

		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Add(typeof(Transform), false);
			Engine.Objects.Add(this);
		}

		internal Component Add(Type type, bool bAwake)
		{
			Component Comp = (Component)Activator.CreateInstance(type, true);
			Comp.MyGameObject = this;
			Comp.name = name;
			Components.Add(Comp);
			if (bAwake) Engine.Call(Comp, "Awake");
			return Comp;
		}

		public Component AddComponent(Type componentType)
		{
			return Add(componentType, true);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)Add(typeof(T), true);
		}

		public T GetComponent<T>()
		{
			foreach (Component Comp in Components)
			{
				if (Comp is T) return (T)(object)Comp;
			}
			return default(T);
		}

		public void SetActive(bool value)
		{
			// In this stub only the flag changes, while Unity also calls OnEnable or OnDisable on
			// the object's behaviours.
			bActiveSelf = value;
		}

		public bool activeInHierarchy
		{
			get { return !bDestroyed && bActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		// For the host: a tap calls the method on every behaviour of this object.
		public void SendMessage(string methodName)
		{
			foreach (Component Comp in Components.ToArray())
			{
				if (Comp is MonoBehaviour) Engine.Call(Comp, methodName);
			}
		}
	}

	public class Component : Object
	{
		internal GameObject MyGameObject;

		public GameObject gameObject { get { return MyGameObject; } }

		public Transform transform { get { return MyGameObject.transform; } }

		public T GetComponent<T>()
		{
			return MyGameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool bStarted;
		internal readonly List<KeyValuePair<string, float>> Invokes = new List<KeyValuePair<string, float>>();
		internal readonly List<Engine.Routine> Routines = new List<Engine.Routine>();

		public void Invoke(string methodName, float time)
		{
			Invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time));
		}

		public void CancelInvoke(string methodName)
		{
			Invokes.RemoveAll(i => i.Key == methodName);
		}

		// The first step runs at once, the rest on the frames.
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Routine NewRoutine = new Engine.Routine { Steps = routine };
			Routines.Add(NewRoutine);
			Engine.Step(this, NewRoutine);
		}
	}

	public enum Space
	{
		World,
		Self
	}

	public class Transform : Component
	{
		public Vector3 localPosition { get; set; }
		public Quaternion rotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;
		public Transform parent { get; private set; }

		public Vector3 position
		{
			// This stub ignores the parent's rotation and scale, which Unity applies when turning
			// a local position into a world position.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		// Keeps the world position, as Unity's SetParent does.
		public void SetParent(Transform p)
		{
			Vector3 World = position;
			parent = p;
			position = World;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
		{
			Quaternion Turn = Quaternion.Euler(xAngle, yAngle, zAngle);
			rotation = relativeTo == Space.Self ? rotation * Turn : Turn * rotation;
		}
	}
}
