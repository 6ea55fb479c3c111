/*
 * Runs a skill card: a click fires one of five effects chosen by idSkill, then locks the card
 * while a black clip mask sweeps away over countDown seconds. The effects are falling bombs, a
 * heal or a defense buff for every unit in GameManager.AllUnit, a row of lightning strikes, and a
 * tornado. The last two spawn at the gameplay controller's unit spawn point. Each frame, the
 * bg_che1 overlay is hidden only while GameManager.checkHeroSoldier holds 1 for this card's slot.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SkillCardController : MonoBehaviour
{
	public int idSkill;

	public GameObject skill1;

	public float countDown;

	private int count;

	public tk2dClippedSprite clipBlack;

	public GameObject bg_che;

	public GameObject bg_che1;

	public GameObject tornado;

	public GameObject thunder;

	public GameObject targetHeroes;

	private GameObject GamePlay;

	private Transform InstanceUnit;

	private heroes listheroes;

	private int damageLight;

	private float[] tang = new float[6] { 1f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f };

	private void Start()
	{
		if (GameManager.levelUpgradeUnit[3] > 0)
		{
			listheroes = DataController.GetHeroesByLevelID(3004, GameManager.levelUpgradeUnit[3]);
			// Lightning damage comes from the unit in slot 3, scaled by star level through tang;
			// for example, attack 100 at 2 stars gives (int)(100 × 1.2) = 120, then 120 × 3 / 2 =
			// 180, plus 1200 = 1380. It stays 0 when that unit has no upgrade level.
			damageLight = (int)(listheroes.attack * tang[GameManager.levelStarsUnit[3]]) * 3 / 2 + 1200;
		}
		GamePlay = GameObject.FindGameObjectWithTag("Scripts");
		InstanceUnit = GamePlay.GetComponent<GamePlayController>().PointInstanceUnit;
	}

	private void Update() {
		if (GameManager.checkHeroSoldier[idSkill] == 1) {
			bg_che1.SetActive(false);
		} else {
			bg_che1.SetActive(true);
		}
	}

	private void OnclickMyseft()
	{
		AudioController.Instance.SoundButtonAllGame();
		// Advances the tutorial once: the counter moves past 1, so later clicks skip this step.
		if (GameManager.Tutorial == 0 && GameManager.TutorialNoSave == 1)
		{
			GamePlay.GetComponent<GamePlayController>().MoveTuToFarmer();
			GameManager.TutorialNoSave++;
		}
		switch (idSkill)
		{
		case 0:
			// Cleared so that the first bomb to land plays the bomb sound once, in SkillGamePlay.
			GameManager.SoundSkill = false;
			StartCoroutine(Intance_Fire());
			// Turning the collider off blocks clicks until RunClip ends the cooldown.
			GetComponent<Collider>().enabled = false;
			RunAndOpen();
			break;
		case 1:
			HoiMau();
			GetComponent<Collider>().enabled = false;
			RunAndOpen();
			break;
		case 2:
			IncreaseDefense();
			GetComponent<Collider>().enabled = false;
			RunAndOpen();
			break;
		case 3:
			StartCoroutine(InstanceLighting());
			GetComponent<Collider>().enabled = false;
			RunAndOpen();
			break;
		case 4:
			InstanceTornado();
			GetComponent<Collider>().enabled = false;
			RunAndOpen();
			break;
		}
	}

	private void RunAndOpen()
	{
		bg_che.SetActive(true);
		RunClip();
	}

	private IEnumerator Intance_Fire()
	{
		for (int i = 0; i < 5; i++)
		{
			// Five bombs at x = -8, -6, -4, -2 and 0, height 4.5, each pushed down and right with
			// a force of (400, -440).
			GameObject go = Instantiate(skill1, new Vector3(-8 + 2 * i, 4.5f, 0f), Quaternion.identity);
			go.GetComponent<Rigidbody2D>().AddForce(new Vector2(0.5f, -0.55f) * 800f);
			yield return new WaitForSeconds(0.01f);
		}
	}

	private void HoiMau()
	{
		for (int i = 0; i < GameManager.AllUnit.Count; i++)
		{
			GameManager.AllUnit[i].GetComponent<UnitController>().BuffHealth();
		}
	}

	private void IncreaseDefense()
	{
		for (int i = 0; i < GameManager.AllUnit.Count; i++)
		{
			GameManager.AllUnit[i].GetComponent<UnitController>().Defense();
		}
	}

	private void RunClip()
	{
		// Re-invoked every 0.01 s for countDown × 100 calls, each lowering the clip rectangle by
		// 0.01 / countDown, about 1 in total; for example, countDown 5 gives 500 steps of 0.002.
		count++;
		if (count <= countDown * 100f)
		{
			Invoke("RunClip", 0.01f);
			clipBlack.ClipRect = new Rect(0f, clipBlack.ClipRect.y - 0.01f / countDown, 1f, 1f);
		}
		else
		{
			// Resets the mask and the counter so the next click starts a fresh sweep.
			clipBlack.ClipRect = new Rect(0f, 0f, 1f, 1f);
			count = 0;
			GetComponent<Collider>().enabled = true;
			bg_che.SetActive(false);
			CancelInvoke("RunClip");
		}
	}

	private void InstanceTornado()
	{
		GameObject go = Instantiate(tornado, InstanceUnit.position, Quaternion.identity);
		go.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 400f);
		AudioController.Instance.SoundAttackIceStorm();
	}

	private IEnumerator InstanceLighting()
	{
		for (int i = 0; i < 10; i++)
		{
			AudioController.Instance.SoundAttackThunder();
			// Ten strikes placed one unit apart to the right of the spawn point, 0.2 s apart.
			GameObject Li = Instantiate(thunder, InstanceUnit.position + new Vector3(i, 0f, 0f), Quaternion.identity);
			Li.GetComponent<ProjectileController>().damage = damageLight;
			yield return new WaitForSeconds(0.2f);
		}
	}
}
