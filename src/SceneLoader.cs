/*
 * Gives UI a quit action that closes the application and logs the request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public void QuitGame()
 {
     Application.Quit();
     Debug.Log("Quit !");
 }
}
