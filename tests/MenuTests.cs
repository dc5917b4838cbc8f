/*
 * Checks the menu's profile handling: loading from PlayerPrefs, a full Save against MiniSave, and
 * money and score text under another culture.
 */
using UnityEngine;
using System.Globalization;
using Xunit;

public class MenuTests : Game
{
	[Fact]
	public void OpeningTheGameLoadsTheProfileAndShowsTheGarage()
	{
		PlayerPrefs.SetInt("Money", 1500);
		PlayerPrefs.SetInt("CurrentCar", 1);
		PlayerPrefs.SetInt("RateCounter", 4);
		Load("Menu");
		// Car index 1 is the Coupe, and each menu load is expected to add one to RateCounter.
		Assert.Equal("$1,500", Garage.instance.MoneyLabel.Text);
		Assert.Equal("Coupe", Garage.instance.CarLabel.Text);
		Assert.Equal(5, PlayerPrefs.GetInt("RateCounter"));
	}

	[Fact]
	public void SaveAndLoadKeepTheProfile()
	{
		PlayerPrefs.SetInt("CurrentSessionLevel0", 2);
		Load("Menu");
		Account account = Account.instance;
		Assert.True(account.Cars[0].Unlocked);
		Assert.False(account.Cars[1].Unlocked);
		// The test expects these session levels when CurrentSessionLevel0 is set to 2.
		Assert.Equal(new[] { 2, 1, 2, 3 }, account.currentSession.Levels);
		Assert.Equal(2, account.currentSession.currentLevel);

		account.Money = 900;
		account.CompletedObjectives = 3;
		account.CurrentCar = 1;
		account.Ads = true;
		account.Cars[0].Unlocked = false;
		account.Cars[1].Unlocked = true;
		account.Cars[1].GripUpgrade = 0.5f;
		account.Save();
		// Loading the menu builds a new Account, so these values must come back through
		// PlayerPrefs.
		Load("Menu");
		account = Account.instance;
		Assert.Equal(new object[] { 900, 3, 1, true, false, true, 0.5f }, new object[] { account.Money, account.CompletedObjectives, account.CurrentCar, account.Ads, account.Cars[0].Unlocked, account.Cars[1].Unlocked, account.Cars[1].GripUpgrade });
	}

	[Fact]
	public void MiniSaveLeavesCarsAndTheCurrentCarAlone()
	{
		Load("Menu");
		Account account = Account.instance;
		account.Money = 400;
		account.Ads = true;
		account.CurrentCar = 1;
		account.Cars[0].PowerUpgrade = 2;
		account.MiniSave();
		Load("Menu");
		account = Account.instance;
		// MiniSave keeps money and ads but not the current car or upgrades.
		Assert.Equal(new object[] { 400, true, 0, 0 }, new object[] { account.Money, account.Ads, account.CurrentCar, account.Cars[0].PowerUpgrade });
	}

	[Fact]
	public void MoneyAndScoreTextAreDollarsWhateverTheCulture()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Load("Menu");
			Assert.Equal("$1,500", Account.instance.ConvertMoney(1500));
			Assert.Equal("1,500", Account.instance.ConvertScore(1500));
		}
		finally
		{
			// Restored so later tests run in the original culture.
			CultureInfo.CurrentCulture = culture;
		}
	}
}
