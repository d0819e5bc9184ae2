using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Progress is kept in PlayerPrefs and rebuilt by LoadSettings, which every setter here calls again
/// after writing, so the in-memory tables always mirror the stored keys.
/// </summary>
public class Config : MonoBehaviour {
	//if a player owns the full version.
	public bool isFullVersion;
	public bool AdsOnTestMode;
	public int wool; //the ammount of wool in gold the player owns.
	
	public bool sound;
	
	public int score;
	
	//Key: Score.
	//Value: Score | Round | Mode.
	private int[] allscores = new int[5];
	
	//Key: 'SheepyBg', 'YoungBg', e.t.c
	//Value: wasunlocked|price|modifier|item type (sheep/wolf)|attr tpe 1 = speed, 2 = health.
	public Hashtable unlockedSheep = new Hashtable();
	//Key: 'wolfieBg', 'newwolf', e.t.c.
	//Value: wasunlocked|price|modifier|item type (sheep/wolf)|attr tpe 1 = speed, 2 = health.
	public Hashtable unlockedWolfs = new Hashtable();
	
	//Just one current ammo and shaver allowed.
	public Hashtable unlockedAmmo = new Hashtable();
	
	public Hashtable unlockedShaver = new Hashtable();
	
	public UnlockableItems unlockableItemsProperties = new UnlockableItems();

	public string[] fullScore = new string[5];

	// Use this for initialization
	void Start () {
		LoadSettings();
	}
	
	public void LoadSettings() {
		// A missing "Sound" key means first launch, so sound defaults to on and is written back
		// before being read.
		if(!PlayerPrefs.HasKey("Sound")) {
			setSound(true);
		}
		
		wool = PlayerPrefs.GetInt("Wool",0);
		getSound(convertInt_Bool(PlayerPrefs.GetInt("Sound",0)));
       
		// Scores are loaded before the item tables, and the tables are rebuilt from defaults
		// before CheckUnlockedItems marks stored unlocks.
		GetScores ();
		BuildUnlockedSheep();
		BuildUnlockedWolfs();
		BuildUnlockedAmmo();
		BuildUnlockedShavers();
		
		AdsOnTestMode = false;
		CheckUnlockedItems(unlockedSheep);
		CheckUnlockedItems(unlockedWolfs);
		CheckUnlockedItems(unlockedAmmo);
		CheckUnlockedItems(unlockedShaver);
		
		// Runs only after CheckUnlockedItems so the highest unlocked level is chosen, not the
		// default.
		FetchCurrentUnlockableItems(unlockedAmmo, UnlockableTypes.types.Ammo);
		FetchCurrentUnlockableItems(unlockedShaver, UnlockableTypes.types.Shaver);
	}
	
	public void GetScores() {
		for (int i = 1; i <= allscores.Length; i++) {
			if (PlayerPrefs.HasKey("Score_" + i)){
				allscores [i-1] = ParseScoreString (PlayerPrefs.GetString ("Score_" + i, "0"));
				fullScore [i - 1] = PlayerPrefs.GetString ("Score_" + i, "0");
			}	
		}

		// Sort then reverse leaves allscores greatest first, so the last slot holds the lowest
		// score, e.g. {0,40,10,0,25} becomes {40,25,10,0,0}.
		Array.Sort (allscores);
		Array.Reverse (allscores);
		BuildFinalScoreList();
	}

	/// <summary>
	/// Rebuilds fullScore in the order of allscores by matching each stored string's leading
	/// number; each string is placed once, so equal scores each keep their own string.
	/// </summary>
	private void BuildFinalScoreList(){
		string[] newList = new string[fullScore.Length];
		bool[] placed = new bool[fullScore.Length];
		int tmpPos = 0;

		if (newList.Length > 0 && allscores.Length > 0) {
			foreach (int value in allscores) {
				for (int i = 0; i < fullScore.Length; i++) {
					string string_item = fullScore [i];
					if (string_item != string.Empty) {
						string[] splitted = string_item.Split ('|');
						if (int.Parse (splitted [0]) == value && !placed [i]) {
							newList [tmpPos] = string_item;
							placed [i] = true;
							break;
						}
					} else {
						// An empty slot writes "0" at the current position, but a later matching
						// string in the same pass overwrites it.
						newList [tmpPos] = "0";
					}
				}
				tmpPos++;
			}
		} else {
			newList = new string[1];
			newList [0] = "0";
		}

		fullScore = newList;
	}

	public void printAllScores() {
		string result = "All Scores: ";
		
		for (int i =1; i <= fullScore.Length; i++) {
			result += fullScore[i-1] + " |-| ";
		}
		Debug.Log(result);
	}
	
