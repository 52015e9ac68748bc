// Stand-in for the Unity engine (UnityEngine, UnityEngine.Events, UnityEngine.UI): only the members
// that the scripts in src/ call, so they compile and run outside the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Component
	{
		public GameObject gameObject;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component
	{
	}

	public class GameObject
	{
		private readonly List<Component> components = new List<Component>();

		public bool activeSelf { get; private set; } = true;

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value)
		{
			// Only records the flag; Unity would also call OnEnable or OnDisable on the
			// components.
			activeSelf = value;
		}

		// Calls the named method on each component, private ones too, as the engine delivers its messages.
		public void SendMessage(string methodName)
		{
			foreach (Component component in components)
			{
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				// When no component has the method nothing happens here, whereas Unity's
				// SendMessage by default logs an error.
				method?.Invoke(component, null);
			}
		}
	}

	public class Collider : Component
	{
	}

	public class Camera : Component
	{
		public static Camera main;
	}

	// Keeps each bool's value and counts each trigger's pulls.
	public class Animator : Component
	{
		public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public readonly Dictionary<string, int> triggers = new Dictionary<string, int>();

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public void SetTrigger(string name)
		{
			triggers[name] = triggers.GetValueOrDefault(name) + 1;
		}
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Material
	{
		public Color color;
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color Lerp(Color from, Color to, float t)
		{
			return new Color(Mathf.Lerp(from.r, to.r, t), Mathf.Lerp(from.g, to.g, t), Mathf.Lerp(from.b, to.b, t), Mathf.Lerp(from.a, to.a, t));
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2(0, 0);
	}

	public class RectTransform
	{
		public Vector2 anchoredPosition;
	}

	public static class Mathf
	{
		public static float Clamp01(float value)
		{
			return Math.Clamp(value, 0f, 1f);
		}

		public static float Lerp(float from, float to, float t)
		{
			return from + (to - from) * Clamp01(t);
		}

		public static int CeilToInt(float value)
		{
			return (int)Math.Ceiling(value);
		}
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random();

		// Both ends inclusive.
		public static float Range(float min, float max)
		{
			return (float)(min + (max - min) * (random.Next() / (double)(int.MaxValue - 1)));
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// Unlike Unity, which adds the required component when the script is added, this attribute
		/// does nothing, so each needed component must be added by hand first.
		/// </summary>
		public RequireComponent(Type type)
		{
		}
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		private UnityAction listeners;

		public void AddListener(UnityAction call)
		{
			listeners += call;
		}

		public void Invoke()
		{
			listeners?.Invoke();
		}
	}
}

namespace UnityEngine.UI
{
	public class Button
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}
}
