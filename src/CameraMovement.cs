/*
 * Eases the camera each frame toward the target, raised by y_offset and set at z -10, and aims 2
 * higher or 4 lower while the up or down arrow is held.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    public Transform target;

    public float follow_speed;

// Permet au joueur de regarder en haut ou en bas
    public float y_offset;
    void Start()
    {
    }
    void Update()
    {
        Vector3 new_pos = new Vector3(target.position.x,
        target.position.y + y_offset, -10);

        if (Input.GetKey(KeyCode.UpArrow))
        {
            new_pos.y = new_pos.y + 2f;
        }

        if (Input.GetKey(KeyCode.DownArrow))
        {
            new_pos.y = new_pos.y - 4f;
        }

        // Slerp clamps its factor, so when follow_speed times deltaTime reaches 1 the camera lands
        // on the goal in a single frame.
        transform.position = Vector3.Slerp(transform.position, new_pos, follow_speed * Time.deltaTime);
    }
}
