/*
 * Drives the map selection screen, whose panels are shown and hidden with SetActive. Awake
 * preloads a rewarded video ad and starts the menu music when music is on. Start unlocks each map
 * whose maxStage threshold key_stage has reached and prepares tutorial state. It then reopens the
 * battle or stage view according to GameManager.returnMap, grants three one-time unit rewards and
 * refreshes the upgrade badges. Update keeps the currency labels and music mute in step with
 * GameManager every frame. Button handlers play the click sound and open or close panels, and
 * OnclickMap opens a map's stage list only when that map is unlocked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class SelectMapController : MonoBehaviour
{
    /// <summary>
    /// Panels indexed by the argument of OnclickIcon.
    /// </summary>
    public GameObject[] systemOfSelectMap;

    public GameObject systemShop;
    public GameObject systemSetting;
    public GameObject systemBattle;
    public GameObject systemSummon;
    public GameObject systemStage;
    public GameObject systemCharacter;
    public GameObject systemBonus;
    /// <summary>
    /// Minimum key_stage needed to unlock map i; index 0 is 0, so the first map is always open. For
    /// example, key_stage 30 unlocks maps 0, 1 and 2. LockMap must not hold more entries than this
    /// array.
    /// </summary>
    int[] maxStage = { 0, 15, 30, 50, 70, 90 };

    public UILabel LabelCoin;
    public UILabel LabelDiamond;

    public GameObject systemTutorial;
    public GameObject systemBonus1;
    public GameObject Leo;
    public GameObject Purple;
    public GameObject Wolf;
    public AudioSource AudioSelectMap;

    public GameObject[] LockMap;
    public GameObject _notiCharacter;
    public GameObject _notiAllies;


    void Awake()
    {
        AdsController.LoadAdVideoRewardFull();


        if (GameManager.key_music == 1)
        {
            AudioSelectMap.mute = false;

            AudioSelectMap.Play();
        }
        else
        {
            AudioSelectMap.mute = true;

        }



    }

    // Use this for initialization
    void Start()
    {
        // Time.timeScale is static and survives scene loads, so it is set back to normal speed
        // here.
        Time.timeScale = 1;
        for (int i = 0; i < LockMap.Length; i++)
        {
            // Lock overlays are only hidden here, never shown again.
            if (GameManager.key_stage >= maxStage[i])
            {
                LockMap[i].SetActive(false);
            }

        }


        if (GameManager.Tutorial == 0)
        {
            systemTutorial.SetActive(true);
            // Tutorial 0 sets the first seven UnitSelect slots to -1.
            for (int i = 0; i < 7; i++)
            {
                GameManager.UnitSelect[i] = -1;
            }

        }
        else if (GameManager.Tutorial == 1)
        {
            systemTutorial.SetActive(true);
        }
        else if (GameManager.Tutorial == 2)
        {
            systemTutorial.SetActive(true);
            // Tutorial 2 resets only slot 3.
            GameManager.UnitSelect[3] = -1;
        }
        GameManager.TutorialNoSave = 0;

        // returnMap 1 reopens the battle panel, and 2 opens the stage list of the map holding
        // GameManager.stage; any other value leaves the default view.
        if (GameManager.returnMap == 1)
        {

            OnclickBattle();

        }
        else if (GameManager.returnMap == 2)
        {

            CheckMap();
        }

        // Each reward is granted once, because its level is set to 1 and the next visit skips it.
        // All three share the systemBonus1 popup, so with key_stage 24 and none granted, all three
        // portraits show together.
        if (GameManager.key_stage >= 14 && GameManager.levelUpgradeUnit[1] == 0)
        {
            GameManager.levelUpgradeUnit[1] = 1;
            systemBonus1.SetActive(true);
            Leo.SetActive(true);
        }
        if (GameManager.key_stage >= 24 && GameManager.levelUpgradeHeroesBase[1] == 0)
        {
            GameManager.levelUpgradeHeroesBase[1] = 1;
            systemBonus1.SetActive(true);
            Purple.SetActive(true);
        }
        if (GameManager.key_stage >= 3 && GameManager.levelUpgradeUnit[25] == 0)
        {
            GameManager.levelUpgradeUnit[25] = 1;
            systemBonus1.SetActive(true);
            Wolf.SetActive(true);
        }
        CheckNoti();
    }

    /// <summary>
    /// OnEnable runs on every activation, so the badges update whenever this screen is shown again.
    /// </summary>
    void OnEnable()
    {
        CheckNoti();
    }

    public void CheckNoti()
    {
        // Both badges are queried from the SystemCharacterController on systemCharacter, so that
        // component must be present.
        if (systemCharacter.GetComponent<SystemCharacterController>().isHaveUpgarde())
        {
            _notiCharacter.SetActive(true);
        }
        else
        {
            _notiCharacter.SetActive(false);
        }

        if (systemCharacter.GetComponent<SystemCharacterController>().isHaveUpgardeAlli())
        {
            _notiAllies.SetActive(true);
        }
        else
        {
            _notiAllies.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

        // Rewritten every frame, so any change to the totals shows at once.
        LabelDiamond.text = GameManager.totalDiamond.ToString();
        LabelCoin.text = GameManager.totalCoin.ToString();
        // Reapplied every frame, so a key_music change made in the settings panel takes effect
        // here without reloading.
        if (GameManager.key_music == 1)
        {
            AudioSelectMap.mute = false;
        }
        else
        {
            AudioSelectMap.mute = true;

        }
    }

    private bool ShouldUniRateOpenRatePage()
    {

        return true;
    }

    public void OnclickIcon(int types)
    {
        AudioController.Instance.SoundButtonAllGame();
        // Icons 1 and 2 both open systemCharacter, and the icon index is stored as its idSystem
        // before the panel is activated.
        if (types == 1 || types == 2)
        {
            systemCharacter.GetComponent<SystemCharacterController>().idSystem = types;
        }
        systemOfSelectMap[types].SetActive(true);
    }

	public void OnclickRate(){
		AudioController.Instance.SoundButtonAllGame();
		UniRate.Instance.RateIfNetworkAvailable();
		// The rate flag is set whether or not a rating actually happens.
		GameManager.rate = 1;
	}


    public void OnclickMap(int map)
    {
        // The selection and indexMap are stored even for a locked map, but the stage panel opens
        // only when key_stage reaches that map's threshold.
        GameManager._mapSelect = map;
        AudioController.Instance.SoundButtonAllGame();
        systemStage.GetComponent<StageController>().indexMap = map;
        if (GameManager.key_stage >= maxStage[map])
        {
            systemStage.SetActive(true);
            systemBattle.SetActive(false);
        }
    }

    public void OnclickBattle()
    {
        AudioController.Instance.SoundButtonAllGame();
        systemBattle.SetActive(true);
    }
    public void OpenFB()
    {
        // Opens the app profile link, then the web page when at most one second of level time has
        // passed between the two reads.
        float currentMilis = Time.timeSinceLevelLoad;

        Application.OpenURL("fb://profile/000000000000000");

        if ((Time.timeSinceLevelLoad - currentMilis) <= 1f)
        {
            Application.OpenURL("https://www.facebook.com/ExampleGamePage/");
        }
    }

    public void OnclickcloseBattle()
    {
        AudioController.Instance.SoundButtonAllGame();
        systemBattle.SetActive(false);
    }

    public void OnclickcloseStage()
    {
        AudioController.Instance.SoundButtonAllGame();
        systemStage.SetActive(false);
        // Closing the stage list goes back to the battle panel.
        systemBattle.SetActive(true);
    }

    public void OnclickShop()
    {
        AudioController.Instance.SoundButtonAllGame();
        systemShop.SetActive(true);
    }

    public void OnclickSetting()
    {
        AudioController.Instance.SoundButtonAllGame();
        systemSetting.SetActive(true);
    }

    public void OnclickSummoner()
    {
        AudioController.Instance.SoundButtonAllGame();
        systemSummon.SetActive(true);
    }

    public void OnclickAdd(int type)
    {
        AudioController.Instance.SoundButtonAllGame();
        // The shop tab index is set before activation.
        systemShop.GetComponent<ShopController>().indexShop = type;
        systemShop.SetActive(true);
    }

    public void OnclickReceive()
    {
        AudioController.Instance.SoundButtonAllGame();
        systemSummon.SetActive(true);
        systemBonus.SetActive(false);
    }
    public void OnclickReceive1()
    {
        AudioController.Instance.SoundButtonAllGame();
        systemBonus1.SetActive(false);

    }

    /// <summary>
    /// The bands match the maxStage thresholds, e.g. stage 42 falls in 30 to 49 and opens map 2. A
    /// stage of 110 or more matches no band and nothing opens.
    /// </summary>
    void CheckMap()
    {
        if (GameManager.stage < 15)
        {
            OnclickMap(0);
        }
        else if (GameManager.stage >= 15 && GameManager.stage < 30)
        {
            OnclickMap(1);
        }
        else if (GameManager.stage >= 30 && GameManager.stage < 50)
        {
            OnclickMap(2);
        }
        else if (GameManager.stage >= 50 && GameManager.stage < 70)
        {
            OnclickMap(3);
        }
        else if (GameManager.stage >= 70 && GameManager.stage < 90)
        {
            OnclickMap(4);
        }
        else if (GameManager.stage >= 90 && GameManager.stage < 110)
        {
            OnclickMap(5);
        }


    }





    /// <summary>
    /// These thin wrappers let UI buttons call the static AdsController methods.
    /// </summary>
    public void CacheAdsVideo()
    {
        AdsController.LoadAdVideoRewardFull();
    }
    public void CacheAdsFull()
    {
        AdsController.LoadAdFull();
    }
    public void ShowAdsVideo()
    {
        AdsController.ShowVideoReward();
    }

    public void ShowAdsFull()
    {
        AdsController.ShowAdsFull();
    }
    public void ShowTest()
    {
        AdsController.ShowTest();
    }
}
