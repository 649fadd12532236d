/*
 * Scene navigation for menu buttons: one loads StartScene, one loads SettingsScene and one quits
 * the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class button : MonoBehaviour
{
    public Button start;
    public ColorBlock color;

 public void change()
 {
    SceneManager.LoadScene("StartScene");
 }

 public void load_settings()
 {
    SceneManager.LoadScene("SettingsScene");
 }

 public void QuitGame()
 {
     Application.Quit();
     Debug.Log("Quit !");
 }
}
