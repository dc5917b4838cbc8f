/*
 * Checks a running race: level and mode setup, the objective sequence, touch driving, nitro,
 * combos, pause and ads. Input goes through the ui's handlers and Input.Hold, and Wait advances
 * frames of 1/60 second.
 */
using UnityEngine;
using AdmobAdLib;
using Xunit;

public class RaceTests : Game
{
	/// <summary>
	/// Holds Escape for six frames and then releases it, so it counts as one press.
	/// </summary>
	static void TapEscape()
	{
		Input.Hold(KeyCode.Escape, true);
		Wait(0.1f);
		Input.Hold(KeyCode.Escape, false);
	}

	[Fact]
	public void StartingARaceSetsUpTheSavedLevelAndMode()
	{
		PlayerPrefs.SetString("selectedLevel", "Level2");
		PlayerPrefs.SetInt("GameState", (int)Account.GameState.Career);
		PlayerPrefs.SetInt("Difficulty", 2);
		Load("Race");
		Assert.False(LevelManager.instance.Levels[0].thisLevel.activeSelf);
		Assert.True(LevelManager.instance.Levels[1].thisLevel.activeSelf);
		Assert.True(LevelData.instance.CareerObjects.activeSelf);
		Assert.False(LevelData.instance.ChampionshipObjects.activeSelf);
		Assert.Equal(60, GameManager.instance.gameLength);
		Assert.False(ui.Interface.IsVisible || ui.EndScreen.IsVisible || ui.ObjectiveList.IsVisible);
		Assert.Equal(LevelData.instance.spawn.position, car.transform.position);
		// Loading a race leaves RateCounter unchanged.
		Assert.Equal(0, PlayerPrefs.GetInt("RateCounter"));

		Assert.Equal("Smash the fences!", ui.ObjectiveDescription.Text);
		Wait(2.1f);
		// Each objective shows for two seconds.
		Assert.Equal("Collect the checkpoints!", ui.ObjectiveDescription.Text);
		Wait(2);
		Assert.False(ui.ObjectiveWindow.IsVisible);
		Assert.True(ui.ObjectiveList.IsVisible);
		Assert.Equal("Score 1000 Points", ui.ObjectiveEntries[0].Text);
		Assert.Equal("Score 900 Points", ui.ObjectiveEntries[1].Text);
		// The clock waits until the list is closed.
		Assert.False(GameManager.instance.startTimer);

		ui.CloseObjectivesList();
		Assert.True(ui.Interface.IsVisible);
		Wait(1.5f);
		// 60 minus 1.5 leaves 58.5, shown truncated.
		Assert.Equal("58", ui.Timer.Text);
	}

	[Fact]
	public void TouchButtonsDriveTheCarOnlyWhileTheClockRuns()
	{
		PlayerPrefs.SetInt("GameState", (int)Account.GameState.Career);
		Load("Race");
		ui.ThrottlePressed();
		// Ignored before the clock starts.
		Assert.False(ui.GasButtonPressed);
		ui.SkipShowObjectives();
		ui.CloseObjectivesList();

		ui.ThrottlePressed();
		ui.RightPressed();
		Wait(0.5f);
		Assert.InRange(car.motorInput, 0.95f, 1);
		Assert.InRange(car.steerInput, 0.45f, 0.55f);
		ui.RightReleased();
		ui.LeftPressed();
		Wait(1 / 60f);
		// One frame of left from about 0.5 is expected to land just below zero, near -1/60.
		Assert.InRange(car.steerInput, -0.02f, -0.01f);

		ui.ThrottleReleased();
		ui.LeftReleased();
		ui.BrakePressed();
		Wait(0.5f);
		Assert.InRange(car.motorInput, -1, -0.95f);
		Assert.Equal(0, car.steerInput);
	}

