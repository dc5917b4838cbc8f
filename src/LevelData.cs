/*
 * Holds one level's settings and picks which of its object groups and time limit apply to the
 * current game mode. startLevelData publishes the static instance, resets car deformation through
 * GameManager, enables career or championship objects and writes the matching length into
 * GameManager.gameLength. Timed runs reuse the championship objects and time target.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LevelData : MonoBehaviour 
{
	public static LevelData instance;
	
	public string Name;
	
	public Transform spawn;
	
	public float CareerLength = 60;
	public float ChampionshipLength = 20;
	public float TimedRunLength = 30;

	public GameObject CareerObjects;
	/// <summary>
	/// Not serialized, because SetCareer computes it at start: 1000 + 100*2 gives 1200 at
	/// difficulty 2.
	/// </summary>
	[NonSerialized]
	public int PointsForFirstPlace;
	public int PointsForBasicFirstPlace;
	public int PointsPerDifficulty;
	public int PointsPerPlacement;
	/// <summary>
	/// Computed by SetChampionship the same way, from the basic time plus the per-difficulty time.
	/// </summary>
	[NonSerialized]
	public float TimeForFirstPlace;
	public float TimeForBasicFirstPlace;
	public float TimePerDifficulty;
	public float TimePerPlacement;


	public GameObject ChampionshipObjects;
	public GameObject checkPointObject;
	
	public List<Objective> Objectives = new List<Objective>();
	
	public List<DeformableCar> Deformables = new List<DeformableCar>();
	
	public void startLevelData()
	{
		instance = this;
		GameManager.instance.ResetDeform();
		
		if(Account.instance.gameState == Account.GameState.Career)
		{
			CareerObjects.gameObject.SetActive(true);
			ChampionshipObjects.gameObject.SetActive(false);
			GameManager.instance.gameLength = CareerLength;
			SetCareer();
		}
		else if(Account.instance.gameState == Account.GameState.Championship)
		{
			CareerObjects.gameObject.SetActive(false);
			ChampionshipObjects.gameObject.SetActive(true);
			GameManager.instance.gameLength = ChampionshipLength;
			SetChampionship();
		}
		else if(Account.instance.gameState == Account.GameState.TimedRun)
		{
			CareerObjects.gameObject.SetActive(false);
			ChampionshipObjects.gameObject.SetActive(true);
			GameManager.instance.gameLength = TimedRunLength;
			SetChampionship();
		}
	}

	public void SetCareer()
	{
		PointsForFirstPlace = PointsForBasicFirstPlace + PointsPerDifficulty*Account.instance.Difficulty;
	}



	public void SetChampionship()
	{
		TimeForFirstPlace = TimeForBasicFirstPlace + TimePerDifficulty*Account.instance.Difficulty;
	}

	[Serializable]
	public class Objective
	{
		public string ID;
		public string Description;
		public int ObjectivePoints;
		public int IndividualPoints;
		public GameObject Item;
		public int Amount;
		public int currentCollected;
		public bool Completed;
		public bool CompletedThisLevel;
	}

}
