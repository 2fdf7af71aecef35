/*
 * Stores settings and progress on the device in two ways. Flags, volumes, language and status go
 * to PlayerPrefs under keys that start with "hkr_". Each setter calls PlayerPrefs.Save straight
 * away, and bools are stored as 1 or 0. The current level and the level played are kept in a
 * static DataSave. They are written as two Int32 values to a file under persistentDataPath, and
 * that file is read once, the first time either value is requested or saved.
 */
using System;
using System.IO;
using UnityEngine;

public class Save {
    const string SAVE_PREFIX = "hkr_";
    
	static DataSave ds = new DataSave();
	/// <summary>
	/// Set to true after the first LoadData, even when no file exists, so the file is never read
	/// again.
	/// </summary>
	static bool isLoaded = false;
	
    public static string Status() {
		return PlayerPrefs.GetString(SAVE_PREFIX + "status", "home");
	}
	
	public static void SaveStatus(string status) {
		PlayerPrefs.SetString(SAVE_PREFIX + "status", status);
		PlayerPrefs.Save();
	}            
		
	public static void SaveIsTutorial(bool b) {
		int res = 0;
		if (b == true)
			res = 1;
		PlayerPrefs.SetInt(SAVE_PREFIX + "isTutorial", res);
		PlayerPrefs.Save();
	}
	
	public static bool IsTutorial() {
		int res = PlayerPrefs.GetInt(SAVE_PREFIX + "isTutorial", 0);
		// Any stored value other than 1 counts as false.
		if (res == 1)
			return true;
		return false; 
	}
	
	public static void SaveMusicVolume(float value) {
		PlayerPrefs.SetFloat(SAVE_PREFIX + "musicVolume", value);
		PlayerPrefs.Save();
	}
	
	public static float MusicVolume() {
		return PlayerPrefs.GetFloat(SAVE_PREFIX + "musicVolume", 0.3f); // Default : 30%
	}	
	
	public static void SaveSoundVolume(float value) {
		PlayerPrefs.SetFloat(SAVE_PREFIX + "soundVolume", value);
		PlayerPrefs.Save();
	}
	
	public static float SoundVolume() {
		return PlayerPrefs.GetFloat(SAVE_PREFIX + "soundVolume", 0.3f); // Default : 30%
	}
	
	public static void SaveAmbianceVolume(float value) {
		PlayerPrefs.SetFloat(SAVE_PREFIX + "ambianceVolume", value);
		PlayerPrefs.Save();
	}
	
	public static float AmbianceVolume() {
		return PlayerPrefs.GetFloat(SAVE_PREFIX + "ambianceVolume", 0.2f); // Default : 20%
	}
	
	public static void SaveLang(int lang) {
		PlayerPrefs.SetInt(SAVE_PREFIX + "lang", lang);
		PlayerPrefs.Save();
	}
	
	public static int Lang() {
		return PlayerPrefs.GetInt(SAVE_PREFIX + "lang", 0);
	}	
	
	public static void SaveGPGSAutoConnect(bool autoConnect) {
		int gpgsAutoConnect = 0;
		if (autoConnect)
			gpgsAutoConnect = 1;
		PlayerPrefs.SetInt(SAVE_PREFIX + "gpgsAutoConnect", gpgsAutoConnect);
		PlayerPrefs.Save();	
		
	}
	
	public static bool GPGSAutoConnect() {
        int autoConnect = PlayerPrefs.GetInt(SAVE_PREFIX + "gpgsAutoConnect", 0);
        if (autoConnect == 1)
            return true;
        else
            return false;
	}
	
	public static void SaveDisplayRatePopup(bool b) {
		int displayPopup = 0;
		if (b)
			displayPopup = 1;
		PlayerPrefs.SetInt(SAVE_PREFIX + "ratePopup", displayPopup);
		PlayerPrefs.Save();	
	}
	
	public static bool DisplayRatePopup() {
        // Unlike the other flags, this one defaults to 1, so the popup is shown when no value has
        // been saved.
        int displayPopup = PlayerPrefs.GetInt(SAVE_PREFIX + "ratePopup", 1);
        if (displayPopup == 1)
            return true;
        else
            return false;
	}	
	
	public static void SaveLastGameIsAVictory(bool b) {
		int victory = 0;
		if (b)
			victory = 1;
		PlayerPrefs.SetInt(SAVE_PREFIX + "lastGameIsAVictory", victory);
		PlayerPrefs.Save();
	}
	
	public static bool LastGameIsAVictory() {
        int victory = PlayerPrefs.GetInt(SAVE_PREFIX + "lastGameIsAVictory", 0);
        if (victory == 1)
            return true;
        else
            return false;
	} 
	
	public static void SaveCurrentLevel(int currentLevel) {
	    if (!isLoaded)
	        LoadData();
	    ds.currentLevel = currentLevel;
		SaveData();
	}
	
	public static int CurrentLevel() {
	    if (!isLoaded)
	        LoadData();
	    return ds.currentLevel;
	}
	
	public static void SaveLevelPlayed(int levelPlayed) {
	    if (!isLoaded)
	        LoadData();
        ds.levelPlayed = levelPlayed;
		SaveData();
	}
	
	public static int LevelPlayed() {
	    if (!isLoaded)
	        LoadData();
        return ds.levelPlayed;
	} 

    private static void SaveData() {
        // File.Create overwrites any existing file. The write order (currentLevel, then
        // levelPlayed) must match the read order in LoadData.
        FileStream file = File.Create (Application.persistentDataPath + "/" + SAVE_PREFIX + "save.dat");
        BinaryWriter writer = new BinaryWriter(file);
        writer.Write(ds.currentLevel);
        writer.Write(ds.levelPlayed);
        writer.Flush();
        file.Close();
        if (Debug.isDebugBuild) Debug.Log("Save");
    }
    
    private static void LoadData() {
        if (File.Exists (Application.persistentDataPath + "/" + SAVE_PREFIX + "save.dat")) 
        {
            FileStream file = File.Open (Application.persistentDataPath + "/" + SAVE_PREFIX + "save.dat", FileMode.Open);
            // Only a file of exactly 8 bytes, two Int32 values, is read; any other length leaves
            // ds unchanged.
            if (file.Length == 8) {
                BinaryReader reader = new BinaryReader(file);
                DataSave loaded = new DataSave();
                loaded.currentLevel = reader.ReadInt32();
                loaded.levelPlayed = reader.ReadInt32();
                ds = loaded;
            }
            file.Close();
        }
        isLoaded = true;
    }   
}

[Serializable] class DataSave {
    public int currentLevel;
	public int levelPlayed;
}
