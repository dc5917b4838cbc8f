/*
 * Keeps the player's saved profile in PlayerPrefs: money, objectives, ad flag, current car,
 * selected level, per-car upgrades and unlocks, session levels, difficulty and game state. Start
 * runs startAccount only when no GameManager is in the scene. startAccount publishes the static
 * instance and then loads. Start then increments a launch counter and refreshes the Garage. Save
 * writes the account and per-car keys, MiniSave writes only money, objectives and ads, and neither
 * writes the session, difficulty, game state or selected level.
 */
using UnityEngine;
using System.Collections.Generic;

public class Account : MonoBehaviour {
	/// <summary>
	/// Assigned only in startAccount, so it stays null until that runs.
	/// </summary>
	public static Account instance;
	[System.NonSerialized]
	public string selectedLevel = string.Empty;
 	public GameState gameState = GameState.None;
    public int Money;
    public bool Ads;
    public int CompletedObjectives;
    [System.NonSerialized]
    public int ObjectivesRequiredPerLevel = 5; //Amount of objectives required to advance to the next level
    [System.NonSerialized]
    public int CurrentCar;

	public List<Car> Cars = new List<Car>();
	public int PowerPerUpgrade, TorquePerUpgrade;
	public float GripPerUpgrade, NitroPerUpgrade;
	public int PricePerPower, PricePerTorque, PricePerGrip, PricePerNitro;

	public Session currentSession = new Session();
	public Ladder currentLadder = new Ladder();
	
	public int Difficulty;
	
    void Start() {
		
		// With a GameManager present, Start does nothing, so instance stays unset and no values
		// are loaded here.
		if (FindObjectOfType(typeof(GameManager)) != null) {
		}
		else {
			startAccount();
			
			//Increment # of times game is started
			int rateCounter = PlayerPrefs.GetInt("RateCounter", 0);
			PlayerPrefs.SetInt("RateCounter", rateCounter + 1);
			
			//Update garage labels based on saved values
			Garage garage = FindObjectOfType(typeof(Garage)) as Garage;
			// Runs after startAccount so the garage reads already loaded values.
			garage.startGarage();
		}
    }
	
	public void startAccount() {
		// Set before Load so other code reaching instance sees this object.
		instance = this;
		Load();
	}
	
	public void Load() {
        Money = PlayerPrefs.GetInt("Money", 0);
        CompletedObjectives = PlayerPrefs.GetInt("CompletedObjectives", 0);
        CurrentCar = PlayerPrefs.GetInt("CurrentCar", 0);
        selectedLevel = PlayerPrefs.GetString("selectedLevel", string.Empty);
		Ads = System.Convert.ToBoolean(PlayerPrefs.GetInt("Ads", 0));
        for(int z=0; z<Cars.Count; z++) {
			// Car keys are the car's Name plus a field suffix, so two cars with the same Name read
			// and write the same entries.
			Cars[z].PowerUpgrade = PlayerPrefs.GetInt(Cars[z].Name + "PowerUpgrade", 0);
			Cars[z].TorqueUpgrade = PlayerPrefs.GetInt(Cars[z].Name + "TorqueUpgrade", 0);
			Cars[z].GripUpgrade = PlayerPrefs.GetFloat(Cars[z].Name + "GripUpgrade", 0);
			Cars[z].NitroUpgrade = PlayerPrefs.GetInt(Cars[z].Name + "NitroUpgrade", 0);
			// With no saved key, the first car defaults to unlocked (1) and every later car to
			// locked (0).
			if (z == 0) { Cars[z].Unlocked = System.Convert.ToBoolean(PlayerPrefs.GetInt(Cars[z].Name + "Unlocked", 1)); }
			else { Cars[z].Unlocked = System.Convert.ToBoolean(PlayerPrefs.GetInt(Cars[z].Name + "Unlocked", 0)); }
		}
		// Adds to Levels without clearing it, so calling Load twice leaves eight entries.
		// Default for slot i is i, giving 0,1,2,3 on first launch.
		for(int i=0; i<4; i++) {
			currentSession.Levels.Add( PlayerPrefs.GetInt("CurrentSessionLevel" + i, i) );
		}
		// Default is the first session level, which is 0 on first launch after the loop above.
		currentSession.currentLevel = PlayerPrefs.GetInt("CurrentSessionCurrentLevel", currentSession.Levels[0]);
		currentSession.currentPlacement = PlayerPrefs.GetInt("CurrentSessionPlacement", 0);
		Difficulty = PlayerPrefs.GetInt("Difficulty", 0);
		// The stored int maps to the enum by position, so 0 gives None and 2 gives Career.
		gameState = (GameState)PlayerPrefs.GetInt("GameState", 0);
	}

