using UnityEngine;
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

/// <summary>
/// The start: does the engine's part. It registers the scenes, loads "Menu", then reads one command
/// a line from standard input and runs frames at 60 a second of game time. PlayerPrefs are saved
/// when the input ends, as the engine does on quit.
/// </summary>
public static class Program
{
	const float frame = 1 / 60f;

	public static void Main()
	{
		Scenes.Register();
		Application.LoadLevel("Menu");
		Frames(frame);
		string line;
		while((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			try
			{
				Run(words);
			}
			catch(Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
		PlayerPrefs.Save();
	}

	static void Frames(float seconds)
	{
		for(int i = 0; i < Math.Max(1, Math.Round(seconds / frame)); i++)
		{
			Engine.Step(frame);
		}
	}

	static void Run(string[] words)
	{
		if(words.Length == 0)
		{
			return;
		}
		switch(words[0])
		{
			case "load":
				Application.LoadLevel(words[1]);
				Frames(frame);
				break;
			case "wait":
				Frames(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "key":
				KeyCode key = Enum.Parse<KeyCode>(words[1]);
				Input.Hold(key, true);
				Frames(0.1f);
				Input.Hold(key, false);
				break;
			case "set":
				int number;
				if(int.TryParse(words[2], out number))
				{
					PlayerPrefs.SetInt(words[1], number);
				}
				else
				{
					PlayerPrefs.SetString(words[1], words[2]);
				}
				break;
			case "show":
				Show();
				break;
			default:
				Call(words);
				break;
		}
	}

	/// <summary>
	/// Calls a public method of the scene's object of that class, as a tapped button or a game event
	/// does, then runs a frame; what the method returns is printed.
	/// </summary>
	static void Call(string[] words)
	{
		string[] name = words[0].Split('.');
		MethodInfo method = typeof(Account).Assembly.GetType(name[0])?.GetMethod(name.Last());
		if(method == null)
		{
			Console.WriteLine("unknown command: " + words[0]);
			return;
		}
		object[] arguments = method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
		object result = method.Invoke(UnityEngine.Object.FindObjectOfType(method.DeclaringType), BindingFlags.DoNotWrapExceptions, null, arguments, null);
		if(result != null)
		{
			Console.WriteLine(result);
		}
		Frames(frame);
	}

	static void Show()
	{
		Console.WriteLine("[" + Application.loadedLevelName + "]");
		foreach(dfControl control in UnityEngine.Object.FindObjectsOfType(typeof(dfControl)).Where(c => Visible(((dfControl)c).transform)))
		{
			string value = control is dfLabel ? ": " + ((dfLabel)control).Text : control is dfProgressBar ? ": " + ((dfProgressBar)control).Value.ToString("0.##") : string.Empty;
			Console.WriteLine(control.gameObject.name + value);
		}
		CarController car = UnityEngine.Object.FindObjectOfType(typeof(CarController)) as CarController;
		if(car != null)
		{
			Console.WriteLine("car: motorInput " + car.motorInput.ToString("0.##") + ", steerInput " + car.steerInput.ToString("0.##"));
		}
		Console.WriteLine("interstitials asked: " + AdmobAdLib.AdmobAd.Instance().interstitialsRequested);
	}

	static bool Visible(Transform transform)
	{
		dfControl control = transform.GetComponent<dfControl>();
		return (control == null || control.IsVisible) && (transform.parent == null || Visible(transform.parent));
	}
}
