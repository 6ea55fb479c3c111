/*
 * Drives a hero that stands still and attacks on a timer, playing Spine animations and spawning
 * shots. Each frame Update box-casts to the right for a target, or picks a unit to support, and
 * switches between the looping idle animation and the one-shot attack animation. The shot itself
 * is not fired in Update: the attack animation raises a Spine event, ActiveSkill answers it
 * according to typeOfHero, and the shots fly by DOTween or by physics. The attack animation
 * finishing resets current_time, so the shared timer and the chosen target link the animation
 * callbacks to Update.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class HeroShootController : MonoBehaviour
{
    #region ATTACK
    /// <summary>
    /// Both animation callbacks are attached to this skeleton's state in Start, so Start must run
    /// before any attack can fire.
    /// </summary>
    SkeletonAnimation skeletonHero;
    public GameObject Bow;
    public Transform attack;
    /// <summary>
    /// Written each frame by Update and read later by ActiveSkill, so a shot aims at whatever the
    /// most recent cast found.
    /// </summary>
    private RaycastHit2D hit;
    LayerMask mask;
    private float distanceAttack;
    private heroesbase infoHero;
    private int damageofhero;
    /// <summary>
    /// Indexes 1 and 2 are used as the looping idle and the one-shot attack; Update compares
    /// against them to avoid restarting an animation that is already playing.
    /// </summary>
    private string[] nameAnimation = { "walk", "dung im", "attack", "die" };
    /// <summary>
    /// current_time counts seconds since the attack animation last completed, and an attack may
    /// start once it exceeds attackInterval.
    /// </summary>
    private float current_time = 0, attackInterval;
    private float posdistance, posdistance1, posdistance2;
    private float _Dis, _Dis1, _Dis2;
    /// <summary>
    /// Two-point arrays given to DOPath as a control point at index 0 and the aim point at index 1;
    /// posAttack1 to posAttack3 serve the up to three shots of type 1.
    /// </summary>
    Vector3[] posAttack = new Vector3[2];
    Vector3[] posAttack1 = new Vector3[2];
    Vector3[] posAttack2 = new Vector3[2];
    Vector3[] posAttack3 = new Vector3[2];
    #endregion

    #region DATA HERO
    public int typeOfHero;
    public int idDataHero;
    #endregion

    #region BUFF, DEBUFF HERO
    /// <summary>
    /// For types 2 and 3, the friendly unit chosen in Update; ActiveSkill and the FinishRoad
    /// callbacks apply the effect to it.
    /// </summary>
    GameObject target;
    GameObject arr4;
    Vector3 posA;
    #endregion
    void Start()
    {
        skeletonHero = GetComponent<SkeletonAnimation>();
        skeletonHero.state.Complete += AnimationComplete;
        skeletonHero.state.Event += ActiveSkill;
        // Bitwise NOT of the listed layer bits, so the box cast only hits colliders on layers
        // outside this list.
        mask = ~(1 << LayerMask.NameToLayer("Unit") |
         1 << LayerMask.NameToLayer("Platform") |
         1 << LayerMask.NameToLayer("Tower") |
         1 << LayerMask.NameToLayer("Bullet") |
         1 << LayerMask.NameToLayer("UI") |
         1 << LayerMask.NameToLayer("End") |
         1 << LayerMask.NameToLayer("Coin"));
        GetDataCharacter();
    }
    void GetDataCharacter()
    {
        // The stats come from the hero's id together with the upgrade level stored for its type,
        // so both fields must be set before Start.
        infoHero = DataController.GetHeroesBaseByLevelID(idDataHero, GameManager.levelUpgradeHeroesBase[typeOfHero]);
        // Converts the data range into world units, for example an attackRange of 500 gives a cast
        // of 6 units.
        distanceAttack = infoHero.attackRange * 0.012f;
        damageofhero = infoHero.attack;
        attackInterval = infoHero.attackInterval;
    }
    void Update()
    {
        // The box is 0.1 wide and 10 tall and sweeps right for distanceAttack units, so any
        // vertical offset inside 5 units still counts.
        hit = Physics2D.BoxCast(attack.position, new Vector2(0.1f, 10f), 0, Vector2.right, distanceAttack, mask);
        // The timer keeps running while the game is stopped, so an attack can start as soon as
        // play resumes.
        current_time += Time.deltaTime;
        if (!GameManager.Stop)
        {
            // Types other than 2 and 3 attack whenever the cast hits something, type 1 included,
            // even though type 1 aims at the enemy list.
            if (typeOfHero != 2 && typeOfHero != 3)
            {
                if (hit.collider == null)
                {
                    if (skeletonHero.AnimationName != nameAnimation[1])
                    {
                        skeletonHero.state.SetAnimation(0, nameAnimation[1], true);
                    }
                }
                else
                {
                    // If current_time is exactly equal to attackInterval, neither branch runs and
                    // the current animation is kept for that frame.
                    if (current_time > attackInterval)
                    {
                        if (skeletonHero.AnimationName != nameAnimation[2])
                        {
                            // The animation is set to play once, so it ends and AnimationComplete
                            // resets the timer.
                            skeletonHero.state.SetAnimation(0, nameAnimation[2], false);
                        }
                    }
                    else if (current_time < attackInterval)
                    {
                        if (skeletonHero.AnimationName != nameAnimation[1])
                        {
                            skeletonHero.state.SetAnimation(0, nameAnimation[1], true);
                        }
                    }
                }
            }
            else if (typeOfHero == 2)
            {
                // A kept target is dropped once it no longer satisfies the selection test below,
                // and a new one is searched for in the same frame.
                if (target != null)
                    if (target.GetComponent<UnitController>().healthMaxUnit >= target.GetComponent<UnitController>().CurrentH)
                    {
                        target = null;
                    }
                if (target == null)
                {
                    // Takes the first unit in list order whose healthMaxUnit is below CurrentH,
                    // and stops there.
                    for (int i = 0; i < GameManager.AllUnit.Count; i++)
                    {
                        if ((GameManager.AllUnit[i].GetComponent<UnitController>().healthMaxUnit < GameManager.AllUnit[i].GetComponent<UnitController>().CurrentH))
                        {
                            target = GameManager.AllUnit[i];
                            break;
                        }
                    }
                    // When no unit qualifies the hero idles; when one was just found, the attack
                    // check waits until the next frame.
                    if (target == null)
                    {
                        if (skeletonHero.AnimationName != nameAnimation[1])
                        {
                            skeletonHero.state.SetAnimation(0, nameAnimation[1], true);
                        }
                    }
                }
                else
                {
                    if (current_time > attackInterval)
                    {
                        if (skeletonHero.AnimationName != nameAnimation[2])
                        {
                            skeletonHero.state.SetAnimation(0, nameAnimation[2], false);
                        }
                    }
                    else if (current_time < attackInterval)
                    {
                        if (skeletonHero.AnimationName != nameAnimation[1])
                        {
                            skeletonHero.state.SetAnimation(0, nameAnimation[1], true);
                        }
                    }
                }
            }
            else if (typeOfHero == 3)
            {
                // Type 3 keeps its target only while isIncrease is false, which makes each support
                // shot go to a unit not yet marked.
                if (target != null)
                    if (target.GetComponent<UnitController>().isIncrease == true)
                    {
                        target = null;
                    }
                if (target == null)
                {
                    for (int i = 0; i < GameManager.AllUnit.Count; i++)
                    {
                        if ((GameManager.AllUnit[i].GetComponent<UnitController>().isIncrease == false))
                        {
                            target = GameManager.AllUnit[i];
                            break;
                        }
                    }
                    if (target == null)
                    {
                        if (skeletonHero.AnimationName != nameAnimation[1])
                        {
                            skeletonHero.state.SetAnimation(0, nameAnimation[1], true);
                        }
                    }
                }
                else
                {
                    if (current_time > attackInterval)
                    {
                        if (skeletonHero.AnimationName != nameAnimation[2])
                        {
                            skeletonHero.state.SetAnimation(0, nameAnimation[2], false);
                        }
                    }
                    else if (current_time < attackInterval)
                    {
                        if (skeletonHero.AnimationName != nameAnimation[1])
                        {
                            skeletonHero.state.SetAnimation(0, nameAnimation[1], true);
                        }
                    }
                }
            }
        }
        else
        {
            if (skeletonHero.AnimationName != nameAnimation[1])
            {
                skeletonHero.state.SetAnimation(0, nameAnimation[1], true);
            }
        }
    }

    /// <summary>
    /// Called for every Spine event on this skeleton; only events whose string form equals "attack"
    /// produce shots, so when they happen depends on how the attack animation is keyed.
    /// </summary>
    private void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.ToString() == "attack")
        {
            switch (typeOfHero)
            {
                case 0: //Archer
                    // Aims at the collider from the latest cast; if nothing is in range at the
                    // moment of the event, no arrow is spawned.
                    if (hit.collider == null) break;
                    AudioController.Instance.SoundAttackBow();
                    GameObject arr = Instantiate(Bow, attack.position, Quaternion.identity);
                    // Aims 0.1 units short of the target's centre on x.
                    posAttack[1] = hit.collider.gameObject.transform.position - new Vector3(0.1f, 0, 0);
                    posdistance = Vector3.Distance(posAttack[1], transform.position);
                    // The arc height depends on distance: beyond 5 units it lifts 1.4, above 2.5
                    // up to 5 it lifts 0.8, and otherwise 0.4, so a target 3 units away gets 0.8.
                    if (posdistance > 5)
                    {
                        _Dis = 1.4f;
                    }
                    else if (posdistance > 2.5f && posdistance <= 5)
                    {
                        _Dis = 0.8f;
                    }
                    else
                    {
                        _Dis = 0.4f;
                    }
                    // The control point sits halfway along x and is raised above the hero, for
                    // example hero x 0 and target x 4 give x 2 at hero y plus the lift.
                    posAttack[0] = new Vector3((posAttack[1].x + transform.position.x) / 2, transform.position.y + _Dis, 0);
                    // Catmull-Rom path from the spawn point through the raised point to the
                    // target, moving at 8 units per second because it is speed based, and facing
                    // slightly ahead along the path.
                    arr.transform.DOPath(posAttack, 8f, PathType.CatmullRom, PathMode.Ignore, 10).SetLookAt(0.01f).SetEase(Ease.Linear).SetSpeedBased(true);
                    arr.GetComponent<ProjectileController>().damage = damageofhero;
                    break;
                case 1: //Archer2
                    // Type 1 ignores the box cast and shoots the first up to three entries of
                    // AllEnemy, one arrow each, with lower arcs than type 0.
                    if (GameManager.AllEnemy.Count == 0) break;
                    AudioController.Instance.SoundAttackBow();
                    GameObject arr1 = Instantiate(Bow, attack.position, Quaternion.identity);
                    posAttack1[1] = GameManager.AllEnemy[0].transform.position - new Vector3(0.1f, 0, 0);
                    posdistance = Vector3.Distance(posAttack1[1], transform.position);
                    if (posdistance > 5)
                    {
                        _Dis = 1.2f;
                    }
                    else if (posdistance > 2.5f && posdistance <= 5)
                    {
                        _Dis = 0.6f;
                    }
                    else
                    {
                        _Dis = 0.3f;
                    }
                    posAttack1[0] = new Vector3((posAttack1[1].x + transform.position.x) / 2, transform.position.y + _Dis, 0f);
                    arr1.transform.DOPath(posAttack1, 8f, PathType.CatmullRom, PathMode.Ignore, 10).SetLookAt(0.01f).SetEase(Ease.Linear).SetSpeedBased(true);
                    arr1.GetComponent<ProjectileController>().damage = damageofhero;
                    if (GameManager.AllEnemy.Count > 1)
                    {
                        GameObject arr2 = Instantiate(Bow, attack.position, Quaternion.identity);
                        // The second and third arrows aim 0.1 and 0.2 units past their targets on
                        // x, while the first aims 0.1 short.
                        posAttack2[1] = GameManager.AllEnemy[1].transform.position + new Vector3(0.1f, 0, 0);
                        posdistance1 = Vector3.Distance(posAttack2[1], transform.position);
                        if (posdistance1 > 5)
                        {
                            _Dis1 = 1.2f;
                        }
                        else if (posdistance1 > 2.5f && posdistance1 <= 5)
                        {
                            _Dis1 = 0.6f;
                        }
                        else
                        {
                            _Dis1 = 0.3f;
                        }
                        posAttack2[0] = new Vector3((posAttack2[1].x + transform.position.x) / 2, transform.position.y + _Dis1, 0f);
                        arr2.transform.DOPath(posAttack2, 8f, PathType.CatmullRom, PathMode.Ignore, 10).SetLookAt(0.01f).SetEase(Ease.Linear).SetSpeedBased(true);
                        arr2.GetComponent<ProjectileController>().damage = damageofhero;
                    }
                    if (GameManager.AllEnemy.Count > 2)
                    {
                        GameObject arr3 = Instantiate(Bow, attack.position, Quaternion.identity);
                        posAttack3[1] = GameManager.AllEnemy[2].transform.position + new Vector3(0.2f, 0, 0);
                        posdistance2 = Vector3.Distance(posAttack3[1], transform.position);
                        if (posdistance2 > 5)
                        {
                            _Dis2 = 1.2f;
                        }
                        else if (posdistance2 > 2.5f && posdistance2 <= 5)
                        {
                            _Dis2 = 0.6f;
                        }
                        else
                        {
                            _Dis2 = 0.3f;
                        }
                        posAttack3[0] = new Vector3((posAttack3[1].x + transform.position.x) / 2, transform.position.y + _Dis2, 0f);
                        arr3.transform.DOPath(posAttack3, 8f, PathType.CatmullRom, PathMode.Ignore, 10).SetLookAt(0.01f).SetEase(Ease.Linear).SetSpeedBased(true);
                        arr3.GetComponent<ProjectileController>().damage = damageofhero;
                    }
                    break;
                case 2:
                    AudioController.Instance.SoundAttackBuff();
                    if (target != null)
                    {
                        // arr4 is a field because the FinishRoad callbacks destroy it once the
                        // move ends.
                        arr4 = Instantiate(Bow, attack.position, Quaternion.identity);
                        // The 0.5 second timed destroy outlasts the 0.4 second move, so it only
                        // removes the shot if the tween does not complete first.
                        Destroy(arr4, 0.5f);
                        arr4.GetComponent<BulletSupport>()._target = target;
                        posA = target.transform.position;
                        arr4.transform.DOMove(posA, 0.4f, false).SetEase(Ease.Linear).OnComplete(FinishRoad);
                    }
                    else
                    {
                        // With no target, this destroys whatever arr4 last referred to.
                        Destroy(arr4);
                    }
                    break;
                case 3:
                    AudioController.Instance.SoundAttackBuff();
                    if (target != null)
                    {
                        arr4 = Instantiate(Bow, attack.position, Quaternion.identity);
                        Destroy(arr4, 0.5f);
                        arr4.GetComponent<BulletSupport>()._target = target;
                        // Aims 0.2 units above the target's position, unlike type 2.
                        posA = target.transform.position + new Vector3(0, 0.2f, 0);
                        arr4.transform.DOMove(posA, 0.4f, false).SetEase(Ease.Linear).OnComplete(FinishRoad2);
                    }
                    else
                    {
                        Destroy(arr4);
                    }
                    break;
                case 4:
                    if (hit.collider == null) break;
                    AudioController.Instance.SoundAttackCross();
                    var dir = hit.collider.gameObject.transform.position - transform.position;
                    // Subtracting 90 degrees turns the prefab's local up axis toward the target,
                    // for example a target straight to the right gives atan2 of 0 and an angle of
                    // -90.
                    var angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90;
                    // Rotating (0,1,1) by that angle gives the launch direction;
                    // Rigidbody2D.AddForce uses only x and y, so the z of 1 has no effect.
                    var directionShake1 = Quaternion.AngleAxis(angle, Vector3.forward) * new Vector3(0f, 1f, 1f);
                    GameObject arr6 = Instantiate(Bow, attack.position, Quaternion.AngleAxis(angle, Vector3.forward));
                    // A single push of 500 along the rotated up axis, after which the physics
                    // engine moves the shot.
                    arr6.GetComponent<Rigidbody2D>().AddForce(directionShake1 * 500);
                    arr6.GetComponent<ProjectileController>().damage = damageofhero;
                    break;
                case 5: //gun2
                    if (hit.collider == null) break;
                    AudioController.Instance.SoundAttackGunHero();
                    var dir2 = hit.collider.gameObject.transform.position - transform.position;
                    var angle2 = Mathf.Atan2(dir2.y, dir2.x) * Mathf.Rad2Deg - 90;
                    var directionShake2 = Quaternion.AngleAxis(angle2, Vector3.forward) * new Vector3(0f, 1f, 1f);
                    GameObject arr7 = Instantiate(Bow, attack.position, Quaternion.AngleAxis(angle2, Vector3.forward));
                    arr7.GetComponent<Rigidbody2D>().AddForce(directionShake2 * 500);
                    arr7.GetComponent<ProjectileController>().damage = damageofhero;
                    break;
            }
        }
    }
    /// <summary>
    /// Completion callback of the type 2 move: it passes this hero's attack value as damageIncrease
    /// and then calls BuffHealthSingle on the target.
    /// </summary>
    void FinishRoad()
    {
        if (target != null)
        {
            target.GetComponent<UnitController>().damageIncrease = damageofhero;
            target.GetComponent<UnitController>().BuffHealthSingle();
        }
        // Destroys the shot as soon as it arrives instead of waiting for the timed destroy.
        Destroy(arr4);
    }
    /// <summary>
    /// Same as FinishRoad, but for type 3, so it calls BuffDamageSingle after setting
    /// damageIncrease.
    /// </summary>
    void FinishRoad2()
    {
        if (target != null)
        {
            target.GetComponent<UnitController>().damageIncrease = damageofhero;
            target.GetComponent<UnitController>().BuffDamageSingle();
        }
        Destroy(arr4);
    }
    /// <summary>
    /// Registered for the Complete event of every track, but the timer is reset only when the
    /// state's string form equals the attack animation name.
    /// </summary>
    private void AnimationComplete(Spine.AnimationState state, int trackIndex, int count)
    {
        if (state.ToString() == nameAnimation[2])
        {
            // Resetting here makes the next attack wait a full attackInterval counted from the end
            // of this attack animation.
            current_time = 0;
        }
    }
}