	/// <summary>
	/// Writes only money, objectives and ads. Car upgrades and the current car keep their last
	/// fully saved values.
	/// </summary>
	public void MiniSave() {
		PlayerPrefs.SetInt("Money", Money);
        PlayerPrefs.SetInt("CompletedObjectives", CompletedObjectives);
	    PlayerPrefs.SetInt("Ads", System.Convert.ToInt32(Ads));
	}

	public void Save() {
        PlayerPrefs.SetInt("Money", Money);
        PlayerPrefs.SetInt("CompletedObjectives", CompletedObjectives);
        PlayerPrefs.SetInt("CurrentCar", CurrentCar);
        PlayerPrefs.SetInt("Ads", System.Convert.ToInt32(Ads));
        for (int z = 0; z < Cars.Count; z++) {
            PlayerPrefs.SetInt(Cars[z].Name + "PowerUpgrade", Cars[z].PowerUpgrade);
            PlayerPrefs.SetInt(Cars[z].Name + "TorqueUpgrade", Cars[z].TorqueUpgrade);
            PlayerPrefs.SetFloat(Cars[z].Name + "GripUpgrade", Cars[z].GripUpgrade);
            PlayerPrefs.SetInt(Cars[z].Name + "NitroUpgrade", Cars[z].NitroUpgrade);
            PlayerPrefs.SetInt("Money", Money);
            PlayerPrefs.SetInt(Cars[z].Name + "Unlocked", System.Convert.ToInt32(Cars[z].Unlocked));
        }
    }

	public string ConvertMoney(int money) {
		// Formatted as en-US dollars. Example: 1500 becomes "$1,500.00", then "$1,500".
		string text = money.ToString("C", new System.Globalization.CultureInfo("en-US"));
		text = text.Replace(".00", string.Empty);
		return text;
	}

	/// <summary>
	/// Example: 1500 gives "$1,500.00", then "$1,500", then "1,500".
	/// </summary>
	public string ConvertScore(int score) {
		string text = score.ToString("C", new System.Globalization.CultureInfo("en-US"));
		text = text.Replace(".00", string.Empty);
		text = text.Replace("$", string.Empty);
		return text;
	}

	[System.Serializable]
	public class Ladder {
		public int currentRound = 0;
		public List<string> Round1 = new List<string>();
		public List<string> Round2 = new List<string>();
		public List<string> Round3 = new List<string>();
		public bool playerWins = false;
		public string winner;
	}

	[System.Serializable]
	public class Session {
		public int index = 0;
		public List<int> Levels = new List<int>();
		public int currentLevel = 0;
		public int currentPlacement = 0;
	}
	
	/// <summary>
	/// Saved under the GameState key as its position, 0 to 3.
	/// </summary>
	public enum GameState {None, TimedRun, Career, Championship};
	
	[System.Serializable]
	public class Car {
		public string Name;
		public GameObject Model;
		public GameObject MenuModel;
		public int StartPower, StartTorque;
		public float Grip, Nitro;
		[System.NonSerialized]
		public float NitroBurnRate = .10F;
		public bool Unlocked;
		/// <summary>
		/// These initial 1 values are replaced in Load by the saved value, or by 0 when nothing was
		/// saved.
		/// </summary>
		public int Price, PowerUpgrade = 1, TorqueUpgrade = 1, NitroUpgrade = 1;
		public float GripUpgrade = 1;
    }
}
