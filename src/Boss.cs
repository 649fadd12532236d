/*
 * Drives an enemy that chases the player object while it is within 15 units and walks back to its
 * starting point otherwise, flipping its sprite toward the player. Each hit from a collider tagged
 * Attack lowers life by 2 and sets blessure to 1. movement_player reads blessure to skip contact
 * damage until hurt_Boss clears it. movement_player starts attack_Boss, which resets that script's
 * boss flag after a short delay, so the two scripts take turns through these shared fields. When a
 * hit leaves life at zero or below, hurt_Boss plays the death animation and loads SampleScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class Boss : MonoBehaviour
{
    Animator anim;
    SpriteRenderer sr;
    public GameObject boss;
    public GameObject player;
    public Collider2D left;
    public Collider2D right;
    private float move = 1.5f; 
    bool animate;
    float distance;

    /// <summary>
    /// Static handle that the first Boss to wake stores; movement_player reaches blessure and
    /// attack_Boss through it.
    /// </summary>
    public static Boss instance;
    private Vector2 pos_original;
// 1 pour frapper, 0 pour pas frapper
    public int blessure;

// Point de vie du boss
    public int life =5;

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

    void Start()
    {
        anim=GetComponent<Animator>();
        sr=GetComponent<SpriteRenderer>();
        left=GetComponent<Collider2D>();
        right=GetComponent<Collider2D>();
        // Stored once so that Update can walk back here whenever the player leaves the 15-unit
        // range.
        pos_original = new Vector2(transform.position.x,transform.position.y);
    }

    // Update is called once per frame
    void Update()
    {
      // Distance is measured from the boss field's position, while the movement below uses this
      // object's own transform.
      distance = Vector2.Distance(boss.transform.position, player.transform.position);
      if (distance < 15)
      { 
            // When the player is exactly level in x, neither branch runs, so the boss stands still
            // that frame and Move keeps its last value.
            if(player.transform.position.x < transform.position.x)
        {
        sr.flipX = true;
        anim.SetBool("Move",true);
        transform.position = Vector2.MoveTowards(transform.position, player.transform.position, move * Time.deltaTime);

        }
        if(player.transform.position.x > transform.position.x)
        {
        sr.flipX = false;
        anim.SetBool("Move",true);
        transform.position = Vector2.MoveTowards(transform.position, player.transform.position, move * Time.deltaTime);
        }
      }
      else
      {
        transform.position = Vector2.MoveTowards(transform.position, pos_original, move * Time.deltaTime);
        anim.SetBool("Move",false);
      }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
     if (collision.CompareTag("Attack"))
     {
      // Starting from 5, hits take life to 3, then 1, then -1, so the third hit reaches the death
      // branch of hurt_Boss.
      life -= 2;
      blessure = 1;
      StartCoroutine(hurt_Boss());
     }
    }
    // Lance les animations lorsque le boss est touché et lance la mort du boss et la changement de map lorsqu'il meurt
    public IEnumerator hurt_Boss()
    {
     if (life>0)
      {
      anim.SetBool("Move", false);
      anim.SetBool("AttackBoss",false);
      anim.SetBool("Damage",true);
      // Damage stays true only for this short wait, so the Animator gets a brief pulse rather than
      // a held state.
      yield return new WaitForSeconds(0.01f);
      anim.SetBool("Damage",false);
      yield return new WaitForSeconds(0.2f);
      // Until this reset, movement_player ignores contact with the boss, which gives the player
      // about 0.21 s after each hit.
      blessure = 0;
      }
      else
      {
      anim.SetBool("Move", false);
      anim.SetBool("AttackBoss",false);
      anim.SetBool("Death",true);
      yield return new WaitForSeconds(0.01f);
      anim.SetBool("Death",false);
      yield return new WaitForSeconds(0.65f);
      GameObject.Find("Boss").SetActive(false);
      SceneManager.LoadScene("SampleScene");
      }
      StopCoroutine(hurt_Boss());
    }

/* Lance l'attaque du boss sur le joueur
Permet de lancer les animations */
    public IEnumerator attack_Boss()
    {
      anim.SetBool("Move", false);
      anim.SetBool("AttackBoss",true);
      yield return new WaitForSeconds(0.01f);
      anim.SetBool("AttackBoss",false);
      yield return new WaitForSeconds(0.3f);
 
      // Clearing this flag lets movement_player apply contact damage and start another attack on a
      // later trigger event.
      movement_player.instance.boss = 0;
      StopCoroutine(attack_Boss());
    }
}
