using UnityEngine;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example's scenes through the engine stand-in's frame loop, from a new profile.
/// </summary>
public class Game
{
	public Game()
	{
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Scenes.Register();
	}

	protected static InterfaceManager ui { get { return InterfaceManager.instance; } }
	protected static CarController car { get { return GameManager.instance.playerController; } }

	protected static void Wait(float seconds)
	{
		for(int i = 0; i < System.Math.Max(1, System.Math.Round(seconds * 60)); i++)
		{
			Engine.Step(1 / 60f);
		}
	}

	protected static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Wait(0);
	}

	/// <summary>Loads the race in a mode, skips the objectives and starts the clock.</summary>
	protected static void Race(Account.GameState mode)
	{
		PlayerPrefs.SetInt("GameState", (int)mode);
		Load("Race");
		ui.SkipShowObjectives();
		ui.CloseObjectivesList();
	}
}