	//expected: score: int, round: String, difficulty: String (easy, normal, insane).
	public void AddToScoreList(int score, string round, string difficulty) {
		
		// Refreshes allscores so an empty slot is detected from stored data rather than stale
		// memory.
		GetScores();
		
		bool go_to_next = false;
		string scoreString = score + "|" + round + " (" + difficulty + ")";
		for (int i = 1; i <= allscores.Length; i++) {
			// A slot that is missing or holds a zero score is free, so the new score is written
			// there without comparing.
			if(ParseScoreString(PlayerPrefs.GetString("Score_" + i, "0")) == 0) {
				PlayerPrefs.SetString("Score_" + (i), scoreString);
				go_to_next = false;
				break;
			} else {
				go_to_next = true;
			}
		}
		
		// All five slots are filled; the entry equal to the lowest score is replaced only when
		// the new score is greater.
		if(go_to_next && score > allscores[allscores.Length-1]) {
			for (int i = 1; i <= allscores.Length; i++) {
				if(!PlayerPrefs.HasKey("Score_" + i)) {
					PlayerPrefs.SetString("Score_" + (i), scoreString);
					break;
				} else {
					string lowestScore = getLowestScoreString();
					if(PlayerPrefs.GetString("Score_" + i, "0" ) == lowestScore) {
						PlayerPrefs.SetString("Score_" + i, scoreString);
						break;
					}
				}
			}
		}
		
		LoadSettings();
		
	}
	
	//split new score and find if it's greater than last on the top list. if it is, replace with the older one.
	//reference: http://stackoverflow.com/questions/2774968/how-can-i-sort-descending-in-c-sharp
	//the trick is: keep a sorted list of ints, the greatest value to least. if the score [current pref split by '|' is == to the lowest int, replace;
	private string getLowestScoreString() {
		
		// Relies on allscores being sorted greatest first by GetScores.
		int lowestScore_int = allscores[allscores.Length-1];
		string[] single;
		
		foreach(string score_string in fullScore) {
			// Empty or "0" entries parse as score 0 so they can match a lowest score of zero.
			if(score_string == "0" || score_string == string.Empty) {
				single = new string[1];
				single[0] = "0";
			} else single = score_string.Split('|');
			if(int.Parse(single[0]) == lowestScore_int) {
				return score_string;
			}
		}
		
		return "0";
	}
	
	private int ParseScoreString(string fullScore){
		string[] single = fullScore.Split('|');
		
		// A leading '|' or an empty string gives score 0; any other non-numeric text throws on
		// parse.
		if(single[0] == string.Empty) {
			return 0; }
		
		return int.Parse(single[0]);
	}
	
	private void UpdateWool(int currentWool) {
		PlayerPrefs.SetInt ("Wool", currentWool);
		LoadSettings();
	}
	
	public void AddTotalWool(int wool) {
		int currentWool = PlayerPrefs.GetInt("Wool", 0);
		UpdateWool(currentWool + wool);
	}
	
	/// <summary>
	/// No floor is applied, so the balance can go negative if callers skip hasEnoughWool.
	/// </summary>
	public void RemoveTotalWool(int wool) { //only used if the user can buy stuff.
		int currentWool = PlayerPrefs.GetInt("Wool", 0);
		UpdateWool(currentWool - wool);
	}

	private bool convertInt_Bool(int target) {
		if (target == 1) {
			return true;
		}
		return false;
	}
	
	public void getSound(bool enabled) {
		if(enabled) {
			sound = true;
			AudioListener.volume = 1;
		} else {
			sound = false;
			AudioListener.volume = 0;
		}
	}
	
	public void setSound(bool enabled) {
		if(enabled) {
			PlayerPrefs.SetInt("Sound", 1);
			sound = true;
			AudioListener.volume = 1;
		} else {
			PlayerPrefs.SetInt("Sound", 0);
			sound = false;
			AudioListener.volume = 0;
		}
		LoadSettings();
	}

	public void SetLastDifficulty() {
		PlayerPrefs.SetInt("DifficultyLvl", (int)GameStateSingleton.Instance.currentDifficultyLevel);
	}

	public void GetLastDifficulty() {
		// Stored 0 and a missing key both fall back to Easy.
		if(PlayerPrefs.GetInt("DifficultyLvl", 0) == 0) {
			GameStateSingleton.Instance.currentDifficultyLevel = DifficultyTypes.Difficulty.Easy;
		} else GameStateSingleton.Instance.currentDifficultyLevel = (DifficultyTypes.Difficulty)PlayerPrefs.GetInt("DifficultyLvl");
	}
	
