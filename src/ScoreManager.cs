/*
 * Keeps the run score and a running combo that banks into it. Each positive award adds to
 * ComboScore and restarts a ten second window, and ScoreEarned also raises the multiplier. When
 * the window lapses, Update calls EndCombo, which adds ComboScore times Multiplier to Score and
 * reports it to the HUD.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour 
{
	public static ScoreManager instance;

	public int Score;
	public int Multiplier;

	public int ComboScore;
	private float ComboStartTime;
	private bool doingCombo;

	private float ComboCooldown = 10;
	void Start () 
	{
		instance = this;
	}
	public void Update () 
	{
		if(doingCombo && ComboStartTime + ComboCooldown < Time.time)
		{
			EndCombo();
		}
	}

	public void GiveDirectScore(int amount)
	{
		Score = Score + amount;
	}

	public void GiveComboScore(int amount)
	{
		if(amount > 0)
		{
			// A combo started here counts at least once: a multiplier of 0 becomes 1.
			if(Multiplier == 0)
			{
				Multiplier = 1;
			}

			ComboScore = ComboScore + amount;
			
			ComboStartTime = Time.time;
			
			doingCombo = true;
		
			InterfaceManager.instance.SetCombo(ComboScore, Multiplier);
		}
	}
	
	public void ScoreEarned(int amount, string source)
	{
		if(amount > 0)
		{
			Multiplier ++;
			InterfaceManager.instance.ShowTextMultiplier();

			ComboScore = ComboScore + amount;

			ComboStartTime = Time.time;

			doingCombo = true;

			InterfaceManager.instance.SetCombo(ComboScore, Multiplier);
		}
	}
	
	public void EndCombo()
	{
		if(!doingCombo)return;
		doingCombo = false;
		// A combo of 300 at multiplier 3 adds 900 to Score; both counters then reset to 0.
		Score = Score + ComboScore * Multiplier;
		
		InterfaceManager.instance.EndCombo(ComboScore * Multiplier);
		
		Multiplier = 0;
		ComboScore = 0;
	}
}
