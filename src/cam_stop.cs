/*
 * Makes the camera follow target, set 4 lower while the down arrow is held, but stops its
 * horizontal motion after it enters a Door or Exit trigger. perso records the camera's x at that
 * moment. The stop lifts once movement_player's coord passes that x in the matching direction, or
 * when the camera leaves the trigger. movement_player sets death during a respawn, which overrides
 * the stop so the camera can catch up to the spawn point.
 */
using UnityEngine;

public class cam_stop : MonoBehaviour
{
public Transform target;
private float follow_speed = 5f;
public Vector3 new_pos;
public bool stop_right;
public bool stop_left;
public float perso;
public bool death;
public static cam_stop instance;
    void Awake()
     {
       if(instance == null)
         {
          instance = this;
         }
       else
         {
             Destroy(transform.gameObject);  
             DontDestroyOnLoad (transform.gameObject);
         }
     }
    void Update()
    {
        new_pos = new Vector3(target.position.x, target.position.y, -10);

        if (Input.GetKey(KeyCode.DownArrow))
        {
            new_pos.y = new_pos.y - 4f;
        }

        // A Door stop lasts until the player is left of perso; an Exit stop lasts until the player
        // is right of it.
        if(movement_player.instance.coord < perso)
        {
         stop_right = false;
        }
        if(movement_player.instance.coord > perso)
        {
         stop_left = false;
        }

        if((stop_right == true && death == false) || (stop_left == true && death == false))
        {
         // While stopped, only y and z are eased and x stays where the camera halted.
         transform.position = Vector3.Slerp(transform.position,new Vector3(transform.position.x,new_pos.y,new_pos.z),follow_speed * Time.deltaTime);
        }

        else
        {
        transform.position = Vector3.Slerp(transform.position, new_pos, follow_speed * Time.deltaTime);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Door"))
        {
        stop_right = true;
        perso = transform.position.x;
        }

        if(collision.CompareTag("Exit"))
        {
        stop_left = true;
        perso = transform.position.x;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.CompareTag("Door"))
        {
        stop_right = false;  
        }

        if(collision.CompareTag("Exit"))
        {
        stop_left = false;
        }
    }

}
