/*
 * Applies a projectile's hit when its trigger touches something, with typeOfProjectile choosing
 * both what it can hurt and what follows. Types below 15 damage objects tagged Enemy through
 * EnemyController, while types 15 and above damage objects tagged Tower or Unit. Most types vanish
 * on their first hit, but 11 to 13 keep flying through enemies. Every projectile is removed 1.5
 * seconds after it appears. The damage value is set by the code that spawns the projectile, such
 * as the hero and skill card controllers.
 */
using UnityEngine;

public class ProjectileController : MonoBehaviour
{
	/// <summary>
	/// Selects the behaviour in OnTriggerEnter2D: values below 15 hit enemies, and 15 to 22 hit
	/// towers and units.
	/// </summary>
	public int typeOfProjectile;

	public int damage;

	public GameObject target;

	private Vector3 targetPoint;

	private Quaternion targetRotation;

	private float angle;

	public Transform atk;

	public GameObject EffofBoom;

	public GameObject Effofmage;

	private float distance;

	private void Start()
	{
		// Lifetime cap: a shot that never touches a valid target, or one of the piercing types 11
		// to 13, is removed after 1.5 seconds.
		Object.Destroy(base.gameObject, 1.5f);
	}

	private void Update()
	{
	}

	/// <summary>
	/// The parameter shadows the target field, so target here is always the collider just touched.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D target)
	{
		// Types below 15 react only to the Enemy tag and never reach the tower or unit branches; a
		// type with no case, such as 14, does nothing.
		if (typeOfProjectile < 15)
		{
			if (target.gameObject.tag == "Enemy")
			{
				switch (typeOfProjectile)
				{
				case 0:
					target.gameObject.GetComponent<EnemyController>().get_hitUnit(damage, 0);
					Object.Destroy(base.gameObject);
					break;
				case 1:
					target.gameObject.GetComponent<EnemyController>().get_hitUnit(damage, 0);
					// The hit effect spawns 0.2 above the enemy; type 4 does the same with
					// EffofBoom.
					Object.Instantiate(Effofmage, target.gameObject.transform.position + new Vector3(0f, 0.2f, 0f), Quaternion.identity);
					Object.Destroy(base.gameObject);
					break;
				case 2:
					target.gameObject.GetComponent<EnemyController>().get_hitUnit(damage, 0);
					Object.Destroy(base.gameObject);
					break;
				case 3:
					target.gameObject.GetComponent<EnemyController>().get_hitUnit(damage, 0);
					Object.Destroy(base.gameObject);
					break;
				case 4:
					target.gameObject.GetComponent<EnemyController>().get_hitUnit(damage, 0);
					Object.Instantiate(EffofBoom, target.gameObject.transform.position + new Vector3(0f, 0.2f, 0f), Quaternion.identity);
					Object.Destroy(base.gameObject);
					break;
				case 5:
					target.gameObject.GetComponent<EnemyController>().get_hitUnit(damage, 0);
					Object.Destroy(base.gameObject);
					break;
				case 6:
					target.gameObject.GetComponent<EnemyController>().get_hitUnit(damage, 0);
					Object.Destroy(base.gameObject);
					break;
				case 7:
					target.gameObject.GetComponent<EnemyController>().get_hitUnit(damage, 0);
					Object.Destroy(base.gameObject);
					break;
				case 8:
					target.gameObject.GetComponent<EnemyController>().get_hitUnit(damage, 0);
					Object.Destroy(base.gameObject);
					break;
				case 9:
					target.gameObject.GetComponent<EnemyController>().get_hitUnit(damage, 0);
					Object.Destroy(base.gameObject);
					break;
				// Area hit: every enemy within 1 unit of the struck one, including the struck one
				// at distance 0, is chilled with EffIce and damaged, then the shot is removed.
				case 10:
					for (int i = 0; i < GameManager.AllEnemy.Count; i++)
					{
						distance = Vector3.Distance(target.gameObject.transform.position, GameManager.AllEnemy[i].transform.position);
						if (distance < 1f)
						{
							GameManager.AllEnemy[i].GetComponent<EnemyController>().EffIce();
							GameManager.AllEnemy[i].GetComponent<EnemyController>().get_hitUnit(damage, 0);
						}
					}
					Object.Destroy(base.gameObject);
					break;
				// No destroy: the shot pierces, setting fire to and damaging each enemy it touches
				// until its lifetime ends.
				case 11:
					target.GetComponent<EnemyController>().EffFire();
					target.GetComponent<EnemyController>().get_hitUnit(damage, 0);
					break;
				// Fixed 500 damage with mode 2, ignoring the damage field; this type also pierces.
				case 12:
					target.GetComponent<EnemyController>().EffIceSKill();
					target.GetComponent<EnemyController>().get_hitUnit(500, 2);
					break;
				// Piercing plain damage.
				case 13:
					target.GetComponent<EnemyController>().get_hitUnit(damage, 0);
					break;
				}
			}
		}
		else if (target.gameObject.tag == "Tower")
		{
			// Tower hits; types 16 and 19 add the same effects as types 1 and 4.
			switch (typeOfProjectile)
			{
			case 15:
				target.gameObject.GetComponent<TowerController>().get_HitEnemy(damage);
				Object.Destroy(base.gameObject);
				break;
			case 16:
				target.gameObject.GetComponent<TowerController>().get_HitEnemy(damage);
				Object.Instantiate(Effofmage, target.gameObject.transform.position + new Vector3(0f, 0.2f, 0f), Quaternion.identity);
				Object.Destroy(base.gameObject);
				break;
			case 17:
				target.gameObject.GetComponent<TowerController>().get_HitEnemy(damage);
				Object.Destroy(base.gameObject);
				break;
			case 18:
				target.gameObject.GetComponent<TowerController>().get_HitEnemy(damage);
				Object.Destroy(base.gameObject);
				break;
			case 19:
				target.gameObject.GetComponent<TowerController>().get_HitEnemy(damage);
				Object.Instantiate(EffofBoom, target.gameObject.transform.position + new Vector3(0f, 0.2f, 0f), Quaternion.identity);
				Object.Destroy(base.gameObject);
				break;
			case 20:
				target.gameObject.GetComponent<TowerController>().get_HitEnemy(damage);
				Object.Destroy(base.gameObject);
				break;
			case 21:
				target.gameObject.GetComponent<TowerController>().get_HitEnemy(damage);
				Object.Destroy(base.gameObject);
				break;
			case 22:
				target.gameObject.GetComponent<TowerController>().get_HitEnemy(damage);
				Object.Destroy(base.gameObject);
				break;
			}
			// Removes the shot after any tower contact, so a type with no case vanishes without
			// dealing damage.
			Object.Destroy(base.gameObject);
		}
		else
		{
			// Anything not tagged Unit is ignored and the shot flies on.
			if (target.gameObject.tag != "Unit")
			{
				return;
			}
			switch (typeOfProjectile)
			{
			case 15:
				target.gameObject.GetComponent<UnitController>().get_hitEnemy(damage);
				Object.Destroy(base.gameObject);
				break;
			case 16:
				target.gameObject.GetComponent<UnitController>().get_hitEnemy(damage);
				Object.Instantiate(Effofmage, target.gameObject.transform.position + new Vector3(0f, 0.2f, 0f), Quaternion.identity);
				Object.Destroy(base.gameObject);
				break;
			case 17:
				target.gameObject.GetComponent<UnitController>().get_hitEnemy(damage);
				Object.Destroy(base.gameObject);
				break;
			case 18:
				target.gameObject.GetComponent<UnitController>().get_hitEnemy(damage);
				Object.Destroy(base.gameObject);
				break;
			case 19:
				target.gameObject.GetComponent<UnitController>().get_hitEnemy(damage);
				Object.Instantiate(EffofBoom, target.gameObject.transform.position + new Vector3(0f, 0.2f, 0f), Quaternion.identity);
				Object.Destroy(base.gameObject);
				break;
			case 20:
				target.gameObject.GetComponent<UnitController>().get_hitEnemy(damage);
				Object.Destroy(base.gameObject);
				break;
			case 21:
				target.gameObject.GetComponent<UnitController>().get_hitEnemy(damage);
				Object.Destroy(base.gameObject);
				break;
			case 22:
				target.gameObject.GetComponent<UnitController>().get_hitEnemy(damage);
				Object.Destroy(base.gameObject);
				break;
			}
			// As in the tower branch, every Unit contact ends the shot.
			Object.Destroy(base.gameObject);
		}
	}
}
