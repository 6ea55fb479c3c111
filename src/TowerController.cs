/*
 * Tower health keeper: at start it adds the base hero's hp and armor to those of an optional
 * support hero and reports the total as the tower's max health to GamePlayController. Each frame
 * it shows current health as text. Each hit is reduced by armor but never below a fifth of the
 * damage, and it shrinks the health bar. At zero health the collider is disabled and Lose is
 * called once.
 */
using UnityEngine;

public class TowerController : MonoBehaviour {
	private float healthMyHouse;
	public tk2dSlicedSprite clipHealth;
	private int armorTower;
	public float currentHealth;
	private int healthDes;
	private bool isExplode,isHealth;
	private heroesbase infoHero, infoHero1;
	public GamePlayController GamePlay;
	public tk2dTextMesh texhMeshBloodTower;

	private float healthsupport;
	private int armorsupport;
	private int idDataSp;
	void Start()
	{
		GetDataCharacter ();
	}
	void GetDataCharacter(){
		infoHero = DataController.GetHeroesBaseByLevelID (GameManager.indexDataHeroesBase, GameManager.levelUpgradeHeroesBase[GameManager.indexHeroesBase]);
		if (GameManager.indexHeroSupport != -1) {
			// Support indices 0, 1 and 2 map to data ids 2005, 2002 and 2003; any other index
			// leaves idDataSp unchanged.
			switch (GameManager.indexHeroSupport) {
			case 0:
				idDataSp = 2005;
				break;
			case 1:
				idDataSp = 2002;
				break;
			case 2:
				idDataSp = 2003;
				break;
			}
			infoHero1 = DataController.GetHeroesBaseByLevelID (idDataSp, GameManager.levelUpgradeHeroesBase[GameManager.indexHeroesBase]);
			healthsupport = infoHero1.hp;
			armorsupport = infoHero1.armor;
		}
		healthMyHouse = infoHero.hp+healthsupport;
		armorTower = infoHero.armor +armorsupport;
		currentHealth = healthMyHouse;
		GamePlay.GetComponent<GamePlayController> ().healthMaxTower = healthMyHouse;
	}
	void Update()
	{
		texhMeshBloodTower.text = currentHealth.ToString ();
		texhMeshBloodTower.Commit ();
	}
	public void get_HitEnemy (int damage)
	{
		if (!isExplode) {
			// Integer math: damage 50 with armor 45 gives 5, below 50/5 = 10, so 10 is taken.
			if ((damage - armorTower) >= damage / 5) {
				healthDes = (damage - armorTower);
			} else {
				healthDes = damage / 5;
			}
			currentHealth -= healthDes;
			// The bar is 140 units wide at full health, so losing 100 of 1000 max health removes
			// 14.
			clipHealth.dimensions = new Vector2 (clipHealth.dimensions.x - healthDes * 140 / healthMyHouse, 30f);
			if (currentHealth <= 0) {
				isExplode = true;
				currentHealth = 0;
				GetComponent<Collider2D> ().enabled = false;
				GamePlay.Lose ();

			}
		}
	}
}
