// Stand-in for the Unity engine, which cannot be had here: the types and members that the game's
// scripts call, and the engine's frame loop, which a host (example/, tests/) drives. It draws
// nothing and simulates no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray();
		}
	}

	public class GameObject : Object
	{
		public string name;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name, Transform parent = null)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			transform.parent = parent;
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			// Only the flag changes in this stub; Unity also sends OnDisable or OnEnable to the
			// object's behaviours.
			active = value;
		}

		public T GetComponent<T>() where T : class
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		public Transform parent;
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		/// <summary>
		/// Runs the named IEnumerator method of this behaviour to its first yield; the frame loop
		/// resumes it.
		/// </summary>
		public void StartCoroutine(string methodName, object value = null)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			object[] arguments = method.GetParameters().Length == 0 ? null : new[] { value };
			Engine.Routine routine = new Engine.Routine { owner = this, name = methodName, steps = (IEnumerator)method.Invoke(this, arguments) };
			Engine.routines.Add(routine);
			Engine.Resume(routine);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);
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

		public static Vector2 operator *(Vector2 v, float d)
		{
			return new Vector2(v.x * d, v.y * d);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion
	{
	}

	public class WaitForSeconds
	{
		internal float until;

		public WaitForSeconds(float seconds)
		{
			until = Time.time + seconds;
		}
	}

	public class HideInInspector : Attribute
	{
	}

	/// <summary>
	/// time and deltaTime are scaled by timeScale, as in Unity.
	/// </summary>
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		/// <summary>The host holds a key down or lets it go.</summary>
		public static void Hold(KeyCode key, bool pressed)
		{
			if(pressed && held.Add(key))
			{
				down.Add(key);
			}
			if(!pressed)
			{
				held.Remove(key);
			}
		}
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Math.Clamp(t, 0, 1);
		}
	}

	public static class Application
	{
		/// <summary>
		/// Always false in this stub; Unity gives true when the game runs inside the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static string loadedLevelName { get; internal set; }

		/// <summary>The scene is built before the next frame.</summary>
		public static void LoadLevel(string name)
		{
			Engine.loading = name;
		}
	}

	/// <summary>
	/// Kept in memory; read at first use from PlayerPrefs.txt in the working folder, and written
	/// there by Save.
	/// </summary>
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, object> prefs;

		static Dictionary<string, object> Prefs
		{
			get
			{
				if(prefs == null)
				{
					prefs = new Dictionary<string, object>();
					foreach(string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
					{
						string[] part = line.Split('\t');
						prefs[part[0]] = part[1] == "int" ? int.Parse(part[2]) : part[1] == "float" ? float.Parse(part[2], CultureInfo.InvariantCulture) : part[2];
					}
				}
				return prefs;
			}
		}

		static T Get<T>(string key, T defaultValue)
		{
			object value;
			return Prefs.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetFloat(string key, float value) { Prefs[key] = value; }
		public static void SetString(string key, string value) { Prefs[key] = value; }

		public static void DeleteAll()
		{
			Prefs.Clear();
		}

		public static void Save()
		{
			File.WriteAllLines(file, Prefs.Select(p => p.Key + "\t" + (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
		}
	}

	/// <summary>
	/// The engine's loop, driven by the host: scenes are registered by name, and each Step is one
	/// frame.
	/// </summary>
	public static class Engine
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator steps;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static string loading;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		public static void AddScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>
		/// Loads a pending scene, then calls Start once on each new behaviour of an active object,
		/// Update on each, and resumes the coroutines whose wait is over.
		/// </summary>
		public static void Step(float seconds)
		{
			if(loading != null)
			{
				objects.Clear();
				routines.Clear();
				Application.loadedLevelName = loading;
				loading = null;
				scenes[Application.loadedLevelName]();
			}
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			// Only Start and Update are sent in this stub; Unity also sends Awake and OnEnable
			// before Start, and LateUpdate after Update.
			foreach(MonoBehaviour behaviour in behaviours.Where(b => !b.started))
			{
				behaviour.started = true;
				Call(behaviour, "Start");
			}
			foreach(MonoBehaviour behaviour in behaviours)
			{
				Call(behaviour, "Update");
			}
			foreach(Routine routine in routines.ToList())
			{
				WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
				if(routines.Contains(routine) && (wait == null || wait.until <= Time.time))
				{
					Resume(routine);
				}
			}
			Input.down.Clear();
		}

		internal static void Resume(Routine routine)
		{
			if(!routine.steps.MoveNext())
			{
				routines.Remove(routine);
			}
		}

		static void Call(MonoBehaviour behaviour, string message)
		{
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if(method != null)
			{
				method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}
	}
}
