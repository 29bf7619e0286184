using UnityEngine;

/// <summary>
/// The runner (tag "Player", layer 9): runs right at Speed while IsGame and jumps on a tap or the
/// Jump button when it stands on ground. Needs a Rigidbody2D and a BoxCollider2D centred near the
/// object; child 0 is the character.
/// </summary>
public class PlayerController : MonoBehaviour
{
	public bool IsGame;
	public float Speed;
	public float OriginalSpeed = 12f;
	public float JumpHeight = 17f;
	public float Gravity = 5f;
	/// <summary>
	/// 1 with normal gravity, -1 with reversed gravity: jumps go against gravity.
	/// </summary>
	public float jumpFactor = 1f;
	public float currentPitch = 1f;
	public bool IsSlowMotion;
	public GameObject Trace;
	public TemporarySaver temporarySaver;

	[HideInInspector]
	public Rigidbody2D rigidbody2DComp;

	// Pitch that slow motion eases down to, and how much it drops per second.
	const float SlowMotionPitch = 0.7f;
	const float PitchDropPerSecond = 0.3f;
	// Upward speed of the jetpack while the input is held.
	const float FlySpeed = 8f;
	// How far below the feet ground still counts as standing on it.
	const float GroundDistance = 0.1f;
	// Seconds between death and the game-over window.
	const float GameOverDelay = 0.5f;

	BoxCollider2D box;
	float startGravity;
	bool inAir;
	bool isFlyCharacter;
	int currentCoins;

	/// <summary>
	/// The jetpack: while set the player rises while the input is held and falls otherwise; the
	/// character's jetpack follows the flag.
	/// </summary>
	public bool IsFlyCharacter
	{
		get { return isFlyCharacter; }
		set
		{
			if (isFlyCharacter == value)
			{
				return;
			}
			isFlyCharacter = value;
			CharacterSettings.JetPack(value);
			if (!value && IsGame)
			{
				CharacterSettings.SetAnimation("Run");
			}
		}
	}

	/// <summary>
	/// Saved coins plus those picked up this run; shown on the game's coin counter.
	/// </summary>
	public int CurrentCoins
	{
		get { return currentCoins; }
		set
		{
			currentCoins = value;
			if (GameGUIManager.instance != null && GameGUIManager.instance.CoinsCountText != null)
			{
				GameGUIManager.instance.CoinsCountText.text = value.ToString();
			}
		}
	}

	void Awake()
	{
		rigidbody2DComp = GetComponent<Rigidbody2D>();
		box = GetComponent<BoxCollider2D>();
		startGravity = Gravity;
	}

	void Start()
	{
		if (temporarySaver == null)
		{
			temporarySaver = TemporarySaver.instance;
		}
		CurrentCoins = PlayerPrefsSerializer.Load<int>("Coins");
	}

	void Update()
	{
		if (!IsGame)
		{
			return;
		}

		if (IsSlowMotion)
		{
			currentPitch = Mathf.Max(SlowMotionPitch, currentPitch - PitchDropPerSecond * Time.deltaTime);
			Speed = OriginalSpeed * currentPitch;
			MusicManager.ChangePitch(currentPitch);
		}

		rigidbody2DComp.gravityScale = Gravity;
		rigidbody2DComp.velocity = new Vector2(Speed, rigidbody2DComp.velocity.y);

		if (IsFlyCharacter)
		{
			bool held = Input.GetMouseButton(0) || Input.touchCount > 0 || Input.GetButton("Jump");
			if (held)
			{
				rigidbody2DComp.velocity = new Vector2(Speed, FlySpeed * jumpFactor);
			}
			return;
		}

		bool pressed = Input.GetMouseButtonDown(0) || Input.GetButtonDown("Jump") ||
			(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began);
		if (pressed)
		{
			Jumping(false);
		}
		else if (inAir && rigidbody2DComp.velocity.y * jumpFactor <= 0 && IsGrounded())
		{
			inAir = false;
			CharacterSettings.SetAnimation("Run");
		}
	}

	/// <summary>
	/// Jumps when forced (a trampoline) or when standing on ground.
	/// </summary>
	public void Jumping(bool force)
	{
		if (force || IsGrounded())
		{
			rigidbody2DComp.velocity = new Vector2(rigidbody2DComp.velocity.x, JumpHeight * jumpFactor);
			inAir = true;
			if (!IsFlyCharacter)
			{
				CharacterSettings.SetAnimation("Jump");
			}
		}
	}

	/// <summary>
	/// Ground is a solid collider just past the feet, on the side gravity pulls to. The ray starts
	/// outside the player's own collider so it cannot hit it.
	/// </summary>
	bool IsGrounded()
	{
		Vector2 down = new Vector2(0, -jumpFactor);
		Vector3 scale = transform.localScale;
		Vector2 centre = (Vector2)transform.position + new Vector2(box.offset.x * scale.x, box.offset.y * scale.y);
		float halfHeight = box.size.y * Mathf.Abs(scale.y) / 2f;
		RaycastHit2D hit = Physics2D.Raycast(centre + down * (halfHeight + 0.01f), down, GroundDistance);
		return hit.collider != null && !hit.collider.isTrigger;
	}

	/// <summary>
	/// Stops the run and plays the death sound; the game-over window follows shortly.
	/// </summary>
	public void Death()
	{
		IsGame = false;
		Speed = 0;
		rigidbody2DComp.velocity = Vector2.zero;
		rigidbody2DComp.isKinematic = true;
		MusicManager.PlaySFX(SfxType.DEATH);
		Invoke("ShowGameOver", GameOverDelay);
	}

	void ShowGameOver()
	{
		GameGUIManager.ShowGameOverWindow();
	}

	/// <summary>
	/// Back to the state a run starts in, waiting for the tap: normal gravity, speed and pitch, no
	/// jetpack, the character and trace shown, and the coins as saved.
	/// </summary>
	public void ResetRun()
	{
		CancelInvoke();
		IsGame = false;
		Speed = 0;
		IsFlyCharacter = false;
		IsSlowMotion = false;
		currentPitch = 1;
		inAir = false;

		if (jumpFactor < 0)
		{
			transform.localScale = new Vector3(transform.localScale.x, -transform.localScale.y, transform.localScale.z);
		}
		jumpFactor = 1;
		Gravity = startGravity;
		rigidbody2DComp.gravityScale = Gravity;
		rigidbody2DComp.velocity = Vector2.zero;

		transform.GetChild(0).gameObject.SetActive(true);
		if (Trace != null)
		{
			Trace.SetActive(true);
		}
		CurrentCoins = PlayerPrefsSerializer.Load<int>("Coins");
	}
}
