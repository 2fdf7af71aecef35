/*
 * Stores the best score as JSON in a file under the persistent data path. Data loads lazily on the
 * first BestScore call, and SaveBestScore writes only when the new score beats the stored one.
 */
using UnityEngine;
using System.IO;

public class Solitaire2Save
{
    const string SAVE_PREFIX = "hkr_solitaire__2_";
    static Solitaire2DataSave ds = new Solitaire2DataSave();
    static bool isLoaded = false;


    public static void SaveBestScore(int score)
    {
        if (score > BestScore())
        {
            ds.bestScore = score;
            SaveData();
        }
    }

    public static int BestScore()
    {
        if (!isLoaded) LoadData();
        return ds.bestScore;
    }



    static void SaveData()
    {
        string json = JsonUtility.ToJson(ds);
        File.WriteAllText(Application.persistentDataPath + "/" + SAVE_PREFIX + "save.dat", json);

        if (Debug.isDebugBuild) Debug.Log("Solitaire 2 Save");
    }

    static void LoadData()
    {
        // With no file, or with JSON that cannot be parsed, the default record stays and the best
        // score reads 0. The loaded flag is set either way, so loading is tried only once.
        if (File.Exists(Application.persistentDataPath + "/" + SAVE_PREFIX + "save.dat"))
        {
            try
            {
                string json = File.ReadAllText(Application.persistentDataPath + "/" + SAVE_PREFIX + "save.dat");
                Solitaire2DataSave loaded = JsonUtility.FromJson<Solitaire2DataSave>(json);
                if (loaded != null) ds = loaded;
            }
            catch (System.ArgumentException)
            {
            }
        }

        isLoaded = true;
    }
}

[System.Serializable]
class Solitaire2DataSave
{
    public int bestScore;
    public Solitaire2DataSave()
    {
        
    }
}