	private void BuildUnlockedSheep() {
		unlockedSheep.Clear ();
		
		//first values must be.
		unlockedSheep.Add("Sheepy Sheep", "1|0|100|1|1|SheepyBg|false");
		
		//unlockable values must be.
		unlockedSheep.Add("Little Sheep", "0|1000000|800|1|1|LittleSheepBg|false");
		unlockedSheep.Add("Tough Sheep", "0|5000000|500|6|1|ToughSheepBg|false");
		unlockedSheep.Add("Sensei Sheep", "0|10000000|1000|10|1|SenseiSheepBg|false");
		unlockedSheep.Add("Black Sheep", "1|0|300|1|1|BlackSheepBg|true");
		unlockedSheep.Add("Fat Sheep", "0|30000|600|1|1|FatSheepBg|false");
		unlockedSheep.Add("Chewing Sheep", "0|3000|400|1|1|ChewingSheepBg|false");
	}
	
	private void BuildUnlockedWolfs() {
		unlockedWolfs.Clear ();
		
		//first values must be
		unlockedWolfs.Add("Wolfie Wolf", "1|0|1|1|0|WolfieBg");
		
		//unlockable values must be
		unlockedWolfs.Add("Big Bad Wolf", "0|350000|3|6|2|BigBadWolfBg");
		unlockedWolfs.Add("Camo Wolf", "0|10000|2|4|1|CamoWolfBg");
		unlockedWolfs.Add("Nice Wolf", "0|400000|10|3|3|NiceWolfBg");
		unlockedWolfs.Add("Robot Wolf", "0|1000000|20|10|4|RobotWolfBg");
		unlockedWolfs.Add("Disguise Wolf", "0|30000|2|3|1|DisguiseWolfBg");
	}
	
	private void BuildUnlockedAmmo(){
		unlockedAmmo.Clear ();
		
		//key = name (string)
		//value = isunlocked (int),price(int), ammount(int), quality level(int) and backgroundName[0..2], alpha level value for transparency.
		unlockedAmmo.Add("Basic Buckshot", "1|0|0|1|BasicBuckshotBg|137:137:137:207");
		unlockedAmmo.Add("Salt Buckshot", "0|5000|1|2|SaltBuckshotBg|255:255:255:207");
		unlockedAmmo.Add("Used Buckshot", "0|15000|2|3|UsedBuckshotBg|0:81:245:207");
		
	}
	
	private void BuildUnlockedShavers(){
		
		unlockedShaver.Clear();
		//must have 3 even if it's empty.
		unlockedShaver.Add("Basic Shaver", "1|0|0|1|BasicShaverBg|255:255:255:255");
		unlockedShaver.Add("Junk Shaver", "0|20000|0.1|2|JunkShaverBg|255:251:0:255");
		unlockedShaver.Add("Decent Shaver", "0|100000|0.2|3|DecentShaverBg|0:127:255:255");
		
	}
	
	public string[] makeArrayFromString(string dataToSplit){
		return dataToSplit.Split('|');
	}

	private string insertValueOnKey(string valueToInsert, string dataString){
		string[] splitedData = makeArrayFromString(dataString);
		splitedData[0] = valueToInsert;
	
		string temp = string.Empty;
		for (int i = 0; i < splitedData.Length; i++) {
			temp += splitedData[i];
			if(i < splitedData.Length - 1) {
				temp += "|";
			}
		}
		return temp;
	}
	
	/// <summary>
	/// Copies keys first because a Hashtable cannot be modified while it is being enumerated.
	/// </summary>
	private void CheckUnlockedItems(Hashtable itemList) {
		ArrayList keysToDelete = new ArrayList();
		//this will be used to check which items are supposed to go on that hash from player prefs.
		
		foreach(DictionaryEntry item in itemList) {	
			keysToDelete.Add(item.Key.ToString());
		}
		
		foreach(string key in keysToDelete) {
			// An item counts as unlocked when a PlayerPrefs key with its exact name exists,
			// whatever its value; the first field is then set to "1".
			if(PlayerPrefs.HasKey(key)) {
				itemList[key] = insertValueOnKey("1", itemList[key].ToString());
			}
		}
		
	}
	
	public bool isItemUnlocked(string key) {
		if(PlayerPrefs.HasKey(key)) {
			return true;
		} else
		return false;
	}
	
	public bool hasEnoughWool(int ItemPrice) {
		if(wool >= ItemPrice) {
			return true;
		} else
		return false;
	}
	
	public void TestUnlocked() {
		foreach(DictionaryEntry s in unlockedSheep) {
			Debug.Log(s.Key + ": " + s.Value);
		}
		
		foreach(DictionaryEntry w in unlockedWolfs) {
			Debug.Log(w.Key + ": " + w.Value);
		}		
	}
	
	/// <summary>
	/// Stores the item name as a key; LoadSettings then rebuilds every table so the unlock shows at
	/// once.
	/// </summary>
	public void UnlockItem(string item) {
		PlayerPrefs.SetInt(	item, 1	);
		LoadSettings();
	}

