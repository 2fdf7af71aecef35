/*
 * Keeps the victory count in a JSON file under the persistent data path. The file is loaded the
 * first time Victories is read and rewritten after each new victory.
 */
using System.IO;
using UnityEngine;

[System.Serializable]
class SolitaireDataSave {
    public int victories;
};

public class SolitaireSave {
    const string SAVE_PREFIX = "hkr_solit_";

    private static SolitaireDataSave ds = new SolitaireDataSave();
    private static bool isLoaded = false;

    public static void SaveNewVictory() {
        ds.victories = ds.victories + 1;
        SaveData();
    }

    public static int Victories() {
        if (!isLoaded) { LoadData(); }
        return ds.victories;
    }

    private static void SaveData(){
		File.WriteAllText(Application.persistentDataPath + "/"+SAVE_PREFIX+"save.dat", JsonUtility.ToJson(ds));
        if (Debug.isDebugBuild) { Debug.Log("Solitaire Save"); }
    }
    
    private static void LoadData(){
        if (File.Exists (Application.persistentDataPath + "/"+SAVE_PREFIX+"save.dat")) {
            try {
                SolitaireDataSave loaded = JsonUtility.FromJson<SolitaireDataSave>(File.ReadAllText(Application.persistentDataPath + "/"+SAVE_PREFIX+"save.dat"));
                // Malformed JSON throws ArgumentException, which is swallowed, so the count stays
                // as it was.
                if (loaded != null) { ds = loaded; }
            } catch (System.ArgumentException) {
            }
        }
        // Set even when there is no file or it fails to parse, so the file is read at most once.
        isLoaded = true;
    }

}
