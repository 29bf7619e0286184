using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A lazily created singleton holding a list of per-level costs. The instance getter first looks
/// for an existing LevelsCost in the scene, and failing that instantiates the General/LevelsCost
/// prefab from Resources. isActive reports whether one is already cached without creating one.
/// GetLevelCost maps 1-based level numbers onto the list.
/// </summary>
[System.Serializable]
public class LevelsCost : MonoBehaviour
{
    // ------------------ PUBLIC VARIABLES -------------------- \\
    public List<int> Cost;
    // ------------------ PUBLIC VARIABLES -------------------- \\

    // ------------------ GETTERS -------------------- \\
    public static bool isActive
    {
        get
        {
            // This checks only the cached field, so it stays false until instance has been read.
            return _instance != null;
        }
    }

    private static LevelsCost _instance;

    public static LevelsCost instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(LevelsCost)) as LevelsCost;
                if (_instance == null)
                {
                    var gO = Instantiate(Resources.Load("General/LevelsCost", typeof(GameObject))) as GameObject;
                    _instance = gO.GetComponent<LevelsCost>();
                }
            }
            return _instance;
        }
    }

    // ------------------ GETTERS -------------------- \\

    public static int GetLevelCost(int Level)
    {
        // With three costs, level 3 returns Cost[2], while level 0 or 4 logs a warning and returns
        // 0.
        if (Level <= instance.Cost.Count && Level > 0)
        {
            return instance.Cost[Level - 1];
        }
        else
        {
            Debug.LogWarning("LevelCost", "Invalid level index"); return 0;
        }
    }
}
