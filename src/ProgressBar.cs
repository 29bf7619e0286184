/*
 * Shows level completion as a percent label and a clipped sprite width, computed from the player's
 * X between the start point and the finish's near edge. References are looked up when the level
 * loads, and FixedUpdate waits for LevelManager.IsInited.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    #region Sprites

    public tk2dClippedSprite progressbar;

    #endregion Sprites

    #region Text's

    public tk2dTextMesh procentText;

    #endregion Text's

    #region Instance
    private GameObject Player;

    private Transform PlayerTransform;

    private Transform FinishPointTransform;

    private Transform StartPointTransform;

    private GameObject FinishPoint;

    private GameObject StartPoint;
    #endregion Instance

    #region Variables

    public float progress;

    float FinishPointSizeX;

    #endregion Variables

    void Awake()
    {
        LevelManager.OnLoaded += Initialization;
    }

    void Initialization()
    {
        Player = LevelManager.GetPlayer();
        StartPoint = LevelManager.GetPlayerStart();
        FinishPoint = GameObject.FindWithTag("Finish");
        PlayerTransform = Player.GetComponent<Transform>();
        FinishPointTransform = FinishPoint.GetComponent<Transform>();
        StartPointTransform = StartPoint.GetComponent<Transform>();
        progressbar.clipTopRight = new Vector2(0, 1);
        FinishPointSizeX = FinishPoint.GetComponent<BoxCollider2D>().size.x;
    }

    void OnDisable()
    {
        LevelManager.OnLoaded -= Initialization;
    }

    void FixedUpdate()
	{
        if (!LevelManager.IsInited) return;

        // The finish edge is its X minus half its collider width: start 0, finish 105, width 10
        // gives edge 100, so a player at 50 shows 50%.
        progress = (PlayerTransform.position.x - StartPointTransform.position.x) / (FinishPointTransform.position.x - FinishPointSizeX / 2 - StartPointTransform.position.x) * 100;
        if (progress > 0)
        {
            // The label is capped at 100%, but the clip below uses the unclamped ratio.
            if (Mathf.RoundToInt(progress) <= 100)
            {
                procentText.text = Mathf.RoundToInt(progress) + "%";
            }
            else
            {
                procentText.text = "100%";
            }

            progressbar.clipTopRight = new Vector2(progress / 100, 1);
        }
		else
		{
            // At or behind the start, the bar empties and reads 0%.
            progressbar.clipTopRight = new Vector2(0, 1);
            procentText.text = "0%";
        }
    }
}
