/*
 * A coin that bobs to the music beat and is collected on contact with the Player-tagged object.
 * Collecting hides the coin and its collider, adds one to both the PlayerController and its
 * temporarySaver coin counts, and records a daily quest step. It also shows a "+1" child (child 0)
 * that rises for up to five seconds. The PlayerController is looked up once after the level loads,
 * outside the Menu scene, and collection reads it. LevelManager.Restart puts every part back.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    // COMPONENTS
    PlayerController PlayerController;
    MeshRenderer mesh;
    Collider2D colliderComp;
    MeshRenderer PlusOneMeshRender;
    tk2dSprite backgroundSprite;
    tk2dSpriteAnimator animator;
    // COMPONENTS

    // VARIABLES
    Transform thisTransform;
    Vector3 oldPosition;
    float DestroyTimer = 5f;
    // VARIABLES

    void Start()
    {
        // Subscribed in Start and removed in OnDestroy, so a disabled coin follows the beat again
        // once re-enabled.
        BeatDetector.OnBeat += BeatDetector_OnBeat;
        animator = GetComponent<tk2dSpriteAnimator>();
        mesh = GetComponent<MeshRenderer>();
        colliderComp = GetComponent<CircleCollider2D>();
        // PlusOne
        PlusOneMeshRender = transform.GetChild(0).GetComponent<MeshRenderer>();
        backgroundSprite = transform.GetChild(1).GetComponent<tk2dSprite>();
        PlusOneMeshRender.enabled = false;
        // PlusOne
        thisTransform = transform;
        // The rest position is kept so each beat offset is applied from it rather than added to
        // the last one, which would make the coin drift.
        oldPosition = thisTransform.position;
        LevelManager.Restart += LevelManager_Restart;
        LevelManager.OnLoaded += LevelManager_OnLoaded;
    }

    void BeatDetector_OnBeat(float obj)
    {
        // Bobbing stops while the "+1" is showing, so a collected coin no longer moves with the
        // beat.
        if(!PlusOneMeshRender.enabled)
        {
            // For example, obj 1 lifts the coin 0.5 units and moves it 1 unit toward negative z;
            // the alpha below becomes 0.5, and any obj at or under 0.5 leaves the background
            // transparent.
            thisTransform.position = oldPosition + new Vector3(0, obj / 2, -1);
            backgroundSprite.color = new Color(1, 1, 1, Mathf.Clamp(obj - 0.5f, 0, 1));
        }
    }

    void LevelManager_OnLoaded()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Menu")
            if (GameObject.FindGameObjectWithTag("Player"))
            {
                 PlayerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
            }
        // The handler removes itself after its first call, so PlayerController is set from the
        // first loaded event only.
        LevelManager.OnLoaded -= LevelManager_OnLoaded;
    }

    void OnDestroy()
    {
        BeatDetector.OnBeat -= BeatDetector_OnBeat;
        LevelManager.Restart -= LevelManager_Restart;
    }
    void LevelManager_Restart()
    {
        PlusOneMeshRender.enabled = false;
        // The "+1" child has risen during Update, so it is moved back onto the coin before it can
        // be shown again.
        transform.GetChild(0).transform.position = transform.position;
        mesh.enabled = true;
        backgroundSprite.GetComponent<MeshRenderer>().enabled = true;
        colliderComp.enabled=true;
        DestroyTimer = 5;
    }
    void OnBecameInvisible()
    {
        if (animator.enabled)
        {
            animator.enabled = false;
        }
    }
    void OnBecameVisible()
    {
        if (!animator.enabled)
        {
            animator.enabled = true;
        }
    }
    void Update()
    {
        // Nothing animates until LevelManager reports it is initialised.
        if (!LevelManager.IsInited) return;
        if (PlusOneMeshRender.enabled)
        {
            // The "+1" rises 5 units per second. Once DestroyTimer passes zero, its renderer is
            // switched off, and that also ends this block on later frames.
            transform.GetChild(0).transform.position += new Vector3(0, 5 * Time.deltaTime, 0);
            DestroyTimer -= Time.deltaTime;
            PlusOneMeshRender.enabled = PlusOneMeshRender.enabled && DestroyTimer > 0;
        }

    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag.Equals("Player"))
        {
            PlusOneMeshRender.enabled = true;
            transform.GetChild(0).gameObject.transform.position = this.transform.position;
            PlayerController.CurrentCoins++;
            PlayerController.temporarySaver.CurrentCoins++;
            mesh.enabled = false;
            backgroundSprite.GetComponent<MeshRenderer>().enabled = false;
            colliderComp.enabled = false;
            DailyQuest.IncreaseValue("dailyCoinsCount");
        }
    }
}
