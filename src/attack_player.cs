/*
 * Enables the HitBox collider for about half a second when X is pressed, at most once per second,
 * and pulses the attack animation on the Animator of Square.
 */
using System.Collections;
using UnityEngine;

public class attack_player : MonoBehaviour
{
    public BoxCollider2D collider_attack;
    Animator attack_anim;
    private float attack_rate = 1f;
    private float next_attack;
    void Start()
    {
        collider_attack = GameObject.Find("HitBox").GetComponent<BoxCollider2D>();
        collider_attack.enabled = false;
        attack_anim = GameObject.Find("Square").GetComponent<Animator>();
    }

    void Update()
    {
        if(Time.time >= next_attack && Input.GetKeyDown(KeyCode.X))
        {
            StartCoroutine(attack_enable());
            // With attack_rate at 1 the cooldown is 1 s, longer than the 0.5 s the hitbox stays
            // enabled, so one opening ends before the next can begin.
            next_attack = Time.time + 1f / attack_rate;
        }
    }

    IEnumerator attack_enable()
    {
        collider_attack.enabled = true;
        attack_anim.SetBool("run",false);
        attack_anim.SetBool("attack",true);
        // attack stays true only for this short wait, so it works as a one-off pulse.
        yield return new WaitForSeconds(0.01f);
        attack_anim.SetBool("attack",false);
        yield return new WaitForSeconds(0.49f);
        collider_attack.enabled = false;
        StopCoroutine(attack_enable());
    }
}
