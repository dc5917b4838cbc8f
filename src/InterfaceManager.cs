/*
 * Drives the in-game HUD and menu screens, and turns on-screen button presses into vehicle input.
 * startInterfaceManager must run first: it publishes the static instance other scripts call, hides
 * the overlay panels and sets each pop-up text's grow tween to run from its authored size to ten
 * times that size. The button handlers only set flags, and Update reads them each frame to ease
 * motorInput and steerInput on GameManager's player controller. The other handlers forward menu
 * actions to GameManager and show or hide panels. Pause works by setting Time.timeScale to zero
 * and back to one.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class InterfaceManager : MonoBehaviour 
{
	/// <summary>
	/// Set by startInterfaceManager, and ScoreManager reaches this object through it, so it is null
	/// until that call.
	/// </summary>
	public static InterfaceManager instance;

	[HideInInspector]
	public bool GasButtonPressed;
	[HideInInspector]
	public bool BrakeButtonPressed;
	 [HideInInspector]
	public bool LeftButtonPressed;
	 [HideInInspector]
	public bool RightButtonPressed;
	/// <summary>
	/// Once set, Update eases steering back to center every frame until a direction button is
	/// pressed again.
	/// </summary>
	bool resetSteering;

	public dfSprite Interface;
	public dfLabel ComboScore;
	public dfLabel C_Score;
	public dfLabel C_Multiplier;
	public dfLabel Score;
	public dfLabel ComboEnded;
	public dfLabel ComboEndText;
	public dfProgressBar Nitro;
	public Steering steering;

	public dfSprite ObjectiveWindow;
	public dfLabel ObjectiveDescription;
	public dfSprite ObjectiveList;
	public dfButton CloseObjectiveList;
	public List<dfLabel> ObjectiveEntries = new List<dfLabel>();
	public dfLabel TimedRunObjective;
	public dfLabel Timer;
	public dfLabel TimesUp;

	public dfSprite PauseScreen;
	public dfSprite LoadingScreen;
	public GameObject HouseAd;
	public dfSprite QuitConfirmScreen;
	public dfButton PauseRetry;


	public dfSprite EndScreen;
	public dfLabel WinnerLabel;
	public dfLabel EndHeader;
	public dfLabel RewardLabel;
	public dfButton RetryButton;
	public dfSprite EndScores;
	public dfSprite ScoreSelection;
	public List<dfLabel> EndScoreEntries = new List<dfLabel>();
	public dfButton NextScoreButton;
	public dfButton EndCareerButton;
	public dfLabel Header;
	private bool showTotalScores = true;

	public dfSprite ChampionshipEndScores;
	public dfSprite ChampionshipLadderScores;
	public dfSprite Round1;
	public dfSprite Round2;
	public dfSprite Round3;
	public dfLabel PlayerScore;
	public dfLabel OpponentScore;
	public dfButton NextLadderButton;
	public List<dfLabel> LadderEntries = new List<dfLabel>();

	public dfSprite Text_Multiplier;
	public dfSprite Text_ObjectiveComplete;
	public dfSprite Text_Combo;
	public dfSprite Text_LevelUnlocked;
	public dfSprite Text_TimesUp;

	public void startInterfaceManager()
	{
		instance = this;

		ComboScore.IsVisible = false;
		ComboEnded.IsVisible = false;
		ObjectiveWindow.IsVisible = false;
		ObjectiveList.IsVisible = false;
		TimesUp.IsVisible = false;
		EndScreen.IsVisible = false;
		EndScores.IsVisible = false;
		LoadingScreen.IsVisible = false;
		QuitConfirmScreen.IsVisible = false;
		ChampionshipEndScores.IsVisible = false;
		ChampionshipLadderScores.IsVisible = false;
		EndScores.IsVisible = false;

		// Each pop-up grows from its authored size to ten times that size; showText resets Size to
		// StartValue before playing, so every showing starts from the same size.
		Text_Multiplier.GetComponent<dfTweenVector2>().StartValue = Text_Multiplier.Size;
		Text_Multiplier.GetComponent<dfTweenVector2>().EndValue = Text_Multiplier.Size * 10;

		Text_ObjectiveComplete.GetComponent<dfTweenVector2>().StartValue = Text_ObjectiveComplete.Size;
		Text_ObjectiveComplete.GetComponent<dfTweenVector2>().EndValue = Text_ObjectiveComplete.Size * 10;

		Text_Combo.GetComponent<dfTweenVector2>().StartValue = Text_Combo.Size;
		Text_Combo.GetComponent<dfTweenVector2>().EndValue = Text_Combo.Size * 10;

		Text_LevelUnlocked.GetComponent<dfTweenVector2>().StartValue = Text_LevelUnlocked.Size;
		Text_LevelUnlocked.GetComponent<dfTweenVector2>().EndValue = Text_LevelUnlocked.Size * 10;

		Text_TimesUp.GetComponent<dfTweenVector2>().StartValue = Text_TimesUp.Size;
		Text_TimesUp.GetComponent<dfTweenVector2>().EndValue = Text_TimesUp.Size * 10;
	}
		


	
	/// <summary>
	/// Escape calls OpenPause once, the frame it goes down, and OpenPause toggles.
	/// </summary>
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
			{
				OpenPause ();
			}

		// Touch flags are applied only in builds and only while the run timer is going, so in the
		// editor the controller's input is left untouched here.
		if(!Application.isEditor && GameManager.instance.startTimer)
		{
			// Gas eases motorInput toward 1 at a rate of deltaTime*10, so at 50 fps each frame
			// closes about a fifth of the gap; letting go drops any forward value straight to 0.
			if(GasButtonPressed)
			{
				GameManager.instance.playerController.motorInput = Mathf.Lerp(GameManager.instance.playerController.motorInput, 1, Time.deltaTime * 10);
			}
			else if(!GasButtonPressed && GameManager.instance.playerController.motorInput > 0)
			{
				GameManager.instance.playerController.motorInput = 0;
			}

			// Brake is checked after gas, so with both held the brake lerp runs last and pulls the
			// value toward -1 in the same frame.
			if(BrakeButtonPressed)
			{
				GameManager.instance.playerController.motorInput = Mathf.Lerp(GameManager.instance.playerController.motorInput, -1, Time.deltaTime * 10);
			}
			else if(!BrakeButtonPressed && GameManager.instance.playerController.motorInput < 0)
			{
				GameManager.instance.playerController.motorInput = 0;
			}

			// Turning right from a left-leaning value first snaps to 0, then grows by 1 per
			// second; the < 1 check happens before adding, so the value can pass 1 by at most one
			// frame's step.
			if(RightButtonPressed && GameManager.instance.playerController.steerInput < 1)
			{
				if(GameManager.instance.playerController.steerInput < 0)
				{
					GameManager.instance.playerController.steerInput = 0;
				}
				GameManager.instance.playerController.steerInput += Time.deltaTime * 1;
				resetSteering = false;
			}
			if(LeftButtonPressed && GameManager.instance.playerController.steerInput > -1)
			{
				if(GameManager.instance.playerController.steerInput > 0)
				{
					GameManager.instance.playerController.steerInput = 0;
				}
				GameManager.instance.playerController.steerInput -= Time.deltaTime * 1;
				resetSteering = false;
			}
			
			// Centering starts only when neither direction is held and the wheel is off center.
			if(!RightButtonPressed && !LeftButtonPressed && GameManager.instance.playerController.steerInput !=0)
			{
				resetSteering = true;
			}

			// Centering moves the value back at 1.5 per second, clamping at 0 if it would cross,
			// then snaps anything within ±0.2 to 0. Example: 0.5 at deltaTime 0.02 becomes 0.47,
			// while 0.15 is reduced and then zeroed by the dead zone.
			if(resetSteering)
			{
				if(GameManager.instance.playerController.steerInput*10 < -1)
				{
					GameManager.instance.playerController.steerInput += Time.deltaTime * 1.5f;

					if(GameManager.instance.playerController.steerInput > 0)
					{
						GameManager.instance.playerController.steerInput = 0;
					}
				}
				if(GameManager.instance.playerController.steerInput*10 > 1)
				{
					GameManager.instance.playerController.steerInput -= Time.deltaTime * 1.5f;

					if(GameManager.instance.playerController.steerInput < 0)
					{
						GameManager.instance.playerController.steerInput = 0;
					}
				}
				if(GameManager.instance.playerController.steerInput*10 > -2  &&  GameManager.instance.playerController.steerInput*10 < 2)
				{
					GameManager.instance.playerController.steerInput = 0;
				}

			}
		}
	}
	/// <summary>
	/// Resets the car through GameManager and closes pause so the time scale returns to 1.
	/// </summary>
	public void Unstuck()
	{
		GameManager.instance.ResetCarPosition ();
		ClosePause ();
	}
	
	public void UpdateNitroBar()
	{
		// The bar shows Nitro as a share of maxNitro: with maxNitro 100 and Nitro 25, div is 75
		// and Value is 1 - 0.75 = 0.25.
		float div = GameManager.instance.maxNitro - GameManager.instance.CurrentCar.Nitro;
		Nitro.Value = 1 - (div/GameManager.instance.maxNitro);
	}

	public void ShowAd()
	{
		// A nonzero Ads preference makes this return before any ad is set up.
		if (Convert.ToBoolean(PlayerPrefs.GetInt("Ads")))
						return;
		AdmobAdLib.AdmobAd.Instance().Init("ADMOB_INTERSTITIAL_AD_UNIT_ID");
		AdmobAdLib.AdmobAd.Instance ().LoadInterstitialAd ();
	}

	public void ShowLadder()
	{
		GameManager.instance.showLadder ();
	}

	/// <summary>
	/// The first call shows the end scores; the flag is private and only cleared here, so every
	/// later call on this object retries instead.
	/// </summary>
	public void ShowTotalScores()
	{
		if(showTotalScores)
		{
			GameManager.instance.showEndScores ();
			showTotalScores = false;
		}
		else
		{
			Retry();
		}
	}

	public void ContinueLadder()
	{
		GameManager.instance.ContinueLadder ();
	}

	public void EndCareer()
	{
		GameManager.instance.EndCareer ();
	}



	public void ShowEndScreen()
	{
		ObjectiveList.IsVisible = true;

	}

	public void ShowLevelUnlocked()
	{
		ShowTextLevelUnlocked ();
	}

	/// <summary>
	/// Asks GameManager to retry, then hides the end, objective list and ladder panels.
	/// </summary>
	public void Retry()
	{
		GameManager.instance.Retry ();
		EndScreen.IsVisible = false;
		ObjectiveList.IsVisible = false;
		ChampionshipLadderScores.IsVisible = false;
	}

	public void QuitConfirm()
	{
		QuitConfirmScreen.IsVisible = true;
	}

	public void CloseQuitConfirm()
	{
		QuitConfirmScreen.IsVisible = false;
	}

	public void Quit()
	{
		GameManager.instance.Quit ();
		EndScreen.IsVisible = false;
		ObjectiveList.IsVisible = false;
		PauseScreen.IsVisible = false;
		QuitConfirmScreen.IsVisible = false;
	}
	
	/// <summary>
	/// The level after the last is the first.
	/// </summary>
	public void NextLevel()
	{
		// With three levels and index 2, (2+1)%3 is 0, so Levels[0]'s name is stored under
		// selectedLevel, the key StartLevelManager reads.
		PlayerPrefs.SetString ("selectedLevel", LevelManager.instance.Levels [(LevelManager.instance.index+1) % LevelManager.instance.Levels.Count].LevelName);
		GameManager.instance.Retry ();
		EndScreen.IsVisible = false;
		ObjectiveList.IsVisible = false;
	}

	public void ContinueEndScreen()
	{
		EndScreen.IsVisible = true;
		// The level-unlocked pop-up plays only when GameManager flags a new level.
		if(GameManager.instance.newLevel)
		{
			ShowLevelUnlocked();
		}
	}


	public void SetShowObjectiveDescription(string text)
	{
		ObjectiveDescription.Text = text + "!";
	}

	public void SkipShowObjectives()
	{
		GameManager.instance.StopShowObjectives ();
	}

	public void SetObjectiveEntries()
	{
		// In career, entry i shows PointsForFirstPlace minus i placement steps, so 1000 and 200
		// give 1000, 800, 600; SetCareer must already have set PointsForFirstPlace. Championship
		// and timed runs hide every entry and show TimedRunObjective instead.
		for(int i = 0; i < ObjectiveEntries.Count; i ++)
		{
			if(Account.instance.gameState == Account.GameState.Career)
			{
				ObjectiveEntries[i].Text = "Score " + (LevelData.instance.PointsForFirstPlace - LevelData.instance.PointsPerPlacement * i) + " Points";
			}
			else if(Account.instance.gameState == Account.GameState.Championship || Account.instance.gameState == Account.GameState.TimedRun)
			{
				ObjectiveEntries[i].IsVisible = false;
			}
		}

		if(Account.instance.gameState == Account.GameState.Championship || Account.instance.gameState == Account.GameState.TimedRun)
		{
			TimedRunObjective.IsVisible = true;
			if(Account.instance.gameState == Account.GameState.Championship)
			{
				int ladderRound = PlayerPrefs.GetInt("LadderRound",0);

				// The target grows with the saved ladder round, on top of the difficulty
				// SetChampionship already folded into TimeForFirstPlace: 10 + 5*2 gives 20 seconds
				// in round 2.
				float timeToWin = LevelData.instance.TimeForFirstPlace + LevelData.instance.TimePerDifficulty * ladderRound;
				TimedRunObjective.Text = "Complete with " + timeToWin +" seconds or more left to defeat your opponent!"; 
			}
			else
			{
				TimedRunObjective.Text = "Collect all checkpoints before the time runs out!";
			}
		}
		else
		{
			TimedRunObjective.IsVisible = false;
		}

	}

	/// <summary>
	/// One close button serves both the pause menu and the pre-run objective list: while paused it
	/// resumes, otherwise it reveals the HUD and starts the run.
	/// </summary>
	public void CloseObjectivesList()
	{
		if(PauseScreen.IsVisible)
		{
			ClosePause();
		}
		else
		{
			ObjectiveList.IsVisible = false;
			Interface.IsVisible = true;
			GameManager.instance.StartRun();
		}
	}



	
	public void SetCombo(int comboScore, int multiplier)
	{
		ComboScore.IsVisible = true;
		C_Score.Text = comboScore.ToString ();
		C_Multiplier.Text = multiplier.ToString ();
	}
	
	public void EndCombo(int score)
	{
		ComboScore.IsVisible = false;
		// The coroutine is started by name so it can be stopped by name; stopping it first means a
		// combo ending within three seconds of the last one restarts the timer instead of hiding
		// the new total early.
		StopCoroutine ("CloseComboEndText");
		ComboEnded.IsVisible = true;
		ComboEndText.Text = score.ToString ();
		StartCoroutine ("CloseComboEndText");
		ShowTextCombo ();
		SetScore ();
	}
	
	IEnumerator CloseComboEndText()
	{
		// WaitForSeconds counts scaled time, so while paused (timeScale 0) the label stays up.
		yield return new WaitForSeconds (3);
		ComboEnded.IsVisible = false;
	}

	public void SetScore()
	{
		Score.Text = ScoreManager.instance.Score.ToString ();
	}
	public void EndRun()
	{
		ClosePause ();
		GameManager.instance.EndRun ();
	}





	/// <summary>
	/// Pressing while paused closes the pause, otherwise opens it; when the timer is not running it
	/// does nothing. Opening also shows the objective list and the house ad, and freezes scaled
	/// time.
	/// </summary>
	public void OpenPause()
	{

		if(GameManager.instance.startTimer)
		{
			if(PauseScreen.IsVisible)
			{
				ClosePause();
			}
			else
			{
				// In championship the pause screen's retry button is hidden.
				if(Account.instance.gameState == Account.GameState.Championship)
				{
					PauseRetry.IsVisible = false;
				}
				ObjectiveList.IsVisible = true;
				PauseScreen.IsVisible = true;
				HouseAd.SetActive(true);
				Time.timeScale = 0.0f;
			}
		}
	}
	public void ClosePause()
	{
		ObjectiveList.IsVisible = false;
		PauseScreen.IsVisible = false;
		HouseAd.SetActive(false);
		Time.timeScale = 1.0f;
	}

	public void ShowTextMultiplier()
	{
		// Each pop-up plays through showText, and calls are not stopped first, so several can run
		// at once.
		StartCoroutine ("showText", Text_Multiplier);
	}
	
	public void ShowTextObjectiveComplete()
	{
		StartCoroutine ("showText", Text_ObjectiveComplete);
	}
	
	public void ShowTextCombo()
	{
		StartCoroutine ("showText", Text_Combo);
	}

	public void ShowTextLevelUnlocked()
	{
		StartCoroutine ("showText", Text_LevelUnlocked);
	}

	public void ShowTextTimesUp()
	{
		StartCoroutine ("showText", Text_TimesUp);
	}
	
	/// <summary>
	/// Makes the sprite fully opaque at its tween start size and plays the grow. It then waits one
	/// second past the tween length, fades and hides the sprite if it has a dfTweenFloat; without
	/// one the sprite stays visible.
	/// </summary>
	IEnumerator showText(dfSprite sprite)
	{
		dfTweenVector2 sizeEffect = sprite.gameObject.GetComponent<dfTweenVector2>();
		sprite.Opacity = 1;
		sprite.Size = sizeEffect.StartValue;
		sprite.IsVisible = true;
		sizeEffect.Play();
		yield return new WaitForSeconds(1 + sizeEffect.Length);
		dfTweenFloat opacityEffect = sprite.gameObject.GetComponent<dfTweenFloat>();
		if(opacityEffect != null)
		{
		opacityEffect.Play();
		yield return new WaitForSeconds(opacityEffect.Length);
		sprite.IsVisible = false;
		}
	}


	/// <summary>
	/// Button handlers change their flags only while the timer runs, and Update reads those flags
	/// each frame.
	/// </summary>
	public void ThrottlePressed()
	{
		if(GameManager.instance.startTimer)
		{
			GasButtonPressed = true;
		}
	}

	public void ThrottleReleased()
	{
		if(GameManager.instance.startTimer)
		{
			GasButtonPressed = false;
		}
	}

	public void BrakePressed()
	{
		if(GameManager.instance.startTimer)
		{
			BrakeButtonPressed = true;
		}
	}

	public void BrakeReleased()
	{
		if(GameManager.instance.startTimer)
		{
			BrakeButtonPressed = false;
		}
	}

	public void LeftPressed()
	{
		if(GameManager.instance.startTimer)
		{
			LeftButtonPressed = true;
		}
	}

	public void LeftReleased()
	{
		if(GameManager.instance.startTimer)
		{
			LeftButtonPressed = false;
		}
	}

	public void RightPressed()
	{
		if(GameManager.instance.startTimer)
		{
			RightButtonPressed = true;
		}
	}
	
	public void RightReleased()
	{
		if(GameManager.instance.startTimer)
		{
			RightButtonPressed = false;
		}
	}

	/// <summary>
	/// Nitro goes straight to GameManager rather than through a flag.
	/// </summary>
	public void NitroPressed()
	{
		if(GameManager.instance.startTimer)
		{
			GameManager.instance.BoostNitro();
		}
	}

	public void NitroReleased()
	{
		if(GameManager.instance.startTimer)
		{
			GameManager.instance.StopNitro();
		}
	}
}
