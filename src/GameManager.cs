/*
 * Keeps one persistent GameManager, connects to Google Play through a plugin wrapper, and turns
 * achievement names into plugin calls and analytics reports. A PlayerPrefs key "GPG" records
 * whether the player wants to be signed in: connecting sets it to 1 and disconnecting sets it to
 * 0. Initialization waits 3 seconds before it connects. A successful connection then asks the
 * plugin to load achievements. Incremental achievements count up on the instance and unlock once
 * their count reaches its maximum.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using UnionAssets.FLE;
using UnityEngine.SocialPlatforms;

public class GameManager : MonoBehaviour 
{
  /// <summary>
  /// Inspector entry for one achievement. GetAchievementID matches it by name. Of the two store
  /// ids, only GooglePlayId is read here.
  /// </summary>
  [System.Serializable]
  public struct Achievement
  {
    public string name;
    public string GooglePlayId;
    public string AppStoreId;
    public bool IsIncrement;
    public int MaxIncrementValue;
  }

  /// <summary>
  /// Runtime counter for one incremental achievement. CurrentValue starts at 0 because the array is
  /// freshly allocated.
  /// </summary>
  public struct IncrementableAchievement
  {
    public string Name;
    public float CurrentValue;
    public int MaxValue;
  }

  public Achievement[] achievements;
  public IncrementableAchievement[] incrementAchievements;
  /// <summary>
  /// Filled by ProcessLoadedAchievements and searched by GetAchievementFromGC.
  /// </summary>
  public IAchievement[] achievements_GC;

  static GameManager _instance;
  bool isConnected = false;
  public static bool IsInit = false;

  public static bool isActive
  {
    get { return _instance != null; }
  }

  /// <summary>
  /// Resolves lazily: it uses a GameManager already in the scene, otherwise it instantiates the
  /// "GameManager" prefab from Resources and keeps it across scene loads.
  /// </summary>
  public static GameManager instance
  {
    get
    {
      if (_instance == null)
      {
        _instance = FindObjectOfType(typeof(GameManager)) as GameManager;
        if (_instance == null)
        {
          GameObject go = Instantiate(Resources.Load("GameManager", typeof(GameObject))) as GameObject;
          DontDestroyOnLoad(go);
          _instance = go.GetComponent<GameManager>();
        }
      }

      return _instance;
    }
  }

  /// <summary>
  /// Makes two passes, first counting and then filling. For example, five entries with two marked
  /// IsIncrement give an array of two with their names and maxima.
  /// </summary>
  public static IncrementableAchievement[] GetIncrementAchievements()
  {
    int count = 0;

    foreach (Achievement ach in instance.achievements)
    {
      if (ach.IsIncrement)
      {
        count++;
      }
    }

    IncrementableAchievement[] incrementableAchievements = new IncrementableAchievement[count];
    int i = 0;

    foreach (Achievement ach in instance.achievements)
    {
      if (ach.IsIncrement)
      {
        incrementableAchievements[i].Name = ach.name;
        incrementableAchievements[i].MaxValue = ach.MaxIncrementValue;
        i++;
      }
    }

    return incrementableAchievements;
  }

  /// <summary>
  /// The first entry with a matching name wins. An unknown name returns an empty string, and
  /// UnlockAchievement still passes that on to the plugin.
  /// </summary>
  public static string GetAchievementID(string name)
  {
    for (int i = 0; i < instance.achievements.Length; i++)
    {
      if (instance.achievements[i].name == name)
      {
        return instance.achievements[i].GooglePlayId;
      }
    }

    Debug.Log("GameManager", "Achievement " + name + " not found :(");

    return string.Empty;
  }

  /// <summary>
  /// Returns null when nothing has been loaded or no id matches.
  /// </summary>
  public static IAchievement GetAchievementFromGC(string id)
  {
    if (instance.achievements_GC != null && instance.achievements_GC.Length > 0)
    {
      for (int i = 0; i < instance.achievements_GC.Length; i++)
      {
        if (instance.achievements_GC[i].id == id)
        {
          return instance.achievements_GC[i];
        }
      }
    }

    Debug.Log("Achievement with id: " + id + "not found");
    return null;
  }

  public static void Initialization()
  {
    DontDestroyOnLoad(instance);

    // Invoke finds the method by its string name, so renaming Initialization_internal stops the
    // delayed connect without any compile error.
    instance.Invoke("Initialization_internal", 3f);
  }

  void Initialization_internal()
  {
    GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;

    // Connects when the key is absent or equals 1, so a Disconnect, which stores 0, keeps auto
    // sign-in off on later launches.
    if (!PlayerPrefs.HasKey("GPG") || (PlayerPrefs.HasKey("GPG") && PlayerPrefs.GetInt("GPG", 1) == 1))
      SA_Singleton<GooglePlayConnection>.Instance.Connect();
  }

  public static void Connect()
  {
    PlayerPrefs.SetInt("GPG", 1);
    SA_Singleton<GooglePlayConnection>.Instance.Connect();
  }

  public static bool IsConnected()
  {
    return instance.isConnected;
  }

  public static void Disconnect()
  {
    instance.isConnected = false;

    SA_Singleton<GooglePlayConnection>.Instance.Disconnect();

    PlayerPrefs.SetInt("GPG", 0);
  }

  /// <summary>
  /// On success it subscribes to the achievements-loaded event before requesting the load, so the
  /// callback is in place when the result arrives.
  /// </summary>
  static void ActionConnectionResultReceived(GooglePlayConnectionResult result)
  {
    if (result.IsSuccess)
    {
      instance.isConnected = true;

      PlayerPrefs.SetInt("GPG", 1);

      Debug.Log("Connected!");

      GooglePlayManager.ActionAchievementsLoaded += OnAchivmentsLoaded;

      SA_Singleton<GooglePlayManager>.Instance.LoadAchievements();
    }
    else
    {
      instance.isConnected = false;

      Debug.Log("Cnnection failed with code: " + result.code.ToString());
    }
  }

  static void OnAchivmentsLoaded(GooglePlayResult result)
  {
    // Unsubscribes first because each successful connection adds the handler again, and this keeps
    // it to one call per load.
    GooglePlayManager.ActionAchievementsLoaded -= OnAchivmentsLoaded;

    if (result.isSuccess)
    {
      foreach (GPAchievement achievement in SA_Singleton<GooglePlayManager>.Instance.Achievements)
      {
        Debug.Log(achievement.Id);
        Debug.Log(achievement.Name);
        Debug.Log(achievement.Description);
        Debug.Log(achievement.Type);
        Debug.Log(achievement.State);
        Debug.Log(achievement.CurrentSteps);
        Debug.Log(achievement.TotalSteps);
      }

      Debug.Log("Total Achievements:" + SA_Singleton<GooglePlayManager>.Instance.Achievements.Count);
    }
  }

  /// <summary>
  /// Uses Unity's Social API rather than the plugin. Its callback is what fills achievements_GC.
  /// </summary>
  void ProcessAuthentication(bool success)
  {
    if (success)
    {
      Debug.Log("Authenticated, checking achievements");

      // Request loaded achievements, and register a callback for processing them
      Social.LoadAchievements(ProcessLoadedAchievements);
    }
    else
      Debug.Log("Failed to authenticate");
  }

  void ProcessLoadedAchievements(IAchievement[] achievements)
  {
    // The array is allocated even when empty, so GetAchievementFromGC then finds no entries and
    // returns null.
    achievements_GC = new IAchievement[achievements.Length];

    if (achievements.Length == 0)
    {
      Debug.Log("Error: no achievements found");
    }
    else
    {
      for (int i = 0; i < achievements.Length; i++)
      {
        achievements_GC[i] = achievements[i];
      }

      Debug.Log("Got " + achievements.Length + " achievements");
    }
  }

  public static void UnlockAchievement(string name)
  {
    string id = GetAchievementID(name);

    Debug.Log("GameManager", "Unlocking achievement with id: " + id + "(" + name + ")...");

    SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(id);

    // Outside the Menu scene, the level number is parsed from the name of the object tagged
    // TileMap. That object must exist and its name must be an integer, or int.Parse throws.
    if (SceneManager.GetActiveScene().name == "Menu")
      Analytics.AchievementsGet(name, 0);
    else
      Analytics.AchievementsGet(name, int.Parse(GameObject.FindWithTag("TileMap").name));
  }

  public static void IncrementAchievement(string name)
  {
    // Builds the counters from the inspector list on first use.
    if (instance.incrementAchievements == null || instance.incrementAchievements.Length == 0)
    {
      instance.incrementAchievements = GetIncrementAchievements();
    }

    for (int i = 0; i < instance.incrementAchievements.Length; i++)
    {
      if (instance.incrementAchievements[i].Name == name)
      {
        // With MaxValue 3, the first three calls raise CurrentValue to 3 and the fourth unlocks,
        // as does every later call. With MaxValue 0, the first call unlocks.
        if (instance.incrementAchievements[i].CurrentValue < instance.incrementAchievements[i].MaxValue &&
           instance.incrementAchievements[i].MaxValue != 0)
        {
          instance.incrementAchievements[i].CurrentValue+=1;
        }
        else
        {
          UnlockAchievement(name);
        }
      }
    }
  }

  public static void ResetAchievements()
  {
    SA_Singleton<GooglePlayManager>.Instance.ResetAllAchievements();
  }
}
