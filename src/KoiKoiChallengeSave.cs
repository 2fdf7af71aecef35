/*
 * Stores the best challenge score in a binary file under persistentDataPath, kept in the static
 * ds. The file is read lazily on first use. SaveBestScore writes only when the new score is
 * higher. Reading goes through SaveDataBinder, so the file may only contain the expected data
 * type.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class KoiKoiChallengeSave {

	private const string SAVE_PREFIX = "hkr_challenge_";
	private static KoiKoiChallengeDataSave ds = new KoiKoiChallengeDataSave();
	private static bool isLoaded = false;

	public static void SaveBestScore (int score) {
		// BestScore loads the file first if needed, so the comparison is against the stored score,
		// not the default 0.
		if (score > BestScore()) {
			ds.bestScore = score;
			SaveData ();
		}
	}

	public static int BestScore() {
		if (!isLoaded) {
			LoadData ();
		}
		return ds.bestScore;
	}


	/** Save data */
	private static void SaveData () {
		BinaryFormatter bf = new BinaryFormatter();
		// File.Create overwrites any existing file with the current ds.
		FileStream file = File.Create (Application.persistentDataPath + "/" + SAVE_PREFIX + "save.dat");

		bf.Serialize (file, ds);
		file.Close();
		
		if (Debug.isDebugBuild) {
			Debug.Log ("KoiKoi Challenge Save");
		}
	}

	private static void LoadData () {
		// With no file, ds keeps its defaults (bestScore 0), and isLoaded is still set, so no
		// further load is attempted.
		if (File.Exists (Application.persistentDataPath + "/" + SAVE_PREFIX + "save.dat")) {
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder (typeof(KoiKoiChallengeDataSave));
			FileStream file = File.Open (Application.persistentDataPath + "/" + SAVE_PREFIX + "save.dat", FileMode.Open);

			try {
				// If Deserialize throws, the file is closed, the exception propagates and isLoaded
				// stays false, so the next read tries again.
				ds = (KoiKoiChallengeDataSave)bf.Deserialize (file);
			} finally {
				file.Close();
			}
		}

		isLoaded = true;
	}
}

[Serializable]
class KoiKoiChallengeDataSave {
	public int bestScore = 0;
}

/** Only lets the expected save type be read back */
class SaveDataBinder : SerializationBinder {
	private readonly Type allowedType;

	public SaveDataBinder (Type allowedType) {
		this.allowedType = allowedType;
	}

	/// <summary>
	/// Only the type name is checked; the assembly name is ignored, and any other type aborts
	/// deserialization with a SerializationException.
	/// </summary>
	public override Type BindToType (string assemblyName, string typeName) {
		if (typeName == allowedType.FullName) {
			return allowedType;
		}
		throw new SerializationException ("Unexpected type in save data: " + typeName);
	}
}
