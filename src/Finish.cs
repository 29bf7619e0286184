using UnityEngine;

/// <summary>
/// Ends the level when the Player-tagged object touches this trigger. It clears the player's
/// IsGame, sets the Idle animation, shows the finish window and makes the player's Rigidbody2D
/// kinematic. The collider is then disabled so this fires once, and LevelManager.Restart re-enables
/// it.
/// </summary>
public class Finish : MonoBehaviour
{
    void Start()
    {
        LevelManager.Restart += LevelManager_Restart;
    }

    private void LevelManager_Restart()
    {
        GetComponent<BoxCollider2D>().enabled = true;
    }

    void OnDisable()
    {
        LevelManager.Restart -= LevelManager_Restart;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Enter forwards to Stay so either callback can end the level, and the disabled collider
        // stops repeats.
        OnTriggerStay2D(col);
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.tag.Equals("Player"))
        {
            LevelEnd();
            GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    private void LevelEnd()
    {
        PlayerController player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        player.IsGame = false;
        CharacterSettings.SetAnimation("Idle");
        GameGUIManager.ShowFinishWindow();
        player.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
    }
}
