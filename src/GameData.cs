using System;
using System.Collections.Generic;
using System.IO;
using Secret;
using UnityEngine;

public static class GameData {
	
	public static Dictionary<string, object>[] m_catagories;
	public static Dictionary<string, object> m_dictForWords;
	public static int m_currentCatagoryIndex;
	public static Secret.GameMode m_mode;
	public static Secret.Difficulty m_diff;
	public static int m_levelIndex = 0;
	
	// saving and loading data
	public static string languageName;
	public static bool isSoundOn;
	public static bool isTimerOn;

	public static bool[] locked; // whether the category is locked or not
	public static int[] currentLevel; // how many puzzles the player has completed in the any category (easy, medium and hard)
	public static int[][] bestTime; // the best completion time for each category
	public static int[][] completions; // how many times the player has completed each category
	public static bool[] tuto;

	public static int winCount;
	public static int loseCount;

	public static int winNum;
	public static int loseNum;

	public static int multiLevel;
	
	public static int multiLevel2;
	public static int guestNum;

	public static int hintCount;

	public static bool hasMatched;
	

	public static int OldLevel;

	public static Vector2 can_Size;

	// only the types stored in the save file may be read back
	sealed class SaveDataBinder : System.Runtime.Serialization.SerializationBinder {
		/// <summary>
		/// Only SaveData and the array and string types its fields use may be bound; any other type
		/// named in the file throws instead of being created.
		/// </summary>
		static readonly Type[] allowedTypes = { typeof(SaveData), typeof(bool[]), typeof(int[]), typeof(int[][]), typeof(string) };

		public override Type BindToType(string assemblyName, string typeName) {
			foreach (Type t in allowedTypes) {
				if (t.FullName == typeName) {
					return t;
				}
			}
			throw new System.Runtime.Serialization.SerializationException("Unexpected type in save data: " + typeName);
		}
	}

	/// <summary>
	/// Needs languageName and locked to be set first, so ReadSaveData must run before this.
	/// </summary>
	public static void InitilizeData() {
		// load word puzzle content
		string fileContents = (Resources.Load("words/word_search_" + languageName) as TextAsset).text;
		m_dictForWords = SA.Data.Json.Parser.Parse(fileContents) as Dictionary<string, object>;

		fileContents = (Resources.Load("words/category_"+languageName) as TextAsset).text;
		List<object> catagories = SA.Data.Json.Parser.Parse(fileContents) as List<object>;
		List<Dictionary<string, object>> catagoriesArray = new List<Dictionary<string, object>>();
		foreach (object obj in catagories) {
			catagoriesArray.Add(obj as Dictionary<string, object>);
		}
		m_catagories = catagoriesArray.ToArray();
		
		// Overwrites the saved locked flags with each category's status on every start, and needs
		// locked to be at least as long as the category list.
		for(int i = 0; i < m_catagories.Length; i++){
			locked[i] =(m_catagories[i]["status"].ToString() == "Locked") ? true : false;
		}
		
		// -1 means no category is chosen yet.
		m_currentCatagoryIndex = -1;
		hasMatched = false;
	}

	/// <summary>
	/// The first run writes a default SaveData so the read below always finds a file.
	/// </summary>
	public static void ReadSaveData() {
		string path = Application.persistentDataPath + "/search.z";
		//create save data for first time
		System.Runtime.Serialization.IFormatter binary = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
		// The binder limits which types the file may create while it is read.
		binary.Binder = new SaveDataBinder();
		FileStream file = null;
		if (!File.Exists(path)) {
			// CreateNew fails if the file appears between the check and this call.
			file = new FileStream (path, FileMode.CreateNew, FileAccess.Write);
			SaveData s = new SaveData();
			binary.Serialize(file, s);
			file.Close();
		}
		file = new FileStream (path, FileMode.Open, FileAccess.Read); 
		// load from current save data
		SaveData data = new SaveData();
		// A file that holds some other root object gives null here, and the next line then throws;
		// the file is closed either way.
		try { data = binary.Deserialize (file) as SaveData; } finally { file.Close (); }
		languageName = data.lang;
		// These arrays are shared with the loaded object rather than copied, so later changes go
		// into the same arrays.
		locked = data.locked;
		currentLevel = data.currentLevel;
		bestTime = data.bestTime;
		completions = data.completions;
		
		isTimerOn =data.isTimerOn;
		isSoundOn = data.isSoundOn;


		hintCount = data.hintCount;

		tuto = data.tuto;

		winCount = data.winCount;
		loseCount = data.loseCount;

		multiLevel = data.multiLevel;
	}
	
	/// <summary>
	/// Opens without truncating; if the new data is shorter than the old file, the leftover tail
	/// bytes stay at the end.
	/// </summary>
	public static void WriteSaveData(){
		
		string path = Application.persistentDataPath + "/search.z";
		System.Runtime.Serialization.IFormatter binary = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
		// FileMode.Open throws if the save file does not exist yet, so ReadSaveData must have run
		// once before this.
		FileStream file = new FileStream(path, FileMode.Open, FileAccess.Write);
		
		// locked is never copied here, so every save writes the constructor default of all
		// unlocked.
		SaveData s = new SaveData();
		// load the languge and level selection data from the GameData
		s.lang = languageName;
		s.currentLevel = currentLevel;
		s.bestTime = bestTime;
		s.completions = completions;
		s.hintCount = hintCount;
		s.isSoundOn = isSoundOn;
		s.isTimerOn = isTimerOn;
		s.tuto = tuto;

		s.winCount = winCount;
		s.loseCount = loseCount;

		s.multiLevel = multiLevel;
		

		
		binary.Serialize(file,s);
		
		file.Close();
	}
}
