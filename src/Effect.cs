using UnityEngine;

/// <summary>
/// Runs a spawned effect in one of two modes. In timer mode the GameObject is destroyed once
/// DestroyTime seconds have elapsed. In animation mode it is kept and pinned to the point given to
/// PlayAnimation, and its mesh is hidden on the clip's last frame so it can be played again.
/// PlayAnimation shows the mesh and starts the animator, or a ParticleSystem if there is one.
/// </summary>
public class Effect : MonoBehaviour
{
    public float DestroyTime;
    float Timer;

    public bool IsAnimation;
    tk2dSpriteAnimator animator;
    MeshRenderer mesh;
    Vector3 point;

    void Start()
    {
        if (IsAnimation)
            animator = GetComponent<tk2dSpriteAnimator>();
        else
            Timer = DestroyTime;
        mesh = GetComponent<MeshRenderer>();
    }
    void Update()
    {
        // animator is only fetched when IsAnimation is set; without it the timer runs.
        if (animator || !IsAnimation)
        {
            if (IsAnimation)
            {
                // Until PlayAnimation sets point it is Vector3.zero, so the effect sits at the
                // origin.
                transform.position = point;
                // Hides the mesh once the current frame reaches the clip's last frame.
                if ((animator.CurrentClip.frames.Length - animator.CurrentFrame) <= 1)
                {
                    mesh.enabled = false;
                }
            }
            else
            {
                Timer -= Time.deltaTime;

                if (Timer < 0)
                {
                    Destroy(gameObject);
                }
            }
        }

    }
    public void PlayAnimation(Vector3 point)
    {
        mesh.enabled = true;
        if (animator)
            animator.Play();
        else if (GetComponent<ParticleSystem>())
            GetComponent<ParticleSystem>().Play();
        // The z value is fixed, so callers only choose x and y.
        this.point = new Vector3(point.x, point.y, -1.35f);
    }
}
