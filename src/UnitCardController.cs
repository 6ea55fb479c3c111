/*
 * Spawn card for a hero or soldier. At start it reads the coin cost from hero data for types below
 * 5, or from character data otherwise, and shows it. It also takes the spawn point from the object
 * tagged Scripts and lists the upgraded ally slots 25 to 31. Each frame it greys the card when
 * energy is short or, for heroes, when that hero is already out. On click it may advance the
 * tutorial, spends energy, adds the spawned unit to GameManager.AllUnit and may add a random ally.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG;

public class UnitCardController : MonoBehaviour {
	public GameObject Unit;
	public GameObject bg_che;
	public int idData, typeOfCard;
	private GameObject Gameplay;

	private Transform InstanceUnit;
	public tk2dTextMesh texhMeshNumberEnergy;
	private characters listcharacters;
	private heroes listheroes;
	private int coinCost;
	private int randomAllies;

	public GameObject[] Allies;
	List<int> listAllies  = new List<int>();
	void Start()
	{
		if (typeOfCard >= 5) {
			listcharacters = DataController.GetCharacterByLevelID (idData, GameManager.levelUpgradeUnit [typeOfCard]);
			coinCost = listcharacters.coinCost;
			texhMeshNumberEnergy.text = coinCost.ToString ();
			texhMeshNumberEnergy.Commit ();
		} else {
			listheroes = DataController.GetHeroesByLevelID (idData, GameManager.levelUpgradeUnit [typeOfCard]);
			coinCost = listheroes.coinCost;
			texhMeshNumberEnergy.text = coinCost.ToString ();
			texhMeshNumberEnergy.Commit ();
		}
		Gameplay = GameObject.FindGameObjectWithTag ("Scripts");
		InstanceUnit = Gameplay.GetComponent<GamePlayController> ().PointInstanceUnit;
		// An ally index minus 25 selects the Allies prefab, so the slots map to Allies 0 to 6.
		for (int i = 25; i < 32; i++) {
			if (GameManager.levelUpgradeUnit[i] >0) {
				listAllies.Add (i);
			}
		}
	}
	void Update()
	{
		if (typeOfCard >= 5) {
			if (GameManager.energy < coinCost) {
				bg_che.SetActive (true);
			} else {
				bg_che.SetActive (false);
			}
		} else {
			// Heroes also stay greyed once checkHeroSoldier marks them as spawned.
			if (GameManager.energy < coinCost || GameManager.checkHeroSoldier [typeOfCard] == 1) {
				bg_che.SetActive (true);
			} else {
				bg_che.SetActive (false);
			}
		}
	}
	void OnclickMyseft(){
		AudioController.Instance.SoundButtonAllGame ();
		if (GameManager.energy >= coinCost) {
			if (GameManager.Tutorial == 0) {
				if (GameManager.TutorialNoSave == 0) {
					Gameplay.GetComponent<GamePlayController> ().MoveTuToSkill ();
					GameManager.TutorialNoSave++;
				} else if (GameManager.TutorialNoSave == 2) {
					Gameplay.GetComponent<GamePlayController> ().DestroyTutorial ();
				}
			}
			// Heroes are limited to one each through checkHeroSoldier, and soldiers to seven
			// through numberSoldier. At the cap nothing is spawned and no energy is spent.
			if (typeOfCard < 5) {
				GameManager.checkHeroSoldier [typeOfCard] = 1;
				GameManager.energy -= coinCost;
				GameObject Unit1 = Instantiate (Unit, InstanceUnit.position, Quaternion.identity);
				GameManager.AllUnit.Add (Unit1);
			}else if(GameManager.numberSoldier <7){
				GameManager.numberSoldier++;
				GameManager.energy -= coinCost;
				GameObject Unit1 = Instantiate (Unit, InstanceUnit.position, Quaternion.identity);
				GameManager.AllUnit.Add (Unit1);
			}
			// The ally roll runs whenever energy sufficed, even if no card unit spawned; values 0
			// to 4 out of 0 to 9 give a half chance. Allies do not raise numberSoldier.
			if (listAllies.Count>0 && GameManager.numberSoldier < 7) {
				randomAllies = Random.Range (0, 10);
				if (randomAllies < 5) {
					int i = Random.Range (0, listAllies.Count);
					int y = listAllies [i] - 25;
					GameObject Alliess = Instantiate(Allies [y]);
					// Instruct, FireCracker and Mage allies appear 1.2 units up in the spawn
					// point's local space; others get a small random vertical offset.
					if (Alliess.GetComponent<UnitController> ().typeOfUnit == (int)EnumEnemy.Instruct || Alliess.GetComponent<UnitController> ().typeOfUnit == (int)EnumEnemy.FireCracker || Alliess.GetComponent<UnitController> ().typeOfUnit == (int)EnumEnemy.Mage) {
						Alliess.transform.position = InstanceUnit.TransformPoint (0, 1.2f, 0);
					}else {
						Alliess.transform.position = InstanceUnit.position + new Vector3 (0f, Random.Range(-0.05f, 0.05f), 0f);
					}
					Alliess.GetComponent<UnitController>().isDes = true;
					GameManager.AllUnit.Add (Alliess);
				}
			}
		}
	}
}
