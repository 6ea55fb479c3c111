/*
 * Runs one enemy that walks left, scans ahead for a target, and attacks on a timed cycle driven by
 * Spine animation callbacks. Update casts a ray or box each frame and stores the result in the
 * shared hit field. ActiveSkill, on the animation's "attack" event, reads hit to deal melee damage
 * or launch a projectile, and AnimationComplete reads it to end the attack or finish death.
 * get_hitUnit lowers health, updates the bar and handles death, coin drops and mission counters,
 * while the ice and fire effects tint the skeleton and change speed through coroutines. SetData
 * must run before Update, because the range, speed and health come from it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine;
using Spine.Unity;

public class EnemyController : MonoBehaviour
{
    /// <summary>
    /// Numeric kind that picks the cast shape in Update, the attack branch in ActiveSkill and the
    /// mission counter on death; kind 32 and above plays "die" instead of "attack" when it reaches
    /// a target.
    /// </summary>
    public int typeOfEnemy;
    public int idDataEnemy;

    private bool isDeath;
    private bool isAttacking;
    public Transform attack;
    private LayerMask layermask1;
    private LayerMask layermask2;
    /// <summary>
    /// Time since the last finished attack; starting at 3 lets the first attack play at once
    /// whenever attackInterval is below 3.
    /// </summary>
    private float current_time = 3f;
    /// <summary>
    /// Result of the latest cast from Update, read later by the animation callbacks, which may fire
    /// on a different frame than the cast.
    /// </summary>
    private RaycastHit2D hit;

    /// <summary>
    /// Keeps the starting health from SetData and is never reduced; it is the denominator for the
    /// health bar and the base for percentage damage.
    /// </summary>
    private float currentHealth;
    private float currentSpeed;
    /// <summary>
    /// Set to full health in SetData, then reduced by each hit, so it holds the remaining health
    /// that death is checked against.
    /// </summary>
    private float healthMaxEnemy;
    private int damageofEnemy;
    private int armor;
    private float distanceAttack;
    /// <summary>
    /// Live movement speed; the ice effects change it, and a value of 0 marks the enemy as frozen.
    /// </summary>
    private float speed;
    private float attackInterval;
    private int coindrop;

    public tk2dClippedSprite ClipHealthBar;

    private SkeletonAnimation skeletonEnemy;
    public characters infoEnemy;
    /// <summary>
    /// Indices used throughout: 0 walk, 1 stand, 2 attack, 3 die.
    /// </summary>
    private string[] nameAnimation = { "walk", "stand", "attack", "die" };
    private float healthDes;

    /// <summary>
    /// Two-point path reused by the bird shots: a midpoint, then the target.
    /// </summary>
    Vector3[] posAttack = new Vector3[2];
    public Transform PointAttack;
    public GameObject bulletMage;
    public GameObject bulletbow;
    public GameObject bulletGunner;
    public GameObject bulletBoom;
    public GameObject bulletWolf;
    public GameObject bulletBirdblack;
    public GameObject bulletBirdRed;
    public GameObject bulletBirdyellow;
    public GameObject blood;
    public GameObject EffofBulletHero6;
    public GameObject EffofIce;
    /// <summary>
    /// Handle to the pending slow-restore coroutine, kept so a new slow or a freeze can stop it
    /// first.
    /// </summary>
    IEnumerator coroutine;
    public GameObject Coin;
    public int DropIDEnemy;
    public GameObject Dropbox;

    private int damageShoot;

    private void Start()
    {
        skeletonEnemy = GetComponent<SkeletonAnimation>();
        // Both Spine callbacks drive combat, so they must be registered before the first animation
        // plays.
        skeletonEnemy.state.Complete += AnimationComplete;
        skeletonEnemy.state.Event += ActiveSkill;
        skeletonEnemy.skeleton.flipX = true;

        // Everything except the enemy, bullet, platform, end and coin layers, so a cast only stops
        // on units, towers and similar.
        layermask1 = ~(1 << LayerMask.NameToLayer("Enemy") | 1 << LayerMask.NameToLayer("Bullet") | 1 << LayerMask.NameToLayer("Platform")
            | 1 << LayerMask.NameToLayer("End") | 1 << LayerMask.NameToLayer("Coin"));
        // Same as layermask1 but also ignores units, so kind 32 only reacts to what lies past
        // them.
        layermask2 = ~(1 << LayerMask.NameToLayer("Enemy") | 1 << LayerMask.NameToLayer("Bullet") | 1 << LayerMask.NameToLayer("Unit") | 1 << LayerMask.NameToLayer("Platform")
            | 1 << LayerMask.NameToLayer("End") | 1 << LayerMask.NameToLayer("Coin"));

        // Creates a coroutine handle up front so EffIce and EffIceSKill always have one to stop.
        coroutine = EndEff();
        // Burn damage scales with the selected hero base's level, e.g. level 3 gives 300, and is
        // later reduced by armor in get_hitUnit.
        damageShoot = 100 * GameManager.levelUpgradeHeroesBase[GameManager.indexHeroesBase];

    }
    public void SetData(int idEnemy, int levelEnemy)
    {

        // Stats come from idDataEnemy and the given level.
        infoEnemy = DataController.GetCharacterByLevelID(idDataEnemy, levelEnemy);
        // Converts table units to world units, e.g. speed 100 gives 0.8 units per second and
        // attackRange 200 gives 2.4 units of reach.
        speed = infoEnemy.speed * 0.008f;
        distanceAttack = infoEnemy.attackRange * 0.012f;
        healthMaxEnemy = infoEnemy.hp;
        damageofEnemy = infoEnemy.attack;
        armor = infoEnemy.armor;
        attackInterval = infoEnemy.attackInterval;
        coindrop = infoEnemy.coinDrop;
        currentHealth = healthMaxEnemy; 
        currentSpeed = speed;
    }
    private void Update()
    {
        // Counts even while dead or stopped, so the cooldown keeps running during a pause.
        current_time += Time.deltaTime;

        if (!isDeath && !GameManager.Stop)
        {
            // Ranged kinds use a thin box 3 units tall so they can detect targets above or below
            // the attack point's line.
            if (typeOfEnemy >= 9 && typeOfEnemy < 13 || typeOfEnemy >= 17 && typeOfEnemy < 21 || typeOfEnemy == 24 || typeOfEnemy >= 29 && typeOfEnemy < 32)
            {
                hit = Physics2D.BoxCast(attack.position, new Vector2(0.1f, 3f), 0f, -Vector2.right, distanceAttack, layermask1);
            }
            else if (typeOfEnemy == 32)
            {
                hit = Physics2D.Raycast(attack.position, -Vector2.right, distanceAttack, layermask2);
            }
            else
            {
                hit = Physics2D.Raycast(attack.position, -Vector2.right, distanceAttack, layermask1);
            }
            Debug.DrawRay(attack.position, Vector2.zero - new Vector2(distanceAttack, 0f), Color.blue);
            
            // Walking continues only while nothing is in range and no attack is in progress; once
            // isAttacking is set, the enemy stays put until AnimationComplete clears it.
            if (hit.collider == null && !isAttacking)
            {
                if (skeletonEnemy.AnimationName != nameAnimation[0])
                {
                    skeletonEnemy.state.SetAnimation(0, nameAnimation[0], true);
                }
                transform.Translate(-Vector2.right * speed * Time.deltaTime);
            }

            else
            {
                isAttacking = true;
                // Plays the attack once the cooldown has elapsed and stands idle otherwise, e.g.
                // with attackInterval 2 it stands for about 2 seconds after each finished attack.
                if (current_time > attackInterval)
                {
                    if (typeOfEnemy < 32)
                    {
                        if (skeletonEnemy.AnimationName != nameAnimation[2])
                        {
                            skeletonEnemy.state.SetAnimation(0, nameAnimation[2], false);
                        }
                    }
                    else
                    {
                        // Kinds 32 and above attack by playing their death animation, which
                        // AnimationComplete turns into damage.
                        if (skeletonEnemy.AnimationName != nameAnimation[3])
                        {
                            skeletonEnemy.state.SetAnimation(0, nameAnimation[3], false);
                        }
                    }
                }
                else
                {
                    if (current_time < attackInterval && skeletonEnemy.AnimationName != nameAnimation[1])
                    {
                        skeletonEnemy.state.SetAnimation(0, nameAnimation[1], true);
                    }
                }
            }
        }
        // A global pause forces the idle pose but leaves the enemy's state untouched.
        if (GameManager.Stop)
        {
            if (skeletonEnemy.AnimationName != nameAnimation[1])
            {
                skeletonEnemy.state.SetAnimation(0, nameAnimation[1], true);
            }
        }
    }

    /// <summary>
    /// Runs on Spine animation events; only the event named "attack" does anything, and each kind
    /// group either hits the stored target directly or spawns a projectile that carries
    /// damageofEnemy.
    /// </summary>
    void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.ToString() == "attack") 
        {
            if (typeOfEnemy >= 5 && typeOfEnemy < 9 || typeOfEnemy >= 13 && typeOfEnemy < 17 || typeOfEnemy == 23 || typeOfEnemy == 27 || typeOfEnemy == 28)
            {
                // The cast is not repeated here, so the target is whatever Update last found.
                if (hit.collider != null)
                {
                    AudioController.Instance.SoundAttackSword();
                    if (hit.collider.tag == "Unit")
                    {

                        hit.collider.gameObject.GetComponent<UnitController>().get_hitEnemy(damageofEnemy);
                    }
                    else if (hit.collider.tag == "Tower")
                    {
                        hit.collider.gameObject.GetComponent<TowerController>().get_HitEnemy(damageofEnemy);
                    }
                }
            }
            else if (typeOfEnemy >= 9 && typeOfEnemy < 13 || typeOfEnemy == 26)
            {
                if (hit.collider != null)
                {
                    AudioController.Instance.SoundAttackBow();
                    GameObject bullet1 = Instantiate(bulletbow, PointAttack.position, Quaternion.Euler(0f, 0f, 55f));
                    bullet1.GetComponent<ProjectileController>().target = hit.collider.gameObject;
                    bullet1.GetComponent<ProjectileController>().damage = damageofEnemy;
                    Vector3[] vectors = new Vector3[2];
                    vectors[1] = hit.collider.transform.position;
                    // The curve's control point sits halfway toward the target horizontally and 2
                    // units up, e.g. enemy x 5 and target x 1 give x 3 at the enemy's height plus
                    // 2.
                    vectors[0] = new Vector3(transform.position.x - Vector2.Distance(new Vector2(transform.position.x, 0f), new Vector2(hit.collider.transform.position.x, 0f)) / 2, transform.position.y + 2f, 0f);
                    // Speed-based, so 6 is units per second along the curve rather than a
                    // duration.
                    bullet1.transform.DOPath(vectors, 6f, PathType.CatmullRom, PathMode.Full3D, 10).SetLookAt(0.01f).SetEase(Ease.Linear).SetSpeedBased(true);
                }
            }
            else if (typeOfEnemy >= 17 && typeOfEnemy < 21 || typeOfEnemy == 24)
            {

                if (hit.collider != null)
                {
                    AudioController.Instance.SoundAttackMagic();
                    GameObject bullet1 = Instantiate(bulletMage, PointAttack.position, Quaternion.identity);

                    // Aims at a point slightly left of and above the target's position.
                    Vector3 dir = new Vector3(hit.collider.gameObject.transform.position.x - 0.2f, hit.collider.gameObject.transform.position.y + 0.2f, hit.collider.gameObject.transform.position.z) - transform.position;

                    // Rotating the up vector by the angle minus 90 degrees yields a vector whose x
                    // and y point along dir; the z of 1 is unaffected by rotation about the
                    // forward axis.
                    float atanInDegrees = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90f;
                    Vector3 vectorAngleRotation = Quaternion.AngleAxis(atanInDegrees, Vector3.forward) * new Vector3(0f, 1f, 1f);

                    bullet1.GetComponent<Rigidbody2D>().AddForce(vectorAngleRotation * 300f);

                    bullet1.GetComponent<ProjectileController>().damage = damageofEnemy;

                }
            }
            else if (typeOfEnemy == 21)
            {
                if (hit.collider != null)
                {
                    AudioController.Instance.SoundAttackGun();
                    GameObject bullet1 = Instantiate(bulletGunner, PointAttack.position, Quaternion.identity);
                    bullet1.GetComponent<ProjectileController>().damage = damageofEnemy;

                    bullet1.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 200f);
                }
            }
            else if (typeOfEnemy == 22)
            {
                if (hit.collider != null)
                {
                    GameObject bullet1 = Instantiate(bulletBoom, PointAttack.position, Quaternion.identity);
                    bullet1.GetComponent<ProjectileController>().damage = damageofEnemy;
                    // One arc 0.7 units high lasting 0.7 seconds to the target's position at
                    // firing time.
                    bullet1.transform.DOJump(hit.collider.transform.position, 0.7f, 1, 0.7f, false).SetEase(Ease.Linear);
                }
            }
            else if (typeOfEnemy == 25)
            {
                if (hit.collider != null)
                {
                    AudioController.Instance.SoundAttackWolf();
                    // The wolf projectile is only visual; damage is applied directly below at the
                    // moment of firing.
                    GameObject bullet1 = Instantiate(bulletWolf, attack.position, Quaternion.identity);
                    if (hit.collider != null)
                    {
                        if (hit.collider.tag == "Unit")
                        {
                            hit.collider.gameObject.GetComponent<UnitController>().get_hitEnemy(damageofEnemy);
                        }
                        else if (hit.collider.tag == "Tower")
                        {
                            hit.collider.gameObject.GetComponent<TowerController>().get_HitEnemy(damageofEnemy);
                        }
                    }

                    bullet1.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 20f);
                }
            }
            else if (typeOfEnemy == 29)
            {
                if (hit.collider != null)
                {
                    AudioController.Instance.SoundAttackGun();
                    GameObject bullet1 = Instantiate(bulletBirdblack, PointAttack.position, Quaternion.identity);
                    // The target point is nudged 0.1 left, and the midpoint keeps the enemy's
                    // height, giving a flatter arc than the bow's.
                    posAttack[1] = hit.collider.gameObject.transform.position - new Vector3(0.1f, 0f, 0f);
                    posAttack[0] = new Vector3((posAttack[1].x + transform.position.x) / 2, transform.position.y, 0f);
                    bullet1.transform.DOPath(posAttack, 6f, PathType.CatmullRom, PathMode.Full3D, 10).SetLookAt(0.01f).SetEase(Ease.Linear).SetSpeedBased(true);
                    bullet1.GetComponent<ProjectileController>().damage = damageofEnemy;

                }
            }
            else if (typeOfEnemy == 30)
            {
                if (hit.collider != null)
                {
                    AudioController.Instance.SoundAttackGun();
                    GameObject bullet1 = Instantiate(bulletBirdRed, PointAttack.position, Quaternion.identity);
                    posAttack[1] = hit.collider.gameObject.transform.position - new Vector3(0.1f, 0f, 0f);
                    posAttack[0] = new Vector3((posAttack[1].x + transform.position.x) / 2, transform.position.y, 0f);
                    bullet1.transform.DOPath(posAttack, 6f, PathType.CatmullRom, PathMode.Full3D, 10).SetLookAt(0.01f).SetEase(Ease.Linear).SetSpeedBased(true);
                    bullet1.GetComponent<ProjectileController>().damage = damageofEnemy;
                }
            }
            else if (typeOfEnemy == 31)
            {
                if (hit.collider != null)
                {
                    AudioController.Instance.SoundAttackGun();
                    GameObject bullet1 = Instantiate(bulletBirdyellow, PointAttack.position, Quaternion.identity);

                    posAttack[1] = hit.collider.gameObject.transform.position - new Vector3(0.1f, 0f, 0f);
                    posAttack[0] = new Vector3((posAttack[1].x + transform.position.x) / 2, transform.position.y, 0f);
                    bullet1.transform.DOPath(posAttack, 6f, PathType.CatmullRom, PathMode.Full3D, 10).SetLookAt(0.01f).SetEase(Ease.Linear).SetSpeedBased(true);

                    bullet1.GetComponent<ProjectileController>().damage = damageofEnemy;
                }
            }
        }
    }
    /// <summary>
    /// Ends an attack by resetting the cooldown, or finishes death by removing the enemy; it tells
    /// the two apart by comparing the state's string form with the animation names.
    /// </summary>
    void AnimationComplete(Spine.AnimationState state, int trackIndex, int count)
    {
        if (state.ToString() == nameAnimation[2])
        {
            current_time = 0;
            isAttacking = false;
        }
        else if (state.ToString() == nameAnimation[3])
        {
            if (typeOfEnemy < 32)
            {
                // Destroy takes effect at the end of the frame, so the reference is still valid
                // for removal from the list.
                Destroy(gameObject);
                GameManager.AllEnemy.Remove(gameObject);
            }
            else
            {
                // For kinds 32 and above, finishing the die animation is the attack, and it
                // assumes the stored target has a TowerController.
                if (hit.collider != null)
                {
                    hit.collider.gameObject.GetComponent<TowerController>().get_HitEnemy(damageofEnemy);
                }
                Destroy(gameObject);
                GameManager.AllEnemy.Remove(gameObject);
            }
        }
    }
    /// <summary>
    /// Mode 0 is armor-reduced damage, mode 1 takes 40% of starting health plus 80, and any other
    /// mode takes 50% plus 500.
    /// </summary>
    public void get_hitUnit(int damage, int way)
    {

        if (way == 0)
        {

            // Armor can cut damage to no less than a fifth (integer division), e.g. damage 100
            // with armor 90 gives 10, raised to 20.
            if ((damage - armor) >= damage / 5)
            {
                healthDes = damage - armor;
            }
            else
            {
                healthDes = damage / 5;
            }

        }
        else if (way == 1)
        {
            healthDes = currentHealth * 0.4f + 80f;
        }
        else
        {
            
            healthDes = currentHealth * 0.5f + 500f;
        }



        if (!isDeath)
        {

            GameObject blood1 = Instantiate(blood, transform.position + new Vector3(0f, 1f, 0f), Quaternion.identity);
            blood1.GetComponent<TextMeshBlood>().blood = -(int)healthDes;
            healthMaxEnemy = healthMaxEnemy - healthDes;
            // Shifts the clipped bar left by the hit's share of starting health, e.g. 50 damage on
            // 200 health moves it 0.25.
            ClipHealthBar.ClipRect = new Rect(ClipHealthBar.ClipRect.x - healthDes / (currentHealth), 0f, 1f, 1f);
            
        }
        if (healthMaxEnemy <= 0)
        {
            // isDeath keeps rewards and counters from repeating when further hits arrive during
            // the die animation.
            if (!isDeath)
            {
                isDeath = true;
                GameManager.CoinInGamePlay += coindrop;
                InstanceCoinDrop();
                AudioController.Instance.SoundAttackDropcoin();
                // Disabling the collider stops casts and projectiles from targeting the dying
                // enemy.
                GetComponent<Collider2D>().enabled = false;
                // Resets the time scale so a frozen enemy (time scale 0) still plays its die
                // animation, which AnimationComplete needs in order to remove it.
                GetComponent<SkeletonAnimation>().timeScale = 1f;
                skeletonEnemy.state.SetAnimation(0, nameAnimation[3], false);
                // Each kind group advances its own mission counter; kinds not listed count toward
                // none.
                if (typeOfEnemy >= 5 && typeOfEnemy < 9 || typeOfEnemy >= 13 && typeOfEnemy < 17)
                {
                    GameManager.NumberMission[4]++;
                }
                else if (typeOfEnemy >= 9 && typeOfEnemy < 13 || typeOfEnemy == 26)
                {
                    GameManager.NumberMission[5]++;
                }
                else if (typeOfEnemy >= 17 && typeOfEnemy < 21)
                {
                    GameManager.NumberMission[6]++;
                }
                else if (typeOfEnemy >= 29 && typeOfEnemy < 32)
                {
                    GameManager.NumberMission[7]++;
                }
                else if (typeOfEnemy == 27)
                {
                    GameManager.NumberMission[8]++;
                }
            }
        }
    }

    /// <summary>
    /// Slows to 60% of base speed for 2 seconds with a cyan tint; a repeat hit restarts the timer,
    /// and a frozen enemy with speed 0 keeps its freeze.
    /// </summary>
    public void EffIce()
    {
        GetComponent<SkeletonAnimation>().skeleton.r = 0f;
        GetComponent<SkeletonAnimation>().skeleton.g = 0.8f;
        GetComponent<SkeletonAnimation>().skeleton.b = 1f;
        if (speed != 0f)
        {
            GetComponent<SkeletonAnimation>().timeScale = 0.8f;
            speed = currentSpeed * 0.6f;
            StopCoroutine(coroutine);
            coroutine = EndEff();
            StartCoroutine(coroutine);
        }
    }

    IEnumerator EndEff()
    {
        yield return new WaitForSeconds(2f);
        GetComponent<SkeletonAnimation>().skeleton.r = 1f;
        GetComponent<SkeletonAnimation>().skeleton.g = 1f;
        GetComponent<SkeletonAnimation>().skeleton.b = 1f;
        GetComponent<SkeletonAnimation>().timeScale = 1f;
        speed = currentSpeed;
    }
    /// <summary>
    /// Tints red, then EndFire applies the burn damage half a second later.
    /// </summary>
    public void EffFire()
    {
        Instantiate(EffofBulletHero6, transform.position, Quaternion.identity);
        GetComponent<SkeletonAnimation>().skeleton.r = 1f;
        GetComponent<SkeletonAnimation>().skeleton.g = 0;
        GetComponent<SkeletonAnimation>().skeleton.b = 0;

        StartCoroutine(EndFire());
    }
    IEnumerator EndFire()
    {
        yield return new WaitForSeconds(0.5f);
        get_hitUnit(damageShoot, 0);
        // A frozen enemy keeps its ice tint instead of being reset to white.
        if (speed != 0f)
        {
            GetComponent<SkeletonAnimation>().skeleton.r = 1f;
            GetComponent<SkeletonAnimation>().skeleton.g = 1f;
            GetComponent<SkeletonAnimation>().skeleton.b = 1f;
        }
    }

    /// <summary>
    /// Freezes the enemy completely for 5 seconds, with an ice effect parented to it so it follows
    /// the enemy; stopping the pending slow-restore keeps it from unfreezing the enemy early.
    /// </summary>
    public void EffIceSKill()
    {
        GetComponent<SkeletonAnimation>().skeleton.r = 0f;
        GetComponent<SkeletonAnimation>().skeleton.g = 0.8f;
        GetComponent<SkeletonAnimation>().skeleton.b = 1f;

        GetComponent<SkeletonAnimation>().timeScale = 0f;
        speed = 0f;
        GameObject effIce = Instantiate(EffofIce, transform.position, Quaternion.identity);
        effIce.transform.parent = transform;
        Destroy(effIce, 5f);
        StopCoroutine(coroutine);
        StartCoroutine(EndEff1());
    }

    IEnumerator EndEff1()
    {
        yield return new WaitForSeconds(5f);
        GetComponent<SkeletonAnimation>().skeleton.r = 1f;
        GetComponent<SkeletonAnimation>().skeleton.g = 1f;
        GetComponent<SkeletonAnimation>().skeleton.b = 1f;
        GetComponent<SkeletonAnimation>().timeScale = 1f;
        speed = currentSpeed;
    }
    void InstanceCoinDrop()
    {
        // The integer overload excludes the maximum, so 5 to 7 coins spawn.
        int coinRan = Random.Range(5, 8);
        for (int i = 0; i < coinRan; i++)
        {
            GameObject coin = Instantiate(Coin, transform.position, Quaternion.identity);
            coin.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-0.3f, 0.3f), Random.Range(1.5f, 2f)) * 120f);
        }
        // One box spawns for every list entry equal to DropIDEnemy, so duplicate entries spawn
        // several, each removed after 1.5 seconds.
        for (int i = 0; i < GameManager.numberDropBox.Count; i++)
        {
            if (DropIDEnemy == GameManager.numberDropBox[i])
            {
                GameObject drop = Instantiate(Dropbox, transform.position, Quaternion.identity);
                drop.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-0.2f, 0.2f), Random.Range(1.4f, 1.8f)) * 100f);
                Destroy(drop, 1.5f);
            }
        }
    }
}
