/*
 * Drives a Rigidbody2D from the horizontal axis each frame and allows one jump from the ground
 * plus one in the air. is_Grounded box-casts the capsule 1 unit downward against layer and refills
 * the air jump whenever the cast hits, so any call to it can restore double_jump. Animation sends
 * direction and speed to the Animator when another script calls it.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    public float move_speed;
    public Vector2 move_direction;
    public Rigidbody2D rb;
    public Animator animator;
    public LayerMask layer;
    public float MOVEMENT_BASE_SPEED = 5f;
    private CapsuleCollider2D box;
    private bool double_jump=true;
    void Start()
    {
       box = transform.GetComponent<CapsuleCollider2D>();
    }

    // Appel les animations
    public void Animation()
    {
        animator.SetFloat("Horizontal", move_direction.x);
        animator.SetFloat("Vertical", move_direction.y);
        animator.SetFloat("Speed", move_speed);
    }

    // Detecte le input pour le saut et l'étage etc...
    void Update()
    {
        // Horizontal speed is replaced every frame, so there is no acceleration, while vertical
        // speed is kept.
        move_direction.x = Input.GetAxisRaw("Horizontal") * MOVEMENT_BASE_SPEED;
        rb.velocity = new Vector2(move_direction.x, rb.velocity.y);

        if (Input.GetKeyDown(KeyCode.Space) && is_Grounded())
        {
            // The jump zeroes horizontal speed, but the next frame's assignment above restores it.
            rb.velocity = new Vector2(0f, 10f);
        }

        // is_Grounded runs again here, and after a ground jump in the same frame it still finds
        // ground, so this branch is skipped and the air jump is kept.
        if (Input.GetKeyDown(KeyCode.Space) && !is_Grounded() && double_jump)
        {
            rb.velocity = new Vector2(0f, 10f);
            double_jump = false;
        }
    }

    // Raycast du sol
    private bool is_Grounded()
    {
        // The cast travels 1 unit below the capsule, so the body counts as grounded while still a
        // little above a surface.
        RaycastHit2D ray_test = Physics2D.BoxCast(box.bounds.center, box.bounds.size, 0f, Vector2.down, 1f, layer);
        if (ray_test.collider != null)
        {
            double_jump = true;
            return true;
        }
        return false;
    }
}