	[Fact]
	public void NitroBurnsWhileHeldAndStopsEmpty()
	{
		Race(Account.GameState.Career);
		ui.NitroPressed();
		Wait(5);
		// The Hatchback's Nitro of 1 halves in five seconds held, and the bar shows the same 0.5.
		Assert.Equal(0.5f, GameManager.instance.CurrentCar.Nitro, 2);
		Assert.Equal(0.5f, ui.Nitro.Value, 2);
		ui.NitroReleased();
		Wait(1);
		Assert.Equal(0.5f, GameManager.instance.CurrentCar.Nitro, 2);
		ui.NitroPressed();
		Wait(6);
		// Six more seconds burns the last 0.5 and stops at 0.
		Assert.Equal(0, GameManager.instance.CurrentCar.Nitro);
		Assert.Equal(0, ui.Nitro.Value);
	}

	[Fact]
	public void CombosAreBankedTenSecondsAfterTheLastGain()
	{
		Race(Account.GameState.Career);
		ScoreManager score = ScoreManager.instance;
		score.GiveComboScore(0);
		Assert.False(ui.ComboScore.IsVisible);
		score.ScoreEarned(200, "crash");
		Wait(6);
		score.ScoreEarned(100, "jump");
		score.GiveComboScore(50);
		Assert.Equal("350", ui.C_Score.Text);
		// 350 is 200 + 100 + 50, and two gains give a multiplier of 2.
		Assert.Equal("2", ui.C_Multiplier.Text);
		Assert.True(ui.Text_Multiplier.IsVisible);
		Wait(9.9f);
		Assert.Equal(0, score.Score);
		Wait(0.2f);
		// Banked ten seconds after the last gain: 350 times 2 is 700.
		Assert.Equal(700, score.Score);
		Assert.Equal("700", ui.Score.Text);
		Assert.True(ui.ComboEnded.IsVisible && ui.Text_Combo.IsVisible);
		Assert.Equal("700", ui.ComboEndText.Text);
		Wait(3);
		Assert.False(ui.ComboEnded.IsVisible);
		score.GiveDirectScore(5);
		// Direct score adds at once, outside any combo.
		Assert.Equal(705, score.Score);
	}

	[Fact]
	public void PauseOpensOncePerPressWhileTheClockRuns()
	{
		PlayerPrefs.SetInt("GameState", (int)Account.GameState.Career);
		Load("Race");
		TapEscape();
		// Escape does nothing before the clock starts.
		Assert.False(ui.PauseScreen.IsVisible);
		ui.SkipShowObjectives();
		ui.CloseObjectivesList();

		TapEscape();
		Assert.True(ui.PauseScreen.IsVisible && ui.ObjectiveList.IsVisible);
		// Pause freezes time, and closing it restores a time scale of 1.
		Assert.Equal(0, Time.timeScale);
		TapEscape();
		Assert.False(ui.PauseScreen.IsVisible);
		Assert.Equal(1, Time.timeScale);

		ui.OpenPause();
		car.transform.position = new Vector3(5, 5, 5);
		ui.Unstuck();
		Assert.Equal(LevelData.instance.spawn.position, car.transform.position);
		Assert.False(ui.PauseScreen.IsVisible);
		ui.OpenPause();
		ui.QuitConfirm();
		Assert.True(ui.QuitConfirmScreen.IsVisible);
		ui.Quit();
		Wait(0);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ShowAdAsksForAnInterstitialUnlessAdsWereRemoved()
	{
		Load("Race");
		int asked = AdmobAd.Instance().interstitialsRequested;
		ui.ShowAd();
		Assert.Equal(asked + 1, AdmobAd.Instance().interstitialsRequested);
		PlayerPrefs.SetInt("Ads", 1);
		ui.ShowAd();
		// AdmobAd is one instance for the whole process, so the count is compared with its value
		// at the start; with the Ads value at 1, no interstitial is asked for.
		Assert.Equal(asked + 1, AdmobAd.Instance().interstitialsRequested);
	}
}
