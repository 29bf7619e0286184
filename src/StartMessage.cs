/*
 * Tap-to-start prompt that holds the player still until the first input of each attempt. On load
 * it either opens the last-checkpoint window, which keeps the prompt blocked while
 * lastCheckpointAnswered is false, or marks the question answered. Each frame before the start it
 * re-freezes the player and shows the attempt count; a click, key or touch outside UI starts the
 * run, music and effects. A restart clears the started flag so the prompt returns.
 */
using UnityEngine;

public class StartMessage : MonoBehaviour {

    #region Other

    PlayerController playerController;

    bool bIsStarted = false;

    bool IsTouched = false;
    #endregion

    public TemporarySaver temporarySaver;


    public tk2dTextMesh attemptText;

    Vector3 offset = new Vector3(0f, -2f, 0f);

    public static StartMessage instance { get; private set; }

    /// <summary>
    /// Static, so it is reset in Awake for each new prompt; while false, Update keeps the player
    /// idle and frozen.
    /// </summary>
    public static bool lastCheckpointAnswered = false;

    void Awake()
    {
        instance = this;
        lastCheckpointAnswered = false;
        LevelManager.Restart += LevelManager_Restart;
        LevelManager.OnLoaded += LevelManager_OnLoaded;

        HideMessage();
    }
    
    void LevelManager_OnLoaded()
    {
        playerController = LevelManager.GetPlayer().GetComponent<PlayerController>();
        if (StartFromLastCheckpoint.CheckExistLastCheckpoint())
        {
            GameGUIManager.ShowLastCheckpointWindow();
        }
        else
        {
            lastCheckpointAnswered = true;
        }
    }

    void LevelManager_Restart()
    {
        bIsStarted = false;
    }

    void OnDisable()
    {
        IsTouched = false;
        LevelManager.Restart -= LevelManager_Restart;
        LevelManager.OnLoaded -= LevelManager_OnLoaded;
    }

    void Update()
    {
        // While running, the pause button is pinned at its local origin every frame.
        if (playerController.IsGame)
            GameGUIManager.instance.PauseButton.transform.localPosition = new Vector3(0, 0, 0);
        
        if(!lastCheckpointAnswered)
        {
            HideMessage();
            CharacterSettings.SetAnimation("Idle");
            playerController.IsGame = false;
            playerController.Speed = 0;
        }
        else
        {
            // After the run starts, nothing below runs until a restart clears bIsStarted.
            if (bIsStarted || !LevelManager.IsInited)
                return;

            if (Input.touchCount > 0)
            {
                // A touch on a tk2dUIItem returns early, so pressing a UI button never starts the
                // run.
                RaycastHit2D colliderButton = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (colliderButton.collider != null)
                {
                    if (colliderButton.collider.GetComponent<tk2dUIItem>() != null)
                    {
                        return;
                    }
                }

                // IsTouched marks a touch that began outside UI, so only that touch's release
                // counts below.
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                    IsTouched = true;
                else IsTouched = false;
            }

            // The prompt stays inactive while the pause popup is open.
            if (PauseMenu.instance != null && PauseMenu.instance.gameObject.activeSelf)
            {
                return;
            }

            transform.position = new Vector3(transform.position.x, LevelManager.GetPlayer().transform.position.y + offset.y, transform.position.z);

            // Release events start the run; Submit counts only with no active touches.
            bool clicked = Input.GetMouseButtonUp(0) || Input.GetButtonUp("Jump") ||
                (Input.GetButtonUp("Submit") && Input.touchCount == 0) || (IsTouched && Input.touchCount > 0 ? Input.GetTouch(0).phase == TouchPhase.Ended : false);
            if (clicked)
            {
                CharacterSettings.SetAnimation("Run");
                CharacterSettings.EnableFX();
                playerController.IsGame = true;
                // Physics goes back to dynamic and speed to OriginalSpeed, undoing the freeze
                // applied on every waiting frame.
                playerController.rigidbody2DComp.isKinematic = false;
                playerController.Speed = playerController.OriginalSpeed;
                bIsStarted = true;
                MusicManager.PlayMusic(LevelManager.instance.soundTrack, false);
                HideMessage();
            }
            else
            {
                // A running pause-button tween is destroyed so it can't move the button off its
                // pinned origin.
                var tween = GameGUIManager.instance.PauseButton.GetComponent<iTween>();
                if (tween != null)
                {
                    Destroy(tween);
                }

                GameGUIManager.instance.PauseButton.transform.localPosition = new Vector3(0, 0, 0);
                ShowMessage();
                // Horizontal velocity is zeroed but vertical kept, then the body is made
                // kinematic.
                playerController.rigidbody2DComp.velocity = new Vector2(0f, playerController.rigidbody2DComp.velocity.y);
                playerController.rigidbody2DComp.isKinematic = true;
                CharacterSettings.DisableFX();
                CharacterSettings.SetAnimation("Idle");
                playerController.IsGame = false;
                playerController.Speed = 0;
            }
        }
    }

    void HideMessage()
    {
        attemptText.gameObject.SetActive(false);
        GetComponent<MeshRenderer>().enabled = false;
        transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = false;
    }

    void ShowMessage()
    {
        if (MusicManager.IsPlay())
        {
            MusicManager.StopMusic();
        }
        
        attemptText.gameObject.SetActive(true);
        // The attempt label sits 3 units below the Player-tagged object, and $$ in the localized
        // text becomes the attempt count.
        attemptText.transform.position = new Vector3(attemptText.transform.position.x, GameObject.FindWithTag("Player").transform.position.y - 3, attemptText.transform.position.z);
        attemptText.text = LocalizationText.GetText("attemptText", "ATTEMPT $$").Replace("$$", temporarySaver.attempt.ToString());

        GetComponent<MeshRenderer>().enabled = true;
        transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = true;
    }

}
