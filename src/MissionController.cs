/*
 * Switches between two shop tabs and closes the panel, playing the button sound on each click.
 */
using UnityEngine;

public class MissionController : MonoBehaviour
{

    public GameObject[] btnONShop;
    public GameObject[] btnOFFShop;
    public GameObject[] allShop;
    public void OnclickbtnShop(int idbtn)
    {
        AudioController.Instance.SoundButtonAllGame();
        // Only indices 0 and 1 are visited, so each array needs two entries; the chosen tab shows
        // its ON button and panel, and the other tab shows its OFF button.
        for (int i = 0; i < 2; i++)
        {
            if (i == idbtn)
            {
                btnONShop[i].SetActive(true);
                btnOFFShop[i].SetActive(false);
                allShop[i].SetActive(true);
            }
            else
            {
                btnONShop[i].SetActive(false);
                btnOFFShop[i].SetActive(true);
                allShop[i].SetActive(false);
            }
        }
    }
    public void OnclickClose()
    {
        AudioController.Instance.SoundButtonAllGame();
        this.gameObject.SetActive(false);
    }

}
