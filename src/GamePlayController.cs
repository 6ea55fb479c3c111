using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the battle scene (on the object tagged "Scripts"): lays out the loadout's cards and the
/// heroes, raises energy each second, spawns enemies, and handles the tutorial hint, pause and
/// defeat.
/// </summary>
public class GamePlayController : MonoBehaviour
{
    public Transform PointInstanceUnit;
    public Transform PointInstanceEnemy;
    public float healthMaxTower;

    public GameObject[] CardUnit;       // one card per unit type 0-24
    public Transform[] posCard;         // the seven loadout slots
    public GameObject[] HeroesBase;     // by GameManager.indexHeroesBase
    public GameObject[] HeroesSupport;  // by GameManager.indexHeroSupport
    public GameObject[] Enemy;          // enemy prefabs
    public int energyOfSecond;
    public float timeSpawnEnemy;

    public GameObject Tutorial;
    public Transform[] posTutorial;     // 0 the first card, 1 the skill, 2 the farmer

    public GameObject SystemPause;
    public GameObject Bg_che;
    public GameObject SystemLose;

    void Start()
    {
        GameManager.AllUnit.Clear();
        GameManager.AllEnemy.Clear();
        GameManager.energy = 0;
        GameManager.numberSoldier = 0;
        for (int i = 0; i < GameManager.checkHeroSoldier.Length; i++)
        {
            GameManager.checkHeroSoldier[i] = 0;
        }
        GameManager.Stop = false;
        GameManager.CoinInGamePlay = 0;

        for (int i = 0; i < GameManager.UnitSelect.Length; i++)
        {
            if (GameManager.UnitSelect[i] != -1)
            {
                CardUnit[GameManager.UnitSelect[i]].transform.position = posCard[i].position;
                CardUnit[GameManager.UnitSelect[i]].SetActive(true);
            }
        }
        HeroesBase[GameManager.indexHeroesBase].SetActive(true);
        if (GameManager.indexHeroSupport != -1)
        {
            HeroesSupport[GameManager.indexHeroSupport].SetActive(true);
        }
        if (GameManager.Tutorial == 0)
        {
            Tutorial.transform.position = posTutorial[0].position;
            Tutorial.SetActive(true);
        }
        StartCoroutine(IncreaseEnergy());
        StartCoroutine(InstanceEnemy());
    }

    IEnumerator IncreaseEnergy()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            if (!GameManager.Stop)
                GameManager.energy += energyOfSecond;
        }
    }

    IEnumerator InstanceEnemy()
    {
        while (true)
        {
            yield return new WaitForSeconds(timeSpawnEnemy);
            if (!GameManager.Stop)
            {
                GameObject enemy = Instantiate(Enemy[Random.Range(0, Enemy.Length)], PointInstanceEnemy.position, Quaternion.identity);
                EnemyController controller = enemy.GetComponent<EnemyController>();
                // The data holds levels 1 to 3.
                controller.SetData(controller.idDataEnemy, Mathf.Min(GameManager.stage / 10 + 1, 3));
                GameManager.AllEnemy.Add(enemy);
            }
        }
    }

    public void Lose()
    {
        GameManager.Stop = true;
        SystemLose.SetActive(true);
    }

    public void MoveTuToSkill()
    {
        Tutorial.transform.position = posTutorial[1].position;
    }

    public void MoveTuToFarmer()
    {
        Tutorial.transform.position = posTutorial[2].position;
    }

    public void DestroyTutorial()
    {
        Destroy(Tutorial);
    }

    void OnclickPause()
    {
        AudioController.Instance.SoundButtonAllGame();
        SystemPause.SetActive(true);
        Bg_che.SetActive(true);
        Time.timeScale = 0;
    }
}
