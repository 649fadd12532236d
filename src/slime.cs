/*
 * Patrols an enemy left or right at 2 times speed units per second, reversing at each Turn trigger
 * and flipping its sprite to match. Each contact step with the Player tag costs movement_player 9
 * life unless invincible, pushes the player up and away, and starts invincibility, which blocks
 * the following contacts. Attack triggers flash it red and take 2 of its 4 life, and Update
 * destroys it once life reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class slime : MonoBehaviour
{
    public GameObject player;
    public float speed;

    [SerializeField]
    private float life = 4;

    private Rigidbody2D player_rigid;

    public bool move_rigth;

    SpriteRenderer flip;
    // Start is called before the first frame update
    void Start()
    {
        // player must be set in the Inspector and carry a Rigidbody2D, because knockback is
        // applied to it directly.
        player_rigid = player.transform.GetComponent<Rigidbody2D>();
        flip = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (move_rigth == true)
        {
            // Translate moves in local space, so rotating the slime would change its path.
            transform.Translate(2f * Time.deltaTime * speed, 0, 0);
            flip.flipX = false;
        }

        else
        {
            transform.Translate(-2f * Time.deltaTime * speed, 0, 0);
            flip.flipX = true;
        }

        // With 4 life, two attack hits bring it to 0, and it is destroyed on the next frame.
        if(life <= 0)
        {
            Destroy(this.gameObject);
        }
        
    }

// Blesse le joueur au contact du slime et le repousse
    void OnCollisionStay2D(Collision2D other)
    {
        if (other.gameObject.tag == "Player" && movement_player.instance.invincible == false)
        {
            movement_player.instance.life = movement_player.instance.life -9;
            // A player at or left of the slime is pushed 1 left and 10 up; otherwise 1 right and
            // 10 up.
            if(player.transform.position.x - transform.position.x <= 0)
        {
            player_rigid.velocity = new Vector2(-1f,10);
        }    

        
        else
        {
            player_rigid.velocity = new Vector2(1f,10);
        }

        // When this hit drops life to 0 or below, no invincibility starts and movement_player
        // respawns the player instead.
        if(movement_player.instance.life > 0)
        {
            StartCoroutine(movement_player.instance.set_invincible());
        }            
        }
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Turn"))
        {
            // Toggles the direction, so each Turn trigger reverses the slime once.
            if(move_rigth == true)
            {
                 move_rigth = false;
            }

            else 
            {
                move_rigth = true;
            }
        }

        if (collision.CompareTag("Attack"))
        {
            // The flash starts before the damage; on a fatal hit, Destroy in Update ends the flash
            // early.
            StartCoroutine(hurt_slime());
            life = life -2;
        }
    }

    IEnumerator hurt_slime()
     {
        // Red for 0.2 s, then back to white.
        flip.color = new Color(1f,0f,0f,1f);
        yield return new WaitForSeconds(0.2f);
        flip.color = new Color(1f,1f,1f,1f);
        StopCoroutine(hurt_slime());
         
     }
}