	public string FetchAttributeRow(string key, bool isSheep) {
		string data = string.Empty;
		if(isSheep) {
			// Keys with extra text such as numbers map back to the first table name they contain,
			// case-insensitively; no match gives an empty key and the lookup below then fails.
			key = RemoveNumbersFromKey(key, isSheep);
			data = unlockedSheep[key].ToString();
		}
		else {
			key = RemoveNumbersFromKey(key, isSheep);
			data = unlockedWolfs[key].ToString();
		}
		return data;
	}
	
	private string RemoveNumbersFromKey(string key, bool isSheep){
		if (isSheep) {
			foreach (DictionaryEntry entry in unlockedSheep) {
			if (key.ToUpper().Contains(entry.Key.ToString().ToUpper())) {
					return entry.Key.ToString();
				}
			}
			return string.Empty;
		} 
		foreach(DictionaryEntry entry in unlockedWolfs) {
			if(key.ToUpper().Contains(entry.Key.ToString().ToUpper())) {
				return entry.Key.ToString();
			}	
		}
		return string.Empty;
	}

	//method to fetch current item lvl to current game properties.
	//by default, first item is item lvl 1 - if no one has been unlocked.
	private void FetchCurrentUnlockableItems(Hashtable itemList, UnlockableTypes.types type){
		Hashtable tmpHash = new Hashtable();
		foreach(DictionaryEntry item in itemList) {
			string[] values = item.Value.ToString().Split('|');
			if(values[0] == "1") {
				tmpHash.Add(item.Key, values[3]);
			}
		}
		
		// Levels are compared as strings, so "10" would sort below "2"; current levels are single
		// digits.
		DictionaryEntry de = SortHashtable(tmpHash);
		
		SetActiveItemUpgrade(de.Key.ToString(), type);
	}
	
	private void SetActiveItemUpgrade(string key, UnlockableTypes.types type){
		//verify type of unlockable.
		if(type == UnlockableTypes.types.Shaver) {
			//shaver information.
			string[] ItemData = ProcessItemData(unlockedShaver[key].ToString());
			
			unlockableItemsProperties.shaverProperties.ItemLevel = int.Parse(ItemData[3]);
			// Shaver modifiers are fractional like "0.1", so they are parsed as float, with a '.'
			// whatever the device's culture, while ammo uses int.
			unlockableItemsProperties.shaverProperties.ModifierValue = float.Parse(ItemData[2], System.Globalization.CultureInfo.InvariantCulture);
			string[] color = GetRGBArray(ItemData[5]);
			unlockableItemsProperties.shaverProperties.ColorModifier = DoRGBAColor(color);
			
		}
		
		if(type == UnlockableTypes.types.Ammo){
			
			string[] ItemData = ProcessItemData(unlockedAmmo[key].ToString());
			unlockableItemsProperties.ammoProperties.ItemLevel = int.Parse(ItemData[3]);
			unlockableItemsProperties.ammoProperties.ModifierValue = int.Parse(ItemData[2]);
			string[] color = GetRGBArray(ItemData[5]);
			unlockableItemsProperties.ammoProperties.ColorModifier = DoRGBAColor(color);
		}
		
		GameStateSingleton.Instance.unlockableItems = unlockableItemsProperties;
	}

	/// <summary>
	/// Channels are stored as 0 to 255 and scaled to Unity's 0 to 1, e.g. 207 gives about 0.81
	/// alpha.
	/// </summary>
	private Color DoRGBAColor(string[] rgba) {
		return new Color() {
			r = float.Parse(rgba[0]) / 255f,
			g = float.Parse(rgba[1]) / 255f,
			b = float.Parse(rgba[2]) / 255f,
			a = float.Parse(rgba[3]) / 255f
		};
	}

	private string[] GetRGBArray(string itemColor) {
		return itemColor.Split (':');
	}

	private string[] ProcessItemData(string itemData){
		return itemData.Split('|');
	}
	
	//query for hash table: http://stackoverflow.com/questions/289/how-do-you-sort-a-dictionary-by-value
	private DictionaryEntry SortHashtable(Hashtable table){
		
		//HashTable into a list for sorting.
		var sortedList = new System.Collections.Generic.List<DictionaryEntry>( table.Count );
		foreach ( DictionaryEntry entry in table )
		{
		    sortedList.Add( entry );
		}
        
		//Comparator lambda for sorting.
		sortedList.Sort( 
			delegate ( DictionaryEntry x,DictionaryEntry y )
			{
			    return (x.Value as IComparable)?.CompareTo( y.Value ) ?? 0;
			} );
			
		// Returns the greatest value; an empty table would throw here.
		return sortedList[sortedList.Count - 1];
	}
	
	
}
