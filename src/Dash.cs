using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Dash : MonoBehaviour
{
    Animator anim;
    bool teleporteur;

    void Start()
    {
     anim = GameObject.Find("Square").GetComponent<Animator>();
     // le teleporteur est en false au debut, et passe en true lors du sort.
     teleporteur = false;
    }

    // Detecte le input pour le dash et empêche le spam.
    void Update()
    {
    // Needs movement_player.dash set to 1, which the "Dash" pickup does. teleporteur blocks a new
    // dash for 1.5 s after the last one.
    if (Input.GetKeyDown(KeyCode.C) && teleporteur == false && movement_player.instance.dash == 1)
    {
        StartCoroutine(dash());
    }
    }

    IEnumerator dash()
    {
    // teleporteur en true pour empêcher le spam.
     teleporteur=true;
     anim.SetBool("dash",true);
     yield return new WaitForSeconds(0.01f);
     anim.SetBool("dash",false);
     Rigidbody2D rb = GetComponent<Rigidbody2D>();
     Vector3 velocity = rb.velocity;
     // Zero speed counts as rightward, so a dash from standing goes right. For example, -5 becomes
     // -20 and 3 becomes 18.
     if(velocity.x < 0f)
     {
        velocity.x += -15f;

     }
     else{
         velocity.x += 15f;
         }
     rb.velocity = velocity;

     yield return new WaitForSeconds(1.5f);

     teleporteur = false;
     velocity.x = 0f;
     StopCoroutine(dash());

    }

}
