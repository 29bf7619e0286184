using UnityEngine;

/// <summary>
/// A hazard that kills a layer-9 object whose PlayerController has IsGame set, unlocking an
/// achievement chosen by its name field first. Only the None beat type fetches an animator, so
/// pausing animation off-screen applies to it alone. The ChangeColor type subscribes to the beat
/// while visible and tints the OnBeat object's sprite grey to white.
/// </summary>
public class Killer : MonoBehaviour
{

    /// <summary>
    /// This public field, not the object's own name, picks the achievement; only "Lava", "Saw" and
    /// "Thorn" unlock one.
    /// </summary>
    public string name = "none";
    tk2dSprite sprite;
    public GameObject OnBeat;
    public OnBeatType beatType;
    tk2dSpriteAnimator animator;
    bool IsVisible;

    void Start()
    {
        if (beatType == OnBeatType.None)
            animator = GetComponent<tk2dSpriteAnimator>();
    }

    void OnBecameVisible()
    {
        if (animator != null)
            if (!animator.enabled)
                animator.enabled = true;
        IsVisible = true;
        if (beatType == OnBeatType.ChangeColor)
        {
            // The sprite is fetched here, so the beat handler has it before it is first called.
            sprite = OnBeat.GetComponent<tk2dSprite>();
            BeatDetector.OnBeat += BeatDetector_OnBeat;
        }
    }
    void OnBecameInvisible()
    {
        if (animator != null)
            if (animator.enabled)
                animator.enabled = false;
        if (beatType == OnBeatType.ChangeColor)
        {
            BeatDetector.OnBeat -= BeatDetector_OnBeat;
        }
        IsVisible = false;
    }

    void BeatDetector_OnBeat(float obj)
    {
        if (IsVisible)
        {
            // Each channel is clamped to 0.6–1, so obj 0.3 gives grey 0.6 and obj 1.5 gives white.
            sprite.color = new Color(Mathf.Clamp(obj, 0.6f, 1.0f), Mathf.Clamp(obj, 0.6f, 1.0f), Mathf.Clamp(obj, 0.6f, 1.0f));
        }
    }

    void OnDisable()
    {
        // This unsubscribes again in case the object is disabled while still visible.
        if (beatType == OnBeatType.ChangeColor)
        {
            BeatDetector.OnBeat -= BeatDetector_OnBeat;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 9)
        {
            PlayerController player = collision.gameObject.GetComponent<PlayerController>();
            // A player that has already finished or died is ignored, so death and achievements
            // fire only during play.
            if (player.IsGame)
            {
                if (name == "Lava")
                    GameManager.UnlockAchievement("Lava");
                if (name == "Saw")
                    GameManager.UnlockAchievement("Saws");
                if (name == "Thorn")
                    GameManager.UnlockAchievement("Thorns");
                player.Death();
            }
        }
    }

    public enum OnBeatType
    {
        None, ChangeColor
    }

}
