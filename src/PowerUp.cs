using UnityEngine;

/// <summary>
/// A pickup that toggles a player mode when a layer-9 collider enters it. JetPack flips
/// IsFlyCharacter, counting a daily quest step on entry and unlocking an achievement on exit.
/// SkateBoard flips IsSlowMotion and unlocks its achievement on exit. After either, the pickup
/// hides its mesh and collider until LevelManager.Restart, and the Player-tagged body's vertical
/// velocity is zeroed.
/// </summary>
public class PowerUp : MonoBehaviour
{
    // ------------------ PUBLIC VARIABLES -------------------- \\
    public PowerUpType Type;
    // ------------------ PUBLIC VARIABLES -------------------- \\

    // -------------------------------------------- METHODS ---------------------------------------------- \\
    void Start()
    {
        LevelManager.Restart += LevelManager_Restart;
    }

    void LevelManager_Restart()
    {
        GetComponent<MeshRenderer>().enabled=true;
        GetComponent<BoxCollider2D>().enabled=true;
    }

    void OnDisable()
    {
        LevelManager.Restart -= LevelManager_Restart;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.layer == 9)
        {
            PlayerController player = col.gameObject.GetComponent<PlayerController>();
            switch (Type)
            {
                case PowerUpType.JetPack:

                    // Because this toggles, a second jetpack pickup ends flying instead of
                    // extending it.
                    player.IsFlyCharacter = !player.IsFlyCharacter;

                    if (player.IsFlyCharacter)
                        DailyQuest.IncreaseValue("dailyJetPackFly");
                    else
                        GameManager.UnlockAchievement("JetpackMaster");

                    break;
                case PowerUpType.SkateBoard:

                    player.IsSlowMotion = !player.IsSlowMotion;

                    if (!player.IsSlowMotion)
                        GameManager.UnlockAchievement("SkateboardMaster");
                    
                    // Pitch, speed and music pitch are reset to normal whether slow motion was
                    // just switched on or off.
                    player.currentPitch = 1;
                    player.Speed = player.OriginalSpeed;
                    MusicManager.ChangePitch(1);
                    break;
            }
           GetComponent<MeshRenderer>().enabled=false;
           GetComponent<BoxCollider2D>().enabled=false;

            Rigidbody2D rB = GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody2D>();
            // Horizontal speed is kept and only vertical motion is cleared, so the player does not
            // carry a jump or fall through the pickup.
            rB.velocity = new Vector2(rB.velocity.x, 0);
        }
    }
    // -------------------------------------------- METHODS ---------------------------------------------- \\
}
