/*
 * Keeps one in-progress challenge (narutomakis, game number, coins) in a binary file, loaded
 * lazily into the static ds. Save writes every field and marks the record resumable. DeleteSave
 * only clears that flag and rewrites the file, so the old numbers stay on disk. Every getter loads
 * the file first if needed.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class KoiKoiChallengeSaveInGame {

	private const string SAVE_PREFIX = "hkr_challenge_ig_";
	private static KoiKoiChallengeInGameDataSave ds = new KoiKoiChallengeInGameDataSave();
	private static bool isLoaded = false;


	/** Save */
	public static void Save (int narutomakis, int gameNumber, int coins) {
		ds.narutomakis = narutomakis;
		ds.gameNumber = gameNumber;
		ds.coins = coins;
		ds.canBeResumed = true;

		SaveData ();
		
		if (Debug.isDebugBuild) {
			Debug.Log ("KoiKoi Challenge In Game Save");
		}
	}

	public static int Narutomakis () {
		if (!isLoaded) {
			LoadData ();
		}
		return ds.narutomakis;
	}

	public static int GameNumber () {
		if (!isLoaded) {
			LoadData ();
		}
		return ds.gameNumber;
	}

	public static int Coins () {
		if (!isLoaded) {
			LoadData ();
		}
		return ds.coins;
	}

	public static bool HasSavedGame () {
		if (!isLoaded) {
			LoadData ();
		}

		return ds.canBeResumed;
	}

	/// <summary>
	/// Loads first so the rewrite keeps the stored numbers and only the flag changes.
	/// </summary>
	public static void DeleteSave () {
		if (!isLoaded) {
			LoadData ();
		}
		ds.canBeResumed = false;
		SaveData ();
	}

	/** Save data */
	private static void SaveData () {
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create (Application.persistentDataPath + "/" + SAVE_PREFIX + "save_ig.dat");

		bf.Serialize (file, ds);
		file.Close();
	}

	private static void LoadData () {
		// With no file, canBeResumed stays false, so no resume is offered.
		if (File.Exists (Application.persistentDataPath + "/" + SAVE_PREFIX + "save_ig.dat")) {
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder (typeof(KoiKoiChallengeInGameDataSave));
			FileStream file = File.Open (Application.persistentDataPath + "/" + SAVE_PREFIX + "save_ig.dat", FileMode.Open);

			try {
				// Only KoiKoiChallengeInGameDataSave is accepted; on any exception the file is
				// closed and isLoaded stays false, so the next call retries.
				ds = (KoiKoiChallengeInGameDataSave)bf.Deserialize (file);
			} finally {
				file.Close();
			}
		}

		isLoaded = true;
	}
}

[Serializable]
class KoiKoiChallengeInGameDataSave {
	/// <summary>
	/// False by default, so a fresh record is never resumable.
	/// </summary>
	public bool canBeResumed = false;
	public int narutomakis;
	public int gameNumber;
	public int coins = 0;
}
