using System;
using UnityEngine;

/// <summary>
/// Serialized whole by BinaryFormatter; renaming or retyping a field can stop older save files from
/// loading back.
/// </summary>
[Serializable]
public class SaveData {
	// SETTINGS
	public int hintCount;
	public string lang;
	public bool isSoundOn;
	public bool isTimerOn;
	
	public bool[] locked; //whether the story level is locked or not
	public int[] currentLevel; //how many puzzles the player has completed in the any level
	public int[][] bestTime; //the best completion time for each level
	public int[][] completions; //how many times the player has completed each level
	public bool[] tuto;
	
	public int winCount;
	public int loseCount;
	
	public int multiLevel;

	/// <summary>
	/// Sets the length of every per-level array; categories beyond this count have no slot in
	/// locked.
	/// </summary>
	private int maxLevel = 35;
	
	// first time this save data is created this constructor is used
	public SaveData(){

		lang = "eng";

		locked   = new bool[maxLevel];
		currentLevel = new int[maxLevel];
		bestTime = new int[maxLevel][];
		completions = new int[maxLevel][];
		
		tuto = new bool[10];

		winCount = 0;
		loseCount = 0;

		multiLevel = 6;
		
		// Tutorial slot count is fixed at ten, separate from maxLevel.
		for(int i = 0; i < 10; i++){
			tuto[i] = false;
		}

		hintCount = 5;

		for(int i = 0; i < maxLevel; i ++){
			currentLevel[i] = 0;
			// Each level keeps three slots, one per difficulty; -1 in bestTime means no time
			// recorded yet.
			bestTime[i] = new int[3];
			completions[i] = new int[3];
			for(int j = 0 ; j < 3; j++){
				bestTime[i][j] = -1;
				completions[i][j] = 0;
			}
		}
		isSoundOn = true;
		isTimerOn = true;	
	}
}
