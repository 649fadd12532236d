/*
 * Holds the object named ronce, found at start, and lets callers hide it with hit_root or show it
 * again with reset.
 */
using UnityEngine;

public class door : MonoBehaviour
{
 public GameObject ronces;
 public static door instance;
 void Start()
 {
ronces = GameObject.Find("ronce");
 }

 void Update()
 {
    
 }

 public void hit_root()
 {
    ronces.SetActive(false);
 }

 public void reset()
 {
    ronces.SetActive(true);
 }
}
