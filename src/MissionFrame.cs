/*
 * Shows one mission's progress from GameManager's shared static arrays and pays out its diamond
 * bonus. typeMission picks the mission, and GameManager.Mission[typeMission] holds its current
 * tier. That tier indexes the per-tier arrays for text, target and bonus. Start calls SetMission
 * to fill the labels, progress bar, receive button and stars. OnclickBtnReceive adds the tier's
 * bonus to totalDiamond, advances the tier and calls SetMission again to refresh the view.
 */
using UnityEngine;

public class MissionFrame : MonoBehaviour
{

    public UILabel labelMission;
    public UILabel labelMaxClip;
    public UILabel labelNumberClip;
    /// <summary>
    /// Target count for each tier, indexed by GameManager.Mission[typeMission]; it needs an entry
    /// at index 3 because the finished branch reads it there too.
    /// </summary>
    public int[] textLabelMaxClip;
    public UISprite Clip;
    public string[] textLabelMission;

    public GameObject[] Stars;
    public UILabel labelBonus;
    public int[] textLabelBonus;

    public int typeMission;

    public GameObject btnReceive;
    public GameObject TextBonus;




    // Use this for initialization
    void Start()
    {
        SetMission();


    }

    void SetMission()
    {
        // A tier below 3 is still in progress; tier 3 is shown as finished.
        if (GameManager.Mission[typeMission] < 3)
        {

            // The button appears only once progress reaches the tier's target, e.g. progress 10
            // with target 10 shows it and progress 9 hides it.
            if (GameManager.NumberMission[typeMission] >= textLabelMaxClip[GameManager.Mission[typeMission]])
            {
                btnReceive.SetActive(true);
            }
            else
            {
                btnReceive.SetActive(false);

            }
            labelMission.text = textLabelMission[GameManager.Mission[typeMission]];
            labelBonus.text = "X " + textLabelBonus[GameManager.Mission[typeMission]].ToString();
            labelMaxClip.text = textLabelMaxClip[GameManager.Mission[typeMission]].ToString();
            labelNumberClip.text = GameManager.NumberMission[typeMission].ToString();
            // The float cast avoids integer division, so progress 3 of target 10 gives 0.3 rather
            // than 0.
            Clip.fillAmount = (float)GameManager.NumberMission[typeMission] / textLabelMaxClip[GameManager.Mission[typeMission]];
        }
        else
        {
            labelMission.text = "FINISH";
            Clip.fillAmount = 1;
            // Both labels show the target so the counter reads full, e.g. "10" and "10".
            labelMaxClip.text = textLabelMaxClip[GameManager.Mission[typeMission]].ToString();
            labelNumberClip.text = textLabelMaxClip[GameManager.Mission[typeMission]].ToString();
            btnReceive.SetActive(false);
            TextBonus.SetActive(false);
        }

        // One star is lit per completed tier: tier 0 lights none and tier 3 lights all three.
        switch (GameManager.Mission[typeMission])
        {
            case 0:
                Stars[0].SetActive(false);
                Stars[1].SetActive(false);
                Stars[2].SetActive(false);



                break;

            case 1:
                Stars[0].SetActive(true);
                Stars[1].SetActive(false);
                Stars[2].SetActive(false);
                break;
            case 2:

                Stars[0].SetActive(true);
                Stars[1].SetActive(true);
                Stars[2].SetActive(false);

                break;

            case 3:
                Stars[0].SetActive(true);
                Stars[1].SetActive(true);
                Stars[2].SetActive(true);
                break;


        }

    }

    public void OnclickBtnReceive()
    {
        AudioController.Instance.SoundButtonAllGame();
        // The guard stops the tier going past 3 and keeps textLabelBonus from being read at index
        // 3.
        if (GameManager.Mission[typeMission] < 3)
        {
            // The bonus of the tier being completed is read before the increment; this relies on
            // btnReceive being visible only when the target is met.
            GameManager.totalDiamond += textLabelBonus[GameManager.Mission[typeMission]];
            GameManager.Mission[typeMission]++;

            SetMission();
        }
    }
}
