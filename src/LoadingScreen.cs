using UnityEngine;

/// <summary>
/// Drives the transition into a level. Awake stores the instance and keeps parent alive across
/// scene loads. LoadLevel shows the GUI loading screen and slides the transition to local x -55
/// over 0.4 s. When the slide ends, iTween calls LoadLevel_internal on Levels with the index.
/// DestroyObjects later removes the persisted objects.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    public GameObject[] dontDestroyObjects;
    public GameObject parent;
    public GameObject Levels;

    public static LoadingScreen instance
    {
        get;
        private set;
    }
    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(parent);
    }

    public static void LoadLevel(int index)
    {
        GameObject.FindGameObjectWithTag("GUI").GetComponent<GUIManager>().LoadingScreen.SetActive(true);
        iTween.MoveTo(GUIManager.instance.transition, iTween.Hash("x", -55f, "time", 0.4f, "islocal", true, "oncomplete", "LoadLevel_internal", "OnCompletetarget", instance.Levels, "oncompleteparams", index));
        // The parent's second child is destroyed as the slide starts, not when it completes.
        Destroy(instance.parent.transform.GetChild(1).gameObject);
    }

    public static void DestroyObjects()
    {
        // This does nothing if no LoadingScreen has woken, so it can be called from any scene.
        if (instance == null)
            return;
        foreach (GameObject obj in instance.dontDestroyObjects)
            Destroy(obj);
    }
}
