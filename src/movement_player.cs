/*
 * Runs the player character: keyboard jumping and running with custom slowing, trigger reactions
 * to ground, room doors, hazards, pickups and the boss, a regenerating life count shown in
 * lifetxt, and a respawn at Spawnpoint when life runs out. Other scripts reach it through the
 * static instance: slime and Boss lower life and start set_invincible, cam_stop reads coord, Boss
 * clears the boss flag and the dash script checks dash. Start must find Square, Spawnpoint,
 * HitBox, Main Camera, Dash_Object and DoubleJump by name, and Update then runs hitbox placement,
 * movement, animation, the death check, input and regeneration.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class movement_player : MonoBehaviour
{
    // Valeur global pour le perso
    public int life=100;
    /// <summary>
    /// Set to 1 while a boss attack runs; it blocks further boss damage until Boss.attack_Boss sets
    /// it back to 0.
    /// </summary>
    public int boss;
    /// <summary>
    /// Becomes 1 on touching a Dash pickup; the dash script requires it before dashing.
    /// </summary>
    public int dash;
    /// <summary>
    /// Air jumps left; touching Ground refills it from number_double_jumps.
    /// </summary>
    private int double_jump;
    /// <summary>
    /// Starts at 0, so no air jump exists until a double_jump pickup sets it to 1.
    /// </summary>
    public int number_double_jumps;
    /// <summary>
    /// Counts frames between regeneration ticks, so the healing rate depends on frame rate.
    /// </summary>
    private int regene;
    public float coord;
    private float jump_strength = 10f;
    private float movement_speed = 5f;
    /// <summary>
    /// Added to positive speed each frame on the ground; slow_air is the smaller version used in
    /// the air.
    /// </summary>
    private float slow = -0.25f;
    private float slow_air = -0.02f;
    private bool is_attacking;
    /// <summary>
    /// Blocks arrow-key movement during the first part of set_invincible, so knockback is not
    /// overwritten at once.
    /// </summary>
    private bool control_lock;
    /// <summary>
    /// slime skips its contact damage while this is true.
    /// </summary>
    public bool invincible;
    public bool is_grounded;

    // Object a trouvé dans la scene
    public Animator animator;
    private AudioSource son;
    private AudioSource dashson;
    private AudioSource dbson;
    private GameObject hitbox_attack;
    private CapsuleCollider2D body;
    private GameObject anim_flash;
    private GameObject cam;

    public GameObject sprite_player;
    public Rigidbody2D rb;
    public Text lifetxt;

    private Transform respawn;
    private Vector2 movementDirection;
    private Vector3 position_attack_left;
    private Vector3 position_attack_right;

    public static movement_player instance;
    void Awake()
     {
       // Keeps the first instance in the static field that the other scripts use.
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
    void Start()
    {
    animator = GameObject.Find("Square").GetComponent<Animator>();
    respawn = GameObject.Find("Spawnpoint").GetComponent<Transform>();
    sprite_player = GameObject.Find("Square");
    son = GetComponent<AudioSource>();
    
    // Assigne des objets a une variable plutot que les find dans update
    hitbox_attack = GameObject.Find("HitBox");
    cam = GameObject.Find("Main Camera");
    dashson = GameObject.Find("Dash_Object").GetComponent<AudioSource>();
    dbson = GameObject.Find("DoubleJump").GetComponent<AudioSource>();
    is_attacking = false;
    }

    // Update is called once per frame
    void Update()
    {
    // Set la position de l'attaque en fonction de l'orientation du joueur
    position_attack_left = transform.position;
    // The hitbox sits 0.5 left of the origin when facing left and 1.5 right when facing right, 0.5
    // up in both cases; movement_horizontal picks one by direction.
    position_attack_left.x -= 0.5f;
    position_attack_left.y += 0.5f;
    position_attack_right = transform.position;
    position_attack_right.x += 1.5f;
    position_attack_right.y += 0.5f;

      coord = transform.position.x;
      movement_vertical();
      movement_horizontal();
      does_it_move();
// Si le joueur prend trop de degats il respawn et change de camera    
      if(life <= 0)
         {
           // Life is refilled before the respawn, so this block runs only once per death.
           life = 100;
           transform.position = respawn.position;
           rb.velocity = new Vector2(0f,0f);
           // Square is hidden and cam_stop.death lifts the camera stop so the camera can follow to
           // the spawn point; make_visible undoes both.
           sprite_player.SetActive(false);
           cam_stop.instance.death = true;
           StartCoroutine(make_visible());
         }

      // This coroutine only plays the sound and blocks repeats for 1.1 s; attack_player enables
      // the hitbox separately on the same key.
      if (Input.GetKeyDown(KeyCode.X) && is_attacking == false)
      {
          StartCoroutine(attack());
      }

// Tuto
      if (Input.GetKeyDown(KeyCode.Escape))
      {
          SceneManager.LoadScene("SampleScene");
      }

// Incrémentation du temps du joueur pour le faire regenerer de la vie
      regene = regene + 1;

      // Below 100 life, one point returns every 101 frames. At full life the counter keeps
      // growing, so the first point after taking damage comes on the next frame.
      if(regene > 100 && life < 100)
      {
          regene = 0;
          life = life + 1;
      }

      lifetxt.text = "Vie : " + life.ToString();
    }

    private void movement_vertical()
    {
        if (Input.GetKeyDown(KeyCode.Space) && is_grounded)
        {
            // Keeps horizontal speed and sets upward speed to jump_strength.
            rb.velocity = new Vector2(rb.velocity.x, jump_strength);
        }

        // When grounded this check fails, so a single press uses only one jump.
        if (Input.GetKeyDown(KeyCode.Space) && !is_grounded && double_jump > 0)
        {
            rb.velocity = new Vector2(rb.velocity.x, jump_strength);
            double_jump = double_jump - 1;
        }

        if (rb.velocity.y < 0f)
        {
            // Falling gains an extra 0.07 downward per frame, so the fall is faster than the rise.
            rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y - 0.07f);
        }
    }

    private void movement_horizontal()
    {
        // Two candidate speeds are built, one for the ground and one for the air, and each decays
        // toward zero without crossing it.
        float velocity_x = rb.velocity.x;
        float velocity_x_air = rb.velocity.x;
        SpriteRenderer sprite_renderer_player = sprite_player.GetComponent<SpriteRenderer>();

        // Empêche le joueur de glisser infiniment sur les dallages
        if (velocity_x > 0f)
        {
            // Example: a speed of 5 on the ground loses 0.25 per frame and reaches 0 in 20 frames;
            // in the air it loses 0.02 and takes 250 frames.
            velocity_x = velocity_x + slow;
            velocity_x_air = velocity_x_air + slow_air;
                if (velocity_x < 0f)
                {
                    velocity_x = 0f;
                }

                if (velocity_x_air < 0f)
                {
                    velocity_x_air = 0f;
                }
        }

       else if (velocity_x < 0f)
        {
            // slow is negative, so subtracting it moves a negative speed up toward zero.
            velocity_x = velocity_x - slow;
            velocity_x_air = velocity_x_air - slow_air;

                if (velocity_x > 0f)
                {
                    velocity_x = 0f;
                }

                if (velocity_x_air > 0f)
                {
                    velocity_x_air = 0f;
                }
        }

        // Left takes priority when both arrows are held.
        if (Input.GetKey(KeyCode.LeftArrow) && !control_lock)
        {
            rb.velocity = new Vector2(-movement_speed, rb.velocity.y);
        }

        else if (Input.GetKey(KeyCode.RightArrow) && !control_lock)
        {
            rb.velocity = new Vector2(movement_speed, rb.velocity.y);
        }

        // Empeche, les dallages d'arreter instantanément le joueur
        else
        {
            // Decay applies only when no arrow is held or controls are locked, which lets
            // knockback speed fade out.
            if (is_grounded)
            { 
                rb.velocity = new Vector2(velocity_x, rb.velocity.y);
            }

            else
            {
                rb.velocity = new Vector2(velocity_x_air, rb.velocity.y);
            }
        }

        // At zero speed neither branch runs, so facing and hitbox keep their last side.
        if(rb.velocity.x < 0f)
           {
            sprite_renderer_player.flipX = true;
           hitbox_attack.transform.position = position_attack_left;
        

           }
           if(rb.velocity.x > 0f)
           {
             hitbox_attack.transform.position = position_attack_right;
             sprite_renderer_player.flipX = false;
            

           }
    }

// Permet de gérer diverses collisions. Detecte du vide également.
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Ground"))
        {
            // Ground refills air jumps and sets is_grounded; OnTriggerExit2D clears it.
            double_jump = number_double_jumps;
            is_grounded = true;
        }

        if (collision.CompareTag("Door"))
        {
            // A Door moves the player 5 right and 1 up and moves the camera 25 right; an Exit
            // moves both back 5 and 25 to the left and also raises the player by 1.
            transform.position = transform.position + new Vector3(5f,1f,0f);
            cam.transform.position = cam.transform.position + new Vector3(25,0f,0f);
        }

        if (collision.CompareTag("Exit"))
        {
            transform.position = transform.position - new Vector3(5f,-1f,0f);

            cam.transform.position = cam.transform.position - new Vector3(25,0f,0f);
        }
        if (collision.CompareTag("Thorns"))
        {
            // Thorns cost 7 life; the upward knockback applies only when Square's x is not right
            // of this object's x.
            life -= 7;
           if(sprite_player.transform.position.x - transform.position.x <= 0)
            {
            rb.velocity = new Vector2(0f,10);
            }   
          // Invincibility starts only if the player survived; at 0 or below, Update handles the
          // respawn.
          if(instance.life>0){
                StartCoroutine(instance.set_invincible());
           }
        }

// Si c'est du vide le joueur meurt direct
        if (collision.CompareTag("KillThorns"))
        {
            // A KillThorns contact sets life to 0, so Update respawns the player on the next
            // frame.
            life = 0;
        }

        if (collision.CompareTag("double_jump"))
        {
            dbson.Play();
            // This sets only the refill amount; the air jump becomes usable at the next Ground
            // contact.
            number_double_jumps = 1;
        }

        if (collision.CompareTag("Dash"))
        {
            dashson.Play();
            dash = 1;
        }

        // Boss contact counts only outside the boss's hurt window and when no boss attack is
        // running. boss is set first, so OnTriggerStay2D cannot repeat the hit until attack_Boss
        // ends about 0.31 s later.
        if ((collision.CompareTag("Boss")) && Boss.instance.blessure == 0 && boss == 0)
        {
            boss = 1;
            StartCoroutine(Boss.instance.attack_Boss());
            // Each hit costs 17; from 100 with no regeneration, five hits leave 15 and the sixth
            // leaves -2.
            life -= 17;
            if(sprite_player.transform.position.x - transform.position.x <= 0)
            {
            rb.velocity = new Vector2(0f,10);
            }                            
                if(instance.life>0)
                {
                StartCoroutine(instance.set_invincible());
                }
               
        }
        
    }
// Idem mais dans le cas où le joueur reste dans le trigger
    void OnTriggerStay2D(Collider2D collision)
    {
    // Repeats the enter logic, so standing in the boss trigger keeps taking a hit each time an
    // attack cycle ends.
    if ((collision.CompareTag("Boss") && boss == 0 && Boss.instance.blessure == 0))
        {
            boss = 1;
            StartCoroutine(Boss.instance.attack_Boss());
            life -= 17;
            if(sprite_player.transform.position.x - transform.position.x <= 0)
            {
            rb.velocity = new Vector2(0f,10);
            }                            
        if(instance.life>0)
            {
            StartCoroutine(instance.set_invincible());
            }           
        }
    }

    void OnTriggerExit2D(Collider2D box)
    {
        if (box.CompareTag("Ground"))
        {
         is_grounded = false;
        }
    }

    // Lance les animations d'attaques et la liste de coroutine associée
    IEnumerator attack()
    {
        is_attacking = true;
        son.Play();
        // is_attacking stays true for 1.1 s, so the sound cannot play again sooner.
        yield return new WaitForSeconds(1.1f);
        is_attacking = false;
        StopCoroutine(attack());
    }

// Respawn du joueur, il n'est pas visible pendant une courte période pour simuler le sort
    IEnumerator make_visible()
    {
        // Square reappears 0.5 s after death, and the camera override ends 1.1 s after that.
        yield return new WaitForSeconds(0.3f);
        yield return new WaitForSeconds(0.2f);
        sprite_player.SetActive(true);


        yield return new WaitForSeconds(0.3f);
        yield return new WaitForSeconds(0.8f);
        cam_stop.instance.death = false;
        StopCoroutine(make_visible());
    }

// Animation de la marche
    void does_it_move()
    {
        // The check is for an exact nonzero value, so run turns off only because the clamps in
        // movement_horizontal bring speed to exactly zero.
        if(rb.velocity.x != 0)
        {
            animator.SetBool("run", true);
        }

        else
        {
            animator.SetBool("run", false);
        }
    }

    public IEnumerator set_invincible()
    {
     // Turns Square red, locks controls and sets invincible, then blinks Square off and on five
     // times at 0.1 s each way, about 1 s in all.
     SpriteRenderer sprite_player_change = sprite_player.GetComponent<SpriteRenderer>();
     sprite_player_change.color = new Color(1f,0f,0f,1f);
     invincible = true;
     control_lock = true;

     for(int i = 0;i <=4;i++ )
        {
         sprite_player.SetActive(false);
         yield return new WaitForSeconds(0.1f);
         sprite_player.SetActive(true);
         yield return new WaitForSeconds(0.1f);

     // After the second blink, about 0.4 s in, colour and controls return, while invincibility
     // lasts until the loop ends.
     if(i == 1)
        {
         sprite_player_change.color = new Color(1f,1f,1f,1f);
         control_lock = false;
        }

        }
        invincible = false;
     StopCoroutine(set_invincible());
    }
}
