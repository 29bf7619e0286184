using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System;

/// <summary>
/// Loads level prefabs from Resources under Levels/&lt;zone&gt;/&lt;index&gt;. Awake registers the
/// static instance, and if a TemporarySaver is assigned it resets its coins and loads the saved
/// zone and level. LoadLevel runs its async load as a coroutine on that instance, so Awake must run
/// first. The level is named by its index and placed at (-19, -8, 0). GetLevelNames and
/// GetLastLevel read level prefab files from disk to find the highest level number.
/// </summary>
public class LevelLoader : MonoBehaviour
{
    // ------------------ GETTERS -------------------- \\
    public static LevelLoader instance
    {
        get;
        private set;
    }
    // ------------------ GETTERS -------------------- \\

    public TemporarySaver tempSaver;
    public static GameObject level;

    private void Awake()
    {
        // Assets no longer referenced are freed before the next level's assets are loaded.
        Resources.UnloadUnusedAssets();
        instance = this;
        if (tempSaver)
        {
            tempSaver.CurrentCoins = 0;
            LoadLevel(tempSaver.zone, tempSaver.levelIndex);
        }
    }
    public static bool CheckExistLevel(Zones zone, int levelIndex)
    {
        // This is a synchronous load, used only to test whether the prefab path resolves.
        return (Resources.Load("Levels/" + zone + "/" + levelIndex, typeof(GameObject)) as GameObject) != null;
    }
    #region Load levels

    public static void LoadLevel(Zones zone, int levelIndex)
    {
        switch(zone)
        {
            case Zones.Hell:
                CreateHellBackground();
                break;
        }
        // True in play mode or in a built player; in the editor outside play mode only the
        // background and camera steps run.
        if (Application.isPlaying || !Application.isEditor)
        {
            var time = DateTime.Now;
            Debug.Log("Loading", "Loading Levels/" + zone + "/" + levelIndex + " level...");
            instance.StartCoroutine(LoadAsyncAsset("Levels/" + zone + "/" + levelIndex, asset =>
             {
                 level = Instantiate(asset as GameObject);
                 var nowTime = DateTime.Now;
                 Debug.Log("Loading", "Time loading: " + (nowTime - time).TotalSeconds);
                 level.name = levelIndex.ToString();
                 level.transform.position = new Vector3(-19, -8, 0);
             }));
        }

        // This runs as soon as the coroutine has started, so "Main Camera" is gone before the
        // level prefab is instantiated.
        DestroyObject("Main Camera");
    }
    public static IEnumerator LoadAsyncAsset(string path, System.Action<object> callback)
    {
        ResourceRequest resReq = Resources.LoadAsync(path);
        while (!resReq.isDone) // wait until the file is loaded
        {
            // The loop waits one frame per check until the request finishes, then hands the loaded
            // asset to the callback if one was given.
            yield return 0;
        }
        if (callback != null) callback(resReq.asset);
    }

    private static void CreateHellBackground()
    {
        UnityEngine.Object background = Resources.Load("Background/HellBackground", typeof(GameObject));
        Instantiate(background, Vector3.zero, Quaternion.identity);
        Debug.Log("Loading", "Background is created.");
    }
    private static void DestroyObject(string ObjectName)
    {
        if (GameObject.Find(ObjectName))
        {
            DestroyImmediate(GameObject.Find(ObjectName));
        }
    }

    #endregion Load levels

    public static List<string> GetLevelNames(Zones zone)
    {
        // Files are listed on disk under Application.dataPath rather than through Resources, so
        // only levels that exist there as .prefab files are found.
        var levelsNames = Directory.GetFiles(Application.dataPath + "/Resources/Levels/" + zone);
        var levels = new List<string>();
        if (levelsNames.Length > 0)
        {
            for (int i = 0; i < levelsNames.Length; i++)
            {
                // "3.prefab" gives "3", while its "3.prefab.meta" companion is skipped.
                if (levelsNames[i].Contains(".prefab") && !levelsNames[i].Contains(".meta"))
                    levels.Add(Path.GetFileNameWithoutExtension(levelsNames[i]));
            }
        }
        return levels;
    }
    public static int GetLastLevel(Zones zone)
    {
        var levelsNames = GetLevelNames(zone).ToArray();
        int maxLevelNumber = 0;
        foreach (var name in levelsNames)
        {
            int levelNumber;
            // A name that does not parse gives 0 and never raises the maximum. Names "1", "2" and
            // "10" return 10, and an empty zone returns 0.
            int.TryParse(name, out levelNumber);
            if (levelNumber > maxLevelNumber) maxLevelNumber = levelNumber;
        }
        return maxLevelNumber;
    }
}
