using UnityEngine;

public class DangerousObject : MonoBehaviour
{
  public enum DangerousObjectType
  {
    SlideUpDown
  }

  [Header("General")]
  public float movementSpeed = 10.0f;

  float startY;
  float slideEndPoint = 10.0f;

  bool forwardMotion = false;
  bool isRewind = false;

  Transform thisTransform;

  PlayerController playerController;

  float distance;

	void Start ()
  {
    thisTransform = GetComponent<Transform>();
    LevelManager.Restart += LevelManager_Restart;
    LevelManager.OnLoaded += LevelManager_OnLoaded;

    startY = thisTransform.position.y;

    RaycastHit2D hitInfo = Physics2D.Raycast(thisTransform.position - new Vector3(0, 2, 0), Vector2.down);
    // The ray starts 2 units below the object so it does not hit its own collider; the 1.6 offset
    // keeps the lowest point above the surface hit.
    slideEndPoint = Mathf.Abs(thisTransform.position.y - hitInfo.point.y - 1.6f);
  }

  void OnDestroy()
  {
    LevelManager.Restart -= LevelManager_Restart;
    LevelManager.OnLoaded -= LevelManager_OnLoaded;
  }

  void LevelManager_OnLoaded()
  {
    playerController = GameObject.FindWithTag("Player").GetComponent<PlayerController>();
  }

  void LevelManager_Restart()
  {
    // Restart can fire before Start has cached the transform.
    if (thisTransform != null)
    {
      thisTransform.position = new Vector3(thisTransform.position.x, startY, thisTransform.position.z);
    }
    forwardMotion = false;
    isRewind = false;
  }

  void Rewind()
  {
    // Estimates how far the hazard would have travelled by the time the player arrives, so its
    // phase matches a fresh run. With no horizontal player velocity it waits for the next frame.
    if (playerController.rigidbody2DComp.velocity.x == 0)
      return;
    float t = Mathf.Abs(playerController.transform.position.x - thisTransform.position.x) / playerController.rigidbody2DComp.velocity.x * movementSpeed;

    float newY = 0.0f;

    // Even k means the hazard is on a downward pass, odd k on an upward one. Example:
    // slideEndPoint 4, t 9 gives k 2, so newY = startY - 1.
    int k = (int)(t / slideEndPoint);
    if (k % 2 != 0)
    {
      newY = startY - slideEndPoint + t % slideEndPoint;
      forwardMotion = false;
    }
    else
    {
      newY = startY - t % slideEndPoint;
      forwardMotion = true;
    }


    thisTransform.position = new Vector3(thisTransform.position.x, newY, thisTransform.position.z);
    isRewind = true;
  }

  void Animate()
  {
    if (forwardMotion)
    {
      if (thisTransform.position.y > startY - slideEndPoint)
      {
        thisTransform.position -= new Vector3(0, movementSpeed * Time.deltaTime, 0);
      }
      else
      {
        forwardMotion = false;
      }
    }
    else
    {
      if (thisTransform.position.y < startY)
      {
        thisTransform.position += new Vector3(0, movementSpeed * Time.deltaTime, 0);
      }
      else
      {
        forwardMotion = true;
      }
    }
  }

	void Update ()
  {
    if (!LevelManager.IsInited)
      return;

    if (!playerController.IsGame)
      return;

    // Only moves within 17 units of the player; the first frame in range snaps to the computed
    // phase, later frames animate normally.
    if (Mathf.Abs(playerController.transform.position.x - thisTransform.position.x) <= 17f)
    {
      if(!isRewind)
      {
        Rewind();
      }
      else
      {
        Animate();
      }
    }
  }
}
