/*
 * Builds the objects of the Menu and Race scenes each time the engine loads them by name, along
 * with the inspector values that the game code reads. Register maps each scene name to its
 * builder. Both builders start from MakeAccount. Race then adds the managers, two levels from
 * MakeLevel, and one HUD control for each control field of InterfaceManager. Finally the panels
 * table parents each control under its panel, so hiding a panel also hides what is on it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// The game's two scenes, "Menu" and "Race", as the engine stand-in builds them: the objects and
/// the inspector values that the jobs read.
/// </summary>
public static class Scenes
{
	// The panel that holds each HUD control; a hidden panel hides what is on it.
	static Dictionary<string, string> panels = new Dictionary<string, string>
	{
		{ "ComboScore", "Interface" }, { "Score", "Interface" }, { "ComboEnded", "Interface" }, { "Nitro", "Interface" }, { "Timer", "Interface" }, { "TimesUp", "Interface" },
		{ "C_Score", "ComboScore" }, { "C_Multiplier", "ComboScore" }, { "ComboEndText", "ComboEnded" },
		{ "ObjectiveDescription", "ObjectiveWindow" },
		{ "CloseObjectiveList", "ObjectiveList" }, { "ObjectiveEntries", "ObjectiveList" }, { "TimedRunObjective", "ObjectiveList" },
		{ "PauseRetry", "PauseScreen" },
		{ "WinnerLabel", "EndScreen" }, { "EndHeader", "EndScreen" }, { "RewardLabel", "EndScreen" }, { "RetryButton", "EndScreen" }, { "NextScoreButton", "EndScreen" }, { "EndCareerButton", "EndScreen" }, { "ScoreSelection", "EndScreen" },
		{ "EndScoreEntries", "EndScores" }, { "Header", "EndScores" },
		{ "PlayerScore", "ChampionshipEndScores" }, { "OpponentScore", "ChampionshipEndScores" },
		{ "Round1", "ChampionshipLadderScores" }, { "Round2", "ChampionshipLadderScores" }, { "Round3", "ChampionshipLadderScores" }, { "LadderEntries", "ChampionshipLadderScores" }, { "NextLadderButton", "ChampionshipLadderScores" },
	};

	public static void Register()
	{
		// Every load of a name calls its builder again, so a reloaded race gets all new objects;
		// the tests check that GameManager.instance changes.
		Engine.AddScene("Menu", Menu);
		Engine.AddScene("Race", Race);
	}

	static Account MakeAccount()
	{
		Account account = new GameObject("Account").AddComponent<Account>();
		// Cars are indexed by the CurrentCar value: index 0 is the Hatchback with Nitro 1, and
		// index 1 is the Coupe with Nitro 1.5.
		account.Cars.Add(new Account.Car { Name = "Hatchback", Nitro = 1 });
		account.Cars.Add(new Account.Car { Name = "Coupe", Nitro = 1.5f });
		return account;
	}

	static void Menu()
	{
		MakeAccount();
		Garage garage = new GameObject("Garage").AddComponent<Garage>();
		garage.MoneyLabel = new GameObject("MoneyLabel", garage.transform).AddComponent<dfLabel>();
		garage.CarLabel = new GameObject("CarLabel", garage.transform).AddComponent<dfLabel>();
	}

	static LevelData MakeLevel(string levelName, int points, float seconds, params string[] objectives)
	{
		GameObject level = new GameObject(levelName);
		LevelData data = level.AddComponent<LevelData>();
		// "Level1" becomes "Level 1", which is the name the end screen header shows.
		data.Name = levelName.Replace("Level", "Level ");
		data.spawn = new GameObject("Spawn", level.transform).transform;
		// Integer division: 500 points gives x = 5 and 10 seconds gives z = 10, so Level1 spawns
		// at (5, 0, 10) and Level2 at (8, 0, 12).
		data.spawn.position = new Vector3(points / 100, 0, seconds);
		data.CareerObjects = new GameObject("CareerObjects", level.transform);
		data.ChampionshipObjects = new GameObject("ChampionshipObjects", level.transform);
		// With these steps, the tests expect Level2 at difficulty 2 to ask 1000 points for first
		// place and 900 for second, and Level1 at difficulty 0 to give opponent targets of 500,
		// 400 and 300.
		data.PointsForBasicFirstPlace = points;
		data.PointsPerDifficulty = 100;
		data.PointsPerPlacement = 100;
		data.TimeForBasicFirstPlace = seconds;
		// The time target grows by 2 seconds per step; the ladder test expects 14 seconds for
		// Level1 at difficulty 1 in round 1.
		data.TimePerDifficulty = 2;
		foreach(string description in objectives)
		{
			data.Objectives.Add(new LevelData.Objective { Description = description });
		}
		return data;
	}

	static void Race()
	{
		Account account = MakeAccount();
		GameManager gameManager = new GameObject("GameManager").AddComponent<GameManager>();
		new GameObject("ScoreManager").AddComponent<ScoreManager>();
		gameManager.playerController = new GameObject("Car").AddComponent<CarController>();

		LevelManager levelManager = new GameObject("LevelManager").AddComponent<LevelManager>();
		// Opponents[i] is both the career rival for place i + 1 and the ladder rival in round i.
		levelManager.Opponents.AddRange(new[] { "Rex", "Mia", "Sam" });
		foreach(LevelData level in new[] { MakeLevel("Level1", 500, 10, "Crash into cars", "Jump the ramp", "Drift the corner"), MakeLevel("Level2", 800, 12, "Smash the fences", "Collect the checkpoints") })
		{
			// LevelName must match the saved selectedLevel string, such as "Level2".
			levelManager.Levels.Add(new LevelManager.Level { LevelName = level.gameObject.name, thisLevel = level.gameObject });
		}

		InterfaceManager ui = new GameObject("InterfaceManager").AddComponent<InterfaceManager>();
		ui.steering = ui.gameObject.AddComponent<Steering>();
		ui.HouseAd = new GameObject("HouseAd");
		ui.HouseAd.SetActive(false);
		Dictionary<string, dfControl> controls = new Dictionary<string, dfControl>();
		// Walks InterfaceManager's public fields. Fields that are neither a label list nor a
		// control, such as steering and HouseAd, are set by the lines above.
		foreach(FieldInfo field in typeof(InterfaceManager).GetFields())
		{
			if(field.FieldType == typeof(List<dfLabel>))
			{
				List<dfLabel> labels = (List<dfLabel>)field.GetValue(ui);
				// EndScoreEntries gets four rows, one per racer with the player among three
				// opponents; every other list gets three. Each row is named with its index, such
				// as "EndScoreEntries 2".
				for(int i = 0; i < (field.Name == "EndScoreEntries" ? 4 : 3); i++)
				{
					labels.Add(Control<dfLabel>(field.Name + " " + i, controls));
				}
			}
			else if(typeof(dfControl).IsAssignableFrom(field.FieldType))
			{
				// Control<T> is generic, so it is closed over the field's exact type at run time;
				// a dfProgressBar field, for example, gets a dfProgressBar.
				dfControl control = (dfControl)typeof(Scenes).GetMethod("Control", BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(field.FieldType).Invoke(null, new object[] { field.Name, controls });
				field.SetValue(ui, control);
				// Text_ controls start hidden, with a size and two 0.5-second tweens on their
				// object.
				if(field.Name.StartsWith("Text_"))
				{
					control.IsVisible = false;
					control.Size = new Vector2(100, 20);
					control.gameObject.AddComponent<dfTweenVector2>().Length = 0.5f;
					control.gameObject.AddComponent<dfTweenFloat>().Length = 0.5f;
				}
			}
		}
		foreach(dfControl control in controls.Values)
		{
			// Only the first word of the name is looked up, so each numbered row follows its
			// list's panel. A name that is not in the table gets no parent. Any panel named in the
			// table must itself be a built control, or the indexer throws.
			string panel = panels.GetValueOrDefault(control.gameObject.name.Split(' ')[0]);
			control.transform.parent = panel == null ? null : controls[panel].transform;
		}
		// Controls start visible, so the pause screen is the one panel hidden here.
		ui.PauseScreen.IsVisible = false;
	}

	static T Control<T>(string name, Dictionary<string, dfControl> controls) where T : dfControl, new()
	{
		T control = new GameObject(name).AddComponent<T>();
		// Keyed by object name so that the parenting pass can find each panel by name.
		controls[name] = control;
		return control;
	}
}
