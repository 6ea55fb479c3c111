/*
 * Settings panel with sound and music toggles backed by GameManager.key_sound and key_music, where
 * 1 means on. Start shows the icon matching each flag. Each click handler swaps the visible icon
 * and writes the opposite flag value. Close hides the panel, and Back loads the Menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class SetttingController : MonoBehaviour
{

    public GameObject SoundOn;
    public GameObject SoundOFF;

    public GameObject MusicOn;
    public GameObject MusicOFF;


    // Use this for initialization
    void Start()
    {
        if (GameManager.key_music == 1)
        {
            MusicOn.SetActive(true);
            MusicOFF.SetActive(false);
        }
        else
        {
            MusicOn.SetActive(false);
            MusicOFF.SetActive(true);
        }

        if (GameManager.key_sound == 1)
        {
            SoundOn.SetActive(true);
            SoundOFF.SetActive(false);
        }
        else
        {
            SoundOn.SetActive(false);
            SoundOFF.SetActive(true);
        }


    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Onclickclose()
    {
        AudioController.Instance.SoundButtonAllGame();
        gameObject.SetActive(false);
    }
    public void OnclickBack()
    {
        AudioController.Instance.SoundButtonAllGame();
        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// Handler for the visible "on" icon: a click turns sound off by setting key_sound to 0 and
    /// showing the "off" icon.
    /// </summary>
    public void OnclickSoundOn()
    {
        AudioController.Instance.SoundButtonAllGame();
        SoundOn.SetActive(false);
        SoundOFF.SetActive(true);
        GameManager.key_sound = 0;
    }
    /// <summary>
    /// Handler for the "off" icon, which turns sound back on.
    /// </summary>
    public void OnclickSoundOff()
    {
        AudioController.Instance.SoundButtonAllGame();
        SoundOn.SetActive(true);
        SoundOFF.SetActive(false);
        GameManager.key_sound = 1;
    }
    /// <summary>
    /// Setting key_music to 0 mutes the map screen music on the next frame, since
    /// SelectMapController.Update reads this flag.
    /// </summary>
    public void OnclickMusicOn()
    {
        AudioController.Instance.SoundButtonAllGame();
        MusicOn.SetActive(false);
        MusicOFF.SetActive(true);
        GameManager.key_music = 0;
    }
    /// <summary>
    /// Handler for the music "off" icon, which turns music back on.
    /// </summary>
    public void OnclickMusicOff()
    {
        AudioController.Instance.SoundButtonAllGame();
        MusicOn.SetActive(true);
        MusicOFF.SetActive(false);
        GameManager.key_music = 1;
    }

}
