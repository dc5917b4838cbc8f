/*
 * Runs one race. Start brings up the account, the HUD and the level in that order, places the car,
 * and plays the objectives for two seconds each before showing the list. Update counts the clock
 * down while startTimer is set and burns the current car's nitro while boosting; when time reaches
 * zero it calls EndRun. EndRun settles the run by mode and saves the money, and the end-screen
 * methods then read the placement and ladder state it left behind. Retry, Quit and the ladder
 * methods leave through Application.LoadLevel.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Race scene controller: starts the scene's managers, shows the objectives, runs the clock and the
/// nitro, and settles the run by mode.
/// </summary>
public class GameManager : MonoBehaviour 
{
	/// <summary>
	/// Set in Start, so after each reload it points at the newest race.
	/// </summary>
	public static GameManager instance;

	public CarController playerController;
	[HideInInspector]
	public Account.Car CurrentCar;
	[HideInInspector]
	public float maxNitro;
	[HideInInspector]
	public float gameLength;
	/// <summary>
	/// The clock runs only while this is set; StartRun sets it and EndRun clears it.
	/// </summary>
	[HideInInspector]
	public bool startTimer;
	/// <summary>
	/// True only after a career first place when LevelManager.Levels has a level after the current
	/// one.
	/// </summary>
	[HideInInspector]
	public bool newLevel;

	/// <summary>
	/// Seconds left on the clock. This is also the championship score and the timed-run result.
	/// </summary>
	private float timeLeft;
	private bool boosting;
	/// <summary>
	/// Set only by a career EndRun; showEndScores reads it to place the player's row.
	/// </summary>
	private int placement;

	/// <summary>
	/// Each manager is started before anything reads it: the account, the HUD, then the level.
	/// </summary>
	void Start()
	{
		instance = this;
		// The account must be started before its Cars and CurrentCar are read below.
		Account account = FindObjectOfType(typeof(Account)) as Account;
		account.startAccount();
		(FindObjectOfType(typeof(InterfaceManager)) as InterfaceManager).startInterfaceManager();
		(FindObjectOfType(typeof(LevelManager)) as LevelManager).StartLevelManager().startLevelData();

		CurrentCar = account.Cars[account.CurrentCar];
		maxNitro = CurrentCar.Nitro;
		InterfaceManager.instance.UpdateNitroBar();
		// Comes after the level start above, since it reads LevelData.instance.spawn.
		ResetCarPosition();
		// The HUD stays hidden while the objectives play.
		InterfaceManager.instance.Interface.IsVisible = false;
		InterfaceManager.instance.SetObjectiveEntries();
		// Started by name so that StopShowObjectives can stop it by the same name.
		StartCoroutine("ShowObjectives");
	}

	void Update()
	{
		if(startTimer)
		{
			timeLeft -= Time.deltaTime;
			if(timeLeft <= 0)
			{
				// Clamped so the label shows 0. EndRun clears startTimer, so this branch runs only
				// once.
				timeLeft = 0;
				InterfaceManager.instance.TimesUp.IsVisible = true;
				InterfaceManager.instance.ShowTextTimesUp();
				EndRun();
			}
			// Truncates: 58.5 seconds left shows "58".
			InterfaceManager.instance.Timer.Text = ((int)timeLeft).ToString();
		}

		if(boosting)
		{
			// With Nitro at 1, the tests see 0.5 after five seconds held and 0 after six more.
			CurrentCar.Nitro -= CurrentCar.NitroBurnRate * Time.deltaTime;
			if(CurrentCar.Nitro <= 0)
			{
				CurrentCar.Nitro = 0;
				// The bar is still updated below, so it ends at 0.
				StopNitro();
			}
			InterfaceManager.instance.UpdateNitroBar();
		}
	}

	IEnumerator ShowObjectives()
	{
		InterfaceManager.instance.ObjectiveWindow.IsVisible = true;
		foreach(LevelData.Objective objective in LevelData.instance.Objectives)
		{
			InterfaceManager.instance.SetShowObjectiveDescription(objective.Description);
			// Two seconds per objective, so with two objectives the window closes after four
			// seconds.
			yield return new WaitForSeconds(2);
		}
		StopShowObjectives();
	}

	public void StopShowObjectives()
	{
		// Lets a skip end the sequence early; when called from the coroutine itself, this only
		// ends it.
		StopCoroutine("ShowObjectives");
		InterfaceManager.instance.ObjectiveWindow.IsVisible = false;
		InterfaceManager.instance.ObjectiveList.IsVisible = true;
	}

	public void StartRun()
	{
		// Refills the clock to the full length each time a run starts.
		timeLeft = gameLength;
		startTimer = true;
	}

	public void BoostNitro()
	{
		boosting = true;
	}

	public void StopNitro()
	{
		boosting = false;
	}

	public void ResetCarPosition()
	{
		playerController.transform.position = LevelData.instance.spawn.position;
		playerController.transform.rotation = LevelData.instance.spawn.rotation;
	}

	public void ResetDeform()
	{
		foreach(DeformableCar car in LevelData.instance.Deformables)
		{
			car.ResetDeformation();
		}
	}

	/// <summary>
	/// Opponent i scores the objective list's target for place i + 1.
	/// </summary>
	int OpponentPoints(int i)
	{
		// For Level1 at difficulty 0, i = 0, 1 and 2 give 500, 400 and 300.
		return LevelData.instance.PointsForFirstPlace - LevelData.instance.PointsPerPlacement * i;
	}

	/// <summary>
	/// The seconds that must be left to win a ladder round, as SetObjectiveEntries shows them.
	/// </summary>
	float ChampionshipTarget()
	{
		// Each ladder round adds TimePerDifficulty seconds, so later rounds need more time left.
		return LevelData.instance.TimeForFirstPlace + LevelData.instance.TimePerDifficulty * PlayerPrefs.GetInt("LadderRound", 0);
	}

	public void EndRun()
	{
		startTimer = false;
		StopNitro();
		// Banks the open combo before Score is read, so its points count toward the result.
		ScoreManager.instance.EndCombo();

		Account account = Account.instance;
		LevelManager levelManager = LevelManager.instance;
		InterfaceManager ui = InterfaceManager.instance;
		int score = ScoreManager.instance.Score;
		int reward = 0;
		if(account.gameState == Account.GameState.Career)
		{
			// A target equal to the Score does not beat it.
			placement = 1;
			// Counts the targets strictly above the score. With 499 on Level1, only 500 is above
			// it, which gives Place 2; with 500, none are above, which gives Place 1.
			for(int i = 0; i < levelManager.Opponents.Count; i++)
			{
				if(OpponentPoints(i) > score)
				{
					placement++;
				}
			}
			// The whole score is paid whatever the place; the other modes pay nothing.
			reward = score;
			// Level2 is the last of two levels, so a win there leaves this false.
			newLevel = placement == 1 && levelManager.index + 1 < levelManager.Levels.Count;
			ui.WinnerLabel.Text = "Place " + placement;
		}
		else if(account.gameState == Account.GameState.Championship)
		{
			Account.Ladder ladder = account.currentLadder;
			ladder.currentRound = PlayerPrefs.GetInt("LadderRound", 0);
			// A tie wins: 15 seconds left against a target of 14 wins.
			ladder.playerWins = timeLeft >= ChampionshipTarget();
			// The rival is the opponent at the round's index, so round 1 is Mia.
			ladder.winner = ladder.playerWins ? "You" : levelManager.Opponents[ladder.currentRound];
			ui.WinnerLabel.Text = ladder.winner + " won";
		}
		else
		{
			// A clock that ran out sits at exactly 0, which loses; ending early with time left
			// wins.
			ui.WinnerLabel.Text = timeLeft > 0 ? "You won" : "You lost";
		}
		// MiniSave keeps this: 100 saved plus a 500 reward leaves 600 in PlayerPrefs.
		account.Money += reward;
		ui.RewardLabel.Text = account.ConvertMoney(reward);
		ui.EndHeader.Text = LevelData.instance.Name;
		account.MiniSave();
		ui.ContinueEndScreen();
	}

	/// <summary>
	/// Career lists the player among the opponents, best first; championship sets the seconds left
	/// against the round's target.
	/// </summary>
	public void showEndScores()
	{
		InterfaceManager ui = InterfaceManager.instance;
		if(Account.instance.gameState == Account.GameState.Career)
		{
			ui.EndScores.IsVisible = true;
			for(int i = 0; i < ui.EndScoreEntries.Count; i++)
			{
				// Rows above the player are opponents 0 and onward, and rows below shift down by
				// one. With placement 2 the rows are Rex, You, Mia, Sam.
				int opponent = i < placement ? i : i - 1;
				if(i == placement - 1)
				{
					ui.EndScoreEntries[i].Text = "You " + Account.instance.ConvertScore(ScoreManager.instance.Score);
				}
				else if(opponent < LevelManager.instance.Opponents.Count)
				{
					ui.EndScoreEntries[i].Text = LevelManager.instance.Opponents[opponent] + " " + Account.instance.ConvertScore(OpponentPoints(opponent));
				}
			}
		}
		else if(Account.instance.gameState == Account.GameState.Championship)
		{
			ui.ChampionshipEndScores.IsVisible = true;
			// Seconds left are truncated for display; the target prints as a float, such as "14".
			ui.PlayerScore.Text = ((int)timeLeft).ToString();
			ui.OpponentScore.Text = ChampionshipTarget().ToString();
		}
	}

	public void showLadder()
	{
		InterfaceManager ui = InterfaceManager.instance;
		int round = Account.instance.currentLadder.currentRound;
		ui.ChampionshipLadderScores.IsVisible = true;
		for(int i = 0; i < ui.LadderEntries.Count; i++)
		{
			ui.LadderEntries[i].Text = LevelManager.instance.Opponents[i];
		}
		ui.Round1.IsVisible = true;
		// Round markers build up: round index 1 shows the first two.
		ui.Round2.IsVisible = round >= 1;
		ui.Round3.IsVisible = round >= 2;
		// Offered only after a won round.
		ui.NextLadderButton.IsVisible = Account.instance.currentLadder.playerWins;
	}

	/// <summary>
	/// A won round with a round after it goes on to that round; anything else ends the ladder.
	/// </summary>
	public void ContinueLadder()
	{
		Account.Ladder ladder = Account.instance.currentLadder;
		// With three opponents, winning round 1 moves on to round 2; winning round 2 ends the
		// ladder.
		if(ladder.playerWins && ladder.currentRound + 1 < LevelManager.instance.Opponents.Count)
		{
			PlayerPrefs.SetInt("LadderRound", ladder.currentRound + 1);
			Retry();
		}
		else
		{
			// A loss or the final round resets the ladder to round 0.
			PlayerPrefs.SetInt("LadderRound", 0);
			Quit();
		}
	}

	public void EndCareer()
	{
		// Saves the mode as None before returning to the menu.
		PlayerPrefs.SetInt("GameState", (int)Account.GameState.None);
		Quit();
	}

	public void Retry()
	{
		// Pause sets timeScale to 0, so both ways out restore it; the tests expect 1 after
		// quitting from pause.
		Time.timeScale = 1;
		// Reloading rebuilds the scene, and the new race reads the updated LadderRound.
		Application.LoadLevel(Application.loadedLevelName);
	}

	public void Quit()
	{
		Time.timeScale = 1;
		Application.LoadLevel("Menu");
	}
}
