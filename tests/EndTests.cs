/*
 * Checks how a race ends in each mode: the timer running out, career places and rewards, timed-run
 * wins, the end-score rows, and the ladder's paths to the next round or back to the menu. Each
 * test starts a race through Race, which skips the objectives and starts the clock, then ends it
 * by waiting or by calling EndRun.
 */
using UnityEngine;
using Xunit;

public class EndTests : Game
{
	[Fact]
	public void TimesUpEndsACareerRunAndPaysTheScore()
	{
		PlayerPrefs.SetInt("Money", 100);
		Race(Account.GameState.Career);
		ScoreManager.instance.GiveDirectScore(500);
		// The career clock is 60 seconds; the extra 0.1 makes sure the frame that reaches zero
		// runs.
		Wait(60.1f);
		Assert.True(ui.TimesUp.IsVisible && ui.Text_TimesUp.IsVisible);
		Assert.False(GameManager.instance.startTimer);
		Assert.True(ui.EndScreen.IsVisible);
		Assert.Equal("Level 1", ui.EndHeader.Text);
		Assert.Equal("Place 1", ui.WinnerLabel.Text);
		Assert.Equal("$500", ui.RewardLabel.Text);
		// 100 saved plus the 500 reward.
		Assert.Equal(600, PlayerPrefs.GetInt("Money"));
		// First place on Level1 with Level2 still ahead.
		Assert.True(ui.Text_LevelUnlocked.IsVisible);
	}

	[Fact]
	public void CareerPlaceCountsOnlyTargetsAboveTheScore()
	{
		Race(Account.GameState.Career);
		ScoreManager.instance.GiveDirectScore(499);
		ui.EndRun();
		// 499 is below Rex's 500 only, so one target beats it.
		Assert.Equal("Place 2", ui.WinnerLabel.Text);
		Assert.False(GameManager.instance.newLevel);

		PlayerPrefs.SetString("selectedLevel", "Level2");
		Race(Account.GameState.Career);
		ScoreManager.instance.GiveDirectScore(5000);
		ui.EndRun();
		Assert.Equal("Place 1", ui.WinnerLabel.Text);
		// First place on the last level unlocks nothing.
		Assert.False(GameManager.instance.newLevel);
	}

	[Fact]
	public void ATimedRunIsWonWithTimeLeft()
	{
		Race(Account.GameState.TimedRun);
		Assert.Equal("Collect all checkpoints before the time runs out!", ui.TimedRunObjective.Text);
		ui.EndRun();
		Assert.Equal("You won", ui.WinnerLabel.Text);
		Race(Account.GameState.TimedRun);
		// Waiting past the clock ends the run at 0, which loses.
		Wait(30.1f);
		Assert.Equal("You lost", ui.WinnerLabel.Text);
	}

	[Fact]
	public void TotalScoresThenRetryAndNextLevel()
	{
		Race(Account.GameState.Career);
		ScoreManager.instance.GiveDirectScore(450);
		ui.EndRun();
		ui.ShowTotalScores();
		Assert.True(ui.EndScores.IsVisible);
		// 450 sits between Rex's 500 and Mia's 400, so the player's row is second.
		Assert.Equal(new[] { "Rex 500", "You 450", "Mia 400", "Sam 300" }, ui.EndScoreEntries.ConvertAll(label => label.Text));

		GameManager race = GameManager.instance;
		ui.ShowTotalScores();
		Wait(0);
		// The second ShowTotalScores call is expected to reload the race, giving a new
		// GameManager.
		Assert.NotSame(race, GameManager.instance);
		Assert.Equal("Race", Application.loadedLevelName);

		ui.SkipShowObjectives();
		ui.CloseObjectivesList();
		ui.EndRun();
		ui.NextLevel();
		Wait(0);
		Assert.Equal("Level2", Account.instance.selectedLevel);
		Assert.True(LevelManager.instance.Levels[1].thisLevel.activeSelf);

		ui.SkipShowObjectives();
		ui.CloseObjectivesList();
		ui.EndRun();
		ui.NextLevel();
		Wait(0);
		// From the last level, NextLevel is expected to go back to Level1.
		Assert.Equal("Level1", Account.instance.selectedLevel);
	}

	[Fact]
	public void AWonLadderRoundGoesOnToTheNext()
	{
		PlayerPrefs.SetInt("Difficulty", 1);
		PlayerPrefs.SetInt("LadderRound", 1);
		Race(Account.GameState.Championship);
		Assert.True(LevelData.instance.ChampionshipObjects.activeSelf);
		// The target is 14 for Level1 at difficulty 1 in round 1.
		Assert.Equal("Complete with 14 seconds or more left to defeat your opponent!", ui.TimedRunObjective.Text);
		Wait(5);
		ui.EndRun();
		Assert.Equal("You won", ui.WinnerLabel.Text);
		ui.ShowTotalScores();
		// 15 seconds left, truncated for display, against the target of 14.
		Assert.Equal(new[] { "15", "14" }, new[] { ui.PlayerScore.Text, ui.OpponentScore.Text });
		ui.ShowLadder();
		Assert.True(ui.Round2.IsVisible && ui.NextLadderButton.IsVisible);
		Assert.False(ui.Round3.IsVisible);
		ui.ContinueLadder();
		Wait(0);
		// A won round 1 with three opponents moves on to round 2.
		Assert.Equal(2, PlayerPrefs.GetInt("LadderRound"));
		Assert.Equal("Race", Application.loadedLevelName);
	}

	[Fact]
	public void ALostLadderRoundOrAnEndedCareerGoesBackToTheMenu()
	{
		PlayerPrefs.SetInt("LadderRound", 1);
		Race(Account.GameState.Championship);
		Wait(9);
		ui.EndRun();
		// Nine seconds in leaves less than round 1's target, so Opponents[1], Mia, wins.
		Assert.Equal("Mia won", ui.WinnerLabel.Text);
		ui.ShowLadder();
		Assert.False(ui.NextLadderButton.IsVisible);
		ui.ContinueLadder();
		Wait(0);
		Assert.Equal(0, PlayerPrefs.GetInt("LadderRound"));
		Assert.Equal("Menu", Application.loadedLevelName);

		Race(Account.GameState.Career);
		ui.EndRun();
		ui.EndCareer();
		Wait(0);
		Assert.Equal((int)Account.GameState.None, PlayerPrefs.GetInt("GameState"));
		Assert.Equal("Menu", Application.loadedLevelName);
	}
}
