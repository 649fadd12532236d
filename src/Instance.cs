using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps one copy alive across scene loads. The first to wake becomes instance and is marked
/// DontDestroyOnLoad.
/// </summary>
public class Instance : MonoBehaviour
{
    public bool Dontdestroy;  //To make sure game object dont get destroyed when moving to another Scene

     public static Instance instance;
    // Awake is called when the script instance is being loaded.
    void Awake()
     {
     // Forced true here, so the Inspector value of Dontdestroy has no effect.
     Dontdestroy = true;
       if(instance == null)
         {
             instance = this;
         }
         else{
             Destroy(transform.gameObject);  
             DontDestroyOnLoad (transform.gameObject);
         }
      if(Dontdestroy)
      {
       DontDestroyOnLoad(this);    
      }
     }
    void Start()
    {

    }

    void Update()
    {

    }
}
