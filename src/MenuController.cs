/*
 * Runs the menu scene: it plays or mutes the menu music, initialises the Facebook SDK and logs app
 * activation on success, resets GameManager.returnMap, and loads SelectMap when start is clicked.
 */
using UnityEngine;
using Facebook.Unity;
using UnityEngine.SceneManagement;


public class MenuController : MonoBehaviour
{
    public AudioSource AudioMenu;
    private void Awake()
    {
        // Music plays only when key_music equals 1; any other value mutes it.
        if (GameManager.key_music == 1)
        {
            AudioMenu.mute = false;
            AudioMenu.Play();
        }
        else AudioMenu.mute = true;
        FB.Init(InitCallback, OnHideUnity);
    }
    void Start()
    {
        GameManager.returnMap = 0;
    }
    void InitCallback()
    {
        if (FB.IsInitialized)
        {
            Debug.Log("Active");
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }
    void OnHideUnity(bool isGameShown)
    {

    }
    void OnclickStartGame()
    {
        AudioController.Instance.SoundButtonAllGame();
        SceneManager.LoadScene("SelectMap");
    }
}
