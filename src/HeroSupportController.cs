/*
 * Drives a support hero's Spine animations and attacks. Update chooses between the looping idle
 * and the one-shot attack animation, based on a cooldown timer and typeOfHero. The attack
 * animation's "attack" event makes ActiveSkill launch projectiles. Type 1 sweeps a box to the
 * right for anything in range and, when it fires, arcs up to three arrows at the first three
 * entries of GameManager.AllEnemy. Types 0 and 2 instead pick a friendly unit from
 * GameManager.AllUnit and send one tweened bullet that buffs that unit's damage or health when it
 * arrives; AnimationComplete restarts the cooldown.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using Event = Spine.Event;
using AnimationState = Spine.AnimationState;

public class HeroSupportController : MonoBehaviour
{
	private SkeletonAnimation skeletonHero;

	/// <summary>
	/// Indexed by position throughout: 1 is the looping idle and 2 the one-shot attack; 0 and 3 are
	/// never played here.
	/// </summary>
	private string[] nameAnimation = new string[] { "walk", "dung im", "attack", "die" };

	public GameObject Bow;

	public Transform attack;

	private LayerMask mask;

	private RaycastHit2D hit;

	/// <summary>
	/// Sweep length of the attack box cast in world units, derived from the range stat in
	/// GetDataCharacter.
	/// </summary>
	private float distanceAttack;

	/// <summary>
	/// Seconds since the last completed attack animation; it grows every frame, even while the game
	/// is stopped, and is compared with attackInterval.
	/// </summary>
	private float current_time;

	/// <summary>
	/// Distance to each volley's landing point, used only to choose the arc heights _Dis, _Dis1 and
	/// _Dis2.
	/// </summary>
	private float posdistance;

	private float posdistance1;

	private float posdistance2;

	private float _Dis;

	private float _Dis1;

	private float _Dis2;

	private heroesbase infoHero;

	private int damageofhero;

	private float attackInterval;

	public int typeOfHero;

	public int idDataHero;

	/// <summary>
	/// Friendly unit chosen by types 0 and 2; it is read again when a bullet lands, so the buff
	/// goes to whatever the target is at that moment.
	/// </summary>
	private GameObject target;

	/// <summary>
	/// Last bullet fired by types 0 and 2; FinishRoad and FinishRoad2 destroy it through this
	/// shared field.
	/// </summary>
	private GameObject arr4;

	private Vector3 posA;

	/// <summary>
	/// Two-point tween paths: [0] is the raised midpoint the arc bends through, [1] the landing
	/// point.
	/// </summary>
	private Vector3[] posAttack1 = new Vector3[2];

	private Vector3[] posAttack2 = new Vector3[2];

	private Vector3[] posAttack3 = new Vector3[2];

	private void Start()
	{
		skeletonHero = GetComponent<SkeletonAnimation>();
		// Firing and the cooldown reset happen only through these two handlers, so they must be
		// attached before any attack animation plays.
		skeletonHero.state.Complete += AnimationComplete;
		skeletonHero.state.Event += ActiveSkill;
		// Inverted bitmask: the box cast ignores the seven named layers and reports hits on any
		// other layer.
		mask = ~(1 << LayerMask.NameToLayer("Unit") | 1 << LayerMask.NameToLayer("Platform") | 1 << LayerMask.NameToLayer("Tower") | 1 << LayerMask.NameToLayer("Bullet") | 1 << LayerMask.NameToLayer("UI") | 1 << LayerMask.NameToLayer("End") | 1 << LayerMask.NameToLayer("Coin"));
		// idDataHero must already be set, because the stats are looked up by it here, once.
		GetDataCharacter();
	}

	private void GetDataCharacter()
	{
		infoHero = DataController.GetHeroesBaseByLevelID(idDataHero, GameManager.levelUpgradeHeroesBase[GameManager.indexHeroesBase]);
		// Scales the range stat into world units; for example, a range of 500 gives 500 × 0.012 =
		// 6 units.
		distanceAttack = infoHero.attackRange * 0.012f;
		damageofhero = infoHero.attack;
		attackInterval = infoHero.attackInterval;
	}

	private void Update()
	{
		// A 0.1 by 10 box swept right from the attack point; only types other than 0 and 2 read
		// the result.
		hit = Physics2D.BoxCast(attack.position, new Vector2(0.1f, 10f), 0f, Vector2.right, distanceAttack, mask);
		current_time += Time.deltaTime;
		if (!GameManager.Stop)
		{
			// These types attack whatever the box cast hits; when current_time exactly equals
			// attackInterval, neither timed branch runs and the current animation is kept.
			if (typeOfHero != 0 && typeOfHero != 2)
			{
				if (hit.collider == null)
				{
					// Checking the name first keeps SetAnimation from restarting the looping idle
					// from its first frame on every frame.
					if (skeletonHero.AnimationName != nameAnimation[1])
					{
						skeletonHero.state.SetAnimation(0, nameAnimation[1], true);
					}
				}
				else if (current_time > attackInterval)
				{
					if (skeletonHero.AnimationName != nameAnimation[2])
					{
						// Not looping, so it plays once and its event fires once per attack.
						skeletonHero.state.SetAnimation(0, nameAnimation[2], false);
					}
				}
				else if (current_time < attackInterval && skeletonHero.AnimationName != nameAnimation[1])
				{
					skeletonHero.state.SetAnimation(0, nameAnimation[1], true);
				}
			}
			else if (typeOfHero == 2)
			{
				// The target is kept only while its healthMaxUnit is below CurrentH; otherwise the
				// search below takes the first unit in AllUnit that passes that test.
				if (target != null && target.GetComponent<UnitController>().healthMaxUnit >= target.GetComponent<UnitController>().CurrentH)
				{
					target = null;
				}
				if (target == null)
				{
					for (int i = 0; i < GameManager.AllUnit.Count; i++)
					{
						if (GameManager.AllUnit[i].GetComponent<UnitController>().healthMaxUnit < GameManager.AllUnit[i].GetComponent<UnitController>().CurrentH)
						{
							target = GameManager.AllUnit[i];
							break;
						}
					}
					// No unit qualifies: the hero idles and searches again next frame.
					if (target == null && skeletonHero.AnimationName != nameAnimation[1])
					{
						skeletonHero.state.SetAnimation(0, nameAnimation[1], true);
					}
				}
				else if (current_time > attackInterval)
				{
					if (skeletonHero.AnimationName != nameAnimation[2])
					{
						skeletonHero.state.SetAnimation(0, nameAnimation[2], false);
					}
				}
				else if (current_time < attackInterval && skeletonHero.AnimationName != nameAnimation[1])
				{
					skeletonHero.state.SetAnimation(0, nameAnimation[1], true);
				}
			}
			else if (typeOfHero == 0)
			{
				// Type 0 drops a target once its isIncrease flag is set and takes the first unit
				// whose flag is still clear.
				if (target != null && target.GetComponent<UnitController>().isIncrease)
				{
					target = null;
				}
				if (target == null)
				{
					for (int j = 0; j < GameManager.AllUnit.Count; j++)
					{
						if (!GameManager.AllUnit[j].GetComponent<UnitController>().isIncrease)
						{
							target = GameManager.AllUnit[j];
							break;
						}
					}
					if (target == null && skeletonHero.AnimationName != nameAnimation[1])
					{
						skeletonHero.state.SetAnimation(0, nameAnimation[1], true);
					}
				}
				else if (current_time > attackInterval)
				{
					if (skeletonHero.AnimationName != nameAnimation[2])
					{
						skeletonHero.state.SetAnimation(0, nameAnimation[2], false);
					}
				}
				else if (current_time < attackInterval && skeletonHero.AnimationName != nameAnimation[1])
				{
					skeletonHero.state.SetAnimation(0, nameAnimation[1], true);
				}
			}
		}
		else if (skeletonHero.AnimationName != nameAnimation[1])
		{
			// While GameManager.Stop is set, every hero idles whatever its type.
			skeletonHero.state.SetAnimation(0, nameAnimation[1], true);
		}
	}

	/// <summary>
	/// Only an event whose string form is "attack" fires, so shots leave on that event's frame
	/// rather than when the animation starts.
	/// </summary>
	private void ActiveSkill(AnimationState state, int trackIndex, Event e)
	{
		if (e.ToString() == "attack")
		{
			switch (typeOfHero)
			{
			case 0:
				AudioController.Instance.SoundAttackBuff();
				if (target != null)
				{
					// Rotated to face from the hero toward the target; the 0.5 s destroy trails
					// the 0.4 s tween, whose completion normally removes the bullet first.
					arr4 = Object.Instantiate(Bow, attack.position, Quaternion.LookRotation(target.transform.position - base.transform.position));
					arr4.GetComponent<BulletSupport>()._target = target;
					Object.Destroy(arr4, 0.5f);
					posA = target.transform.position + new Vector3(0f, 0.2f, 0f);
					arr4.transform.DOMove(posA, 0.4f).SetEase(Ease.Linear).OnComplete(FinishRoad2);
				}
				else
				{
					Object.Destroy(arr4);
				}
				break;
			case 1:
				// With no enemies, nothing is fired and no sound plays.
				if (GameManager.AllEnemy.Count == 0) break;
				AudioController.Instance.SoundAttackBow();
				GameObject arr1 = Object.Instantiate(Bow, attack.position, Quaternion.identity);
				// Lands 0.1 short in x of the first enemy; the second and third arrows land 0.1
				// and 0.2 past their enemies.
				posAttack1[1] = GameManager.AllEnemy[0].transform.position - new Vector3(0.1f, 0f, 0f);
				posdistance = Vector3.Distance(posAttack1[1], base.transform.position);
				// Arc height grows with distance: above 5 gives 1.2, above 2.5 up to 5 gives 0.6,
				// otherwise 0.3; for example, an enemy 4 units away gives a peak 0.6 above the
				// hero.
				if (posdistance > 5f)
				{
					_Dis = 1.2f;
				}
				else if (posdistance > 2.5f && posdistance <= 5f)
				{
					_Dis = 0.6f;
				}
				else
				{
					_Dis = 0.3f;
				}
				// Midpoint in x between the hero and the landing point, at the hero's height plus
				// the arc height, so the curve bends up through it.
				posAttack1[0] = new Vector3((posAttack1[1].x + base.transform.position.x) / 2f, base.transform.position.y + _Dis, 0f);
				// Speed based, so 8 means units per second and farther targets take longer;
				// SetLookAt turns the arrow along the path.
				arr1.transform.DOPath(posAttack1, 8f, PathType.CatmullRom, PathMode.TopDown2D).SetSpeedBased(true).SetEase(Ease.Linear)
					.SetLookAt(0.01f);
				arr1.GetComponent<ProjectileController>().damage = damageofhero;
				// The second and third enemies each get their own arrow under the same rules.
				if (GameManager.AllEnemy.Count > 1)
				{
					GameObject arr2 = Object.Instantiate(Bow, attack.position, Quaternion.identity);
					posAttack2[1] = GameManager.AllEnemy[1].transform.position + new Vector3(0.1f, 0f, 0f);
					posdistance1 = Vector3.Distance(posAttack2[1], base.transform.position);
					if (posdistance1 > 5f)
					{
						_Dis1 = 1.2f;
					}
					else if (posdistance1 > 2.5f && posdistance1 <= 5f)
					{
						_Dis1 = 0.6f;
					}
					else
					{
						_Dis1 = 0.3f;
					}
					posAttack2[0] = new Vector3((posAttack2[1].x + base.transform.position.x) / 2f, base.transform.position.y + _Dis1, 0f);
					arr2.transform.DOPath(posAttack2, 8f, PathType.CatmullRom, PathMode.TopDown2D).SetSpeedBased(true).SetEase(Ease.Linear)
						.SetLookAt(0.01f);
					arr2.GetComponent<ProjectileController>().damage = damageofhero;
				}
				if (GameManager.AllEnemy.Count > 2)
				{
					GameObject arr3 = Object.Instantiate(Bow, attack.position, Quaternion.identity);
					posAttack3[1] = GameManager.AllEnemy[2].transform.position + new Vector3(0.2f, 0f, 0f);
					posdistance2 = Vector3.Distance(posAttack3[1], base.transform.position);
					if (posdistance2 > 5f)
					{
						_Dis2 = 1.2f;
					}
					else if (posdistance2 > 2.5f && posdistance2 <= 5f)
					{
						_Dis2 = 0.6f;
					}
					else
					{
						_Dis2 = 0.3f;
					}
					posAttack3[0] = new Vector3((posAttack3[1].x + base.transform.position.x) / 2f, base.transform.position.y + _Dis2, 0f);
					arr3.transform.DOPath(posAttack3, 8f, PathType.CatmullRom, PathMode.TopDown2D).SetSpeedBased(true).SetEase(Ease.Linear)
						.SetLookAt(0.01f);
					arr3.GetComponent<ProjectileController>().damage = damageofhero;
				}
				break;
			case 2:
				AudioController.Instance.SoundAttackBuff();
				if (target != null)
				{
					arr4 = Object.Instantiate(Bow, attack.position, Quaternion.identity);
					arr4.GetComponent<BulletSupport>()._target = target;
					Object.Destroy(arr4, 0.5f);
					posA = target.transform.position;
					arr4.transform.DOMove(posA, 0.4f).SetEase(Ease.Linear).OnComplete(FinishRoad);
				}
				else
				{
					Object.Destroy(arr4);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Runs when a type 2 bullet arrives: passes the hero's attack value as damageIncrease, calls
	/// BuffHealthSingle on the current target, then removes the bullet.
	/// </summary>
	private void FinishRoad()
	{
		if (target != null)
		{
			target.GetComponent<UnitController>().damageIncrease = damageofhero;
			target.GetComponent<UnitController>().BuffHealthSingle();
		}
		Object.Destroy(arr4);
	}

	/// <summary>
	/// Same as FinishRoad but for type 0, calling BuffDamageSingle instead.
	/// </summary>
	private void FinishRoad2()
	{
		if (target != null)
		{
			target.GetComponent<UnitController>().damageIncrease = damageofhero;
			target.GetComponent<UnitController>().BuffDamageSingle();
		}
		Object.Destroy(arr4);
	}

	/// <summary>
	/// Restarts the cooldown when the completed state's string form equals the attack animation
	/// name, so the next attack waits a full attackInterval.
	/// </summary>
	private void AnimationComplete(AnimationState state, int trackIndex, int count)
	{
		if (state.ToString() == nameAnimation[2])
		{
			current_time = 0f;
		}
	}
}
