/*
 * Drives one friendly unit that walks right, stops to attack what its cast finds, and dies when
 * its health runs out. Start loads stats from DataController for the unit's upgrade level and star
 * count and hooks two Spine callbacks. Update picks the walk, stand or attack animation each
 * frame, ActiveSkill deals damage or fires a projectile on the attack animation's event, and
 * AnimationComplete restarts the cooldown or removes the unit. Enemies call get_hitEnemy, and the
 * buff methods change health, damage, speed or the armor factor heso for a while. The hit field is
 * shared: Update writes it and ActiveSkill reads it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class UnitController : MonoBehaviour
{
    public int typeOfUnit;
    public int idDataCharacter;
    int damageofUnit;
    bool isDeath;
    bool isAttacking;
    public Transform attack;
    LayerMask mask;
    RaycastHit2D hit;
    /// <summary>
    /// Health at spawn; it is the cap for heals and the divisor that turns a health change into a
    /// health-bar fraction.
    /// </summary>
    float currentHealth;
    /// <summary>
    /// Holds the live health: hits subtract from it, and heals add to it up to currentHealth.
    /// </summary>
    public float healthMaxUnit;
    public bool isIncrease;
    public float CurrentH;
    /// <summary>
    /// Base damage and, below, base speed; the buffs compute from these and EndBuffDamage restores
    /// them.
    /// </summary>
    int currentDamage;
    int armor;
    float distanceAttack;
    float speed;
    float currentSpeed;
    float attackInterval;
    /// <summary>
    /// Seconds since the last finished attack; starting at 3 lets the first attack begin at once
    /// when attackInterval is under 3.
    /// </summary>
    float current_time = 3f;
    public tk2dClippedSprite ClipHealthBar;
    private string[] nameAnimation = new string[] { "walk", "stand", "attack", "die" };
    Spine.Unity.SkeletonAnimation skeletonUnit;
    characters infoCharac;
    heroes infoHeroes;
    int healthDes;
   
    public Transform PointAttack;
    public GameObject bulletMage;
    public GameObject bulletbow;
    public GameObject bulletGunner;
    public GameObject bulletBoom;
    public GameObject bulletWolf;
    public GameObject bulletBirdblack;
    public GameObject bulletBirdRed;
    public GameObject bulletBirdyellow;
    public GameObject shield;
    public GameObject shield1;
    public GameObject effHealth;
    public GameObject blood;
    public GameObject bloodAdd;
    public GameObject EffOFbullet4;
    /// <summary>
    /// Two-point path reused by the bird shots: a midpoint, then a point just in front of the
    /// target.
    /// </summary>
    Vector3[] posAttack = new Vector3[2];
    public int damageIncrease;

    /// <summary>
    /// Multiplier for star levels 0 to 5 that scales hp, attack and armor; e.g. 2 stars gives 1.2.
    /// </summary>
    float[] IncreaseStar = new float[6] { 1f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f };
    public GameObject EffHealth;
    heroes listheroes;
    int damageBuff;
    float[] tang = new float[6] { 1f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f };
    /// <summary>
    /// Armor factor, 1 normally and 2 while Defense lasts; get_hitEnemy uses it both on armor and
    /// in the minimum-damage divisor.
    /// </summary>
    int heso;
    public bool isDes;
    void Start()
    {
        skeletonUnit = this.GetComponent<Spine.Unity.SkeletonAnimation>();
        skeletonUnit.state.Complete += AnimationComplete;
        skeletonUnit.state.Event += ActiveSkill;
        // The ~ inverts the mask, so casts hit every layer except these six.
        mask =~ LayerMask.GetMask("Unit", "Platform", "Tower", "Bullet", "UI", "Coin");
        // Types above 4 read the characters table, and types 0 to 4 read the heroes table.
        if (typeOfUnit >4)
            GetDataCharacter();
        else GetDataHeroes();
        // damageBuff is the heal per tick in BuffHealthMax: the attack of hero 3002 at slot 1's
        // upgrade level times its star multiplier; it stays 0 while that level is 0.
        if (GameManager.levelUpgradeUnit[1] > 0)
        {
            listheroes = DataController.GetHeroesByLevelID(3002, GameManager.levelUpgradeUnit[1]);
            damageBuff = (int)(listheroes.attack * tang[GameManager.levelStarsUnit[1]]);

        }   
        // heso must be nonzero before the first hit, since get_hitEnemy divides by 5*heso.
        heso = 1;
    }
    void GetDataCharacter()
    {
        infoCharac = DataController.GetCharacterByLevelID(idDataCharacter, GameManager.levelUpgradeUnit[typeOfUnit]);
        // Table speed and range are scaled to world units: speed 150 gives 1.5 units per second,
        // and range 100 gives 1.2 units.
        speed = infoCharac.speed * 0.01f;
        distanceAttack = infoCharac.attackRange * 0.012f;
        // Stars scale hp, attack and armor; e.g. hp 200 and attack 50 at 2 stars give 240 and 60.
        healthMaxUnit = infoCharac.hp * IncreaseStar[GameManager.levelStarsUnit[typeOfUnit]];
        damageofUnit = (int)(infoCharac.attack * IncreaseStar[GameManager.levelStarsUnit[typeOfUnit]]);
        armor = (int)(infoCharac.armor * IncreaseStar[GameManager.levelStarsUnit[typeOfUnit]]);
        attackInterval = infoCharac.attackInterval;

        // Live health and spawn health both start at the scaled hp.
        currentHealth = healthMaxUnit;
        CurrentH = healthMaxUnit;
        currentSpeed = speed;
        currentDamage = damageofUnit;
    }
    void GetDataHeroes()
    {
        // Same derivation as GetDataCharacter, but from the heroes table.
        infoHeroes = DataController.GetHeroesByLevelID(idDataCharacter, GameManager.levelUpgradeUnit[typeOfUnit]);
        speed = infoHeroes.speed * 0.01f;
        distanceAttack = infoHeroes.attackRange * 0.012f;
        healthMaxUnit = infoHeroes.hp * IncreaseStar[GameManager.levelStarsUnit[typeOfUnit]];
        damageofUnit = (int)(infoHeroes.attack * IncreaseStar[GameManager.levelStarsUnit[typeOfUnit]]);
        armor = (int)(infoHeroes.armor * IncreaseStar[GameManager.levelStarsUnit[typeOfUnit]]);
        attackInterval = infoHeroes.attackInterval;
        currentHealth = healthMaxUnit;
        CurrentH = healthMaxUnit;

        currentSpeed = speed;
        currentDamage = damageofUnit;
    }
    void Update()
    {
        // The timer advances even while dead or paused, so paused time counts toward the cooldown.
        current_time += Time.deltaTime;
        if (!isDeath && !GameManager.Stop)
        {
            // These types sweep a 0.1 by 3 box to the right, so targets above or below the line
            // count; all other types use a thin ray. Both reach distanceAttack.
            if (typeOfUnit == 1 || typeOfUnit == 3 || (typeOfUnit >= 9 && typeOfUnit <13) || (typeOfUnit >= 17 && typeOfUnit <21) || typeOfUnit ==24||( typeOfUnit >=29 && typeOfUnit < 32))
                hit = Physics2D.BoxCast(attack.position, new Vector2(0.1f, 3f), 0, Vector2.right, distanceAttack, mask);
            else hit = Physics2D.Raycast(attack.position, Vector2.right, distanceAttack, mask);
            Debug.DrawRay(attack.position, Vector2.zero + new Vector2(distanceAttack, 0f), Color.blue);
            // The unit walks only when nothing is in reach and no attack is under way; animations
            // are set only on change, so they do not restart every frame.
            if (hit.collider == null && !isAttacking)
            {
                if (skeletonUnit.AnimationName != nameAnimation[0])
                {
                    skeletonUnit.state.SetAnimation(0, nameAnimation[0], true);
                }
                this.transform.Translate(Vector2.right * speed * Time.deltaTime);
            }
            else if (hit.collider != null && hit.collider.gameObject.tag == "End")
            {
                if (skeletonUnit.AnimationName != nameAnimation[1])
                {
                    skeletonUnit.state.SetAnimation(0, nameAnimation[1], true);
                }

            }
            else
            {
                // While isAttacking is set, this branch runs even if the cast finds nothing, until
                // AnimationComplete clears it at the end of the attack animation.
                isAttacking = true;
                // The attack plays once, without looping, after the cooldown; until then the unit
                // stands. E.g. with attackInterval 1.5 it stands 0.4 s after an attack and swings
                // at 1.6 s. At exactly 1.5 neither branch changes the animation.
                if (current_time > attackInterval)
                {
                    if (skeletonUnit.AnimationName != nameAnimation[2])
                    {
                        skeletonUnit.state.SetAnimation(0, nameAnimation[2], false);
                    }
                }
                else if (current_time < attackInterval)
                    if (skeletonUnit.AnimationName != nameAnimation[1])
                    {
                        skeletonUnit.state.SetAnimation(0, nameAnimation[1], true);
                    }
            }
        }
        // Pause forces the stand pose in every state, dead units included.
        if (GameManager.Stop)
        {
            if (skeletonUnit.AnimationName != nameAnimation[1])
            {
                skeletonUnit.state.SetAnimation(0, nameAnimation[1], true);
            }
        }
    }
    /// <summary>
    /// Spine event handler. Damage happens only on the event named "attack" and uses the hit from
    /// the latest Update.
    /// </summary>
    void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        // Melee types call get_hitUnit on the cast target directly, with no projectile.
        if (typeOfUnit == 0 || typeOfUnit == 2 || typeOfUnit==4 || ( typeOfUnit >= 5 && typeOfUnit< 9)|| (typeOfUnit >= 13 && typeOfUnit < 17)|| typeOfUnit == 23 || typeOfUnit == 27|| typeOfUnit == 28) 
        {
            if (hit.collider != null && e.ToString() == "attack")
            {
                AudioController.Instance.SoundAttackSword();
                hit.collider.gameObject.GetComponent<EnemyController>().get_hitUnit(damageofUnit,0);
            }
        }
        else if (typeOfUnit == 3)
        {
            if (hit.collider != null && e.ToString() == "attack")
            {
                AudioController.Instance.SoundAttackThunder();
                Instantiate(bulletbow, hit.collider.gameObject.transform.position, Quaternion.identity);
                hit.collider.gameObject.GetComponent<EnemyController>().get_hitUnit(damageofUnit,0);
            }
        }
        else if (typeOfUnit >= 9 && typeOfUnit < 13 || typeOfUnit == 26|| typeOfUnit == 1)
        {
            if (hit.collider != null && e.ToString() == "attack")
            {
                AudioController.Instance.SoundAttackBow();
                GameObject bullet = Instantiate(bulletbow, PointAttack.position, Quaternion.Euler(0, 0, 55));
                bullet.GetComponent<ProjectileController>().target = hit.collider.gameObject;
                bullet.GetComponent<ProjectileController>().damage = damageofUnit;
                // The arrow curves through a point halfway along x and 2 units above the unit;
                // e.g. unit at (0,0) and target at x 4 give a midpoint of (2,2,0). SetSpeedBased
                // makes 6 a speed, not a duration.
                Vector3[] pathbow = new[]
                {
                   new Vector3((this.transform.position.x + (Vector2.Distance(new Vector2(this.transform.position.x, 0), new Vector2(hit.collider.transform.position.x, 0)) / 2)),this.transform.position.y+2, 0),
                  hit.collider.transform.position,
                 
                };
               
                bullet.transform.DOPath(pathbow, 6f, PathType.CatmullRom, PathMode.TopDown2D, 10).SetLookAt(0.01f).SetEase(Ease.Linear).SetSpeedBased();

            }
        }
        else if (typeOfUnit >= 17 && typeOfUnit < 21 || typeOfUnit ==24)
        {
           if (hit.collider != null && e.ToString() == "attack")
            {
                AudioController.Instance.SoundAttackMagic();
                GameObject bullet = Instantiate(bulletMage, PointAttack.position, Quaternion.identity);
                // Aims slightly left of and above the target. The angle is measured from +y, so
                // rotating (0,1,1) about z points its xy part along diff; e.g. diff (1,1) gives
                // 45-90 = -45 degrees and a direction near (0.71,0.71). The z part is dropped when
                // the force reaches the 2D body.
                Vector3 diff = (new Vector3(hit.collider.gameObject.transform.position.x - 0.2f, hit.collider.gameObject.transform.position.y + 0.2f, hit.collider.gameObject.transform.position.z)) - this.transform.position;
                float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg - 90;
                Vector3 rotationVector = Quaternion.AngleAxis(angle, Vector3.forward) * new Vector3(0.0f, 1.0f, 1.0f);
                bullet.GetComponent<Rigidbody2D>().AddForce(rotationVector * 300f);
                bullet.GetComponent<ProjectileController>().damage = damageofUnit;
            }
        }
        else if (typeOfUnit == 21)
        {
            if (hit.collider != null && e.ToString() == "attack")
            {
                AudioController.Instance.SoundAttackGun();
                // The shot goes straight right with force 200; it gets damage but no target.
                GameObject bullet = Instantiate(bulletGunner, PointAttack.position, Quaternion.identity);
                bullet.GetComponent<ProjectileController>().damage = damageofUnit;
                bullet.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 200);
            }
        }
        else if (typeOfUnit == 22)
        {
            if (hit.collider != null && e.ToString() == "attack")
            {
                // The bomb lobs onto the target's position in one jump 0.7 high lasting 0.7 s; no
                // sound plays for this type.
                GameObject bullet = Instantiate(bulletBoom, PointAttack.position, Quaternion.identity);
                bullet.GetComponent<ProjectileController>().damage = damageofUnit;
                bullet.transform.DOJump(hit.collider.transform.position, 0.7f, 1, 0.7f).SetEase(Ease.Linear);
            }
        }
        else if (typeOfUnit == 25)
        {
            if (hit.collider != null && e.ToString() == "attack")
            {
                AudioController.Instance.SoundAttackWolf();
                // Damage lands at once; the spawned bullet is pushed right with force 20 and is
                // given no damage here.
                GameObject bullet = Instantiate(bulletWolf, attack.position, Quaternion.identity);
                hit.collider.gameObject.GetComponent<EnemyController>().get_hitUnit(damageofUnit, 0);
                bullet.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 20);

            }
        }
        else if (typeOfUnit == 29)
        {
            if (hit.collider != null && e.ToString() == "attack")
            {
                AudioController.Instance.SoundAttackGun();
                GameObject bullet = Instantiate(bulletBirdblack, PointAttack.position, Quaternion.identity);
                // The path ends 0.1 left of the target and passes a midpoint at the unit's height;
                // e.g. unit at x 0 and target at x 4 give (2, unit y, 0), then (3.9, target y,
                // target z).
                posAttack[1] = hit.collider.gameObject.transform.position - new Vector3(0.1f, 0, 0);
                posAttack[0] = new Vector3((posAttack[1].x + this.transform.position.x) / 2, this.transform.position.y, 0);
                bullet.transform.DOPath(posAttack, 6f, PathType.CatmullRom, PathMode.TopDown2D, 10).SetLookAt(0.01f).SetEase(Ease.Linear).SetSpeedBased();
                bullet.GetComponent<ProjectileController>().damage = damageofUnit;
            }
        }
        else if (typeOfUnit == 30)
        {
            if (hit.collider != null && e.ToString() == "attack")
            {
                AudioController.Instance.SoundAttackGun();
                // Same path as the black bird shot, with the red prefab.
                GameObject bullet = Instantiate(bulletBirdRed, PointAttack.position, Quaternion.identity);
                posAttack[1] = hit.collider.gameObject.transform.position - new Vector3(0.1f, 0, 0);
                posAttack[0] = new Vector3((posAttack[1].x + this.transform.position.x) / 2, this.transform.position.y, 0);
                bullet.transform.DOPath(posAttack, 6f, PathType.CatmullRom, PathMode.TopDown2D, 10).SetLookAt(0.01f).SetEase(Ease.Linear).SetSpeedBased();
                bullet.GetComponent<ProjectileController>().damage = damageofUnit;
            }
        }
        else if (typeOfUnit == 31)
        {
            if (hit.collider != null && e.ToString() == "attack")
            {
                AudioController.Instance.SoundAttackGun();
                // Same path again, with the yellow prefab.
                GameObject bullet = Instantiate(bulletBirdyellow, PointAttack.position, Quaternion.identity);
                posAttack[1] = hit.collider.gameObject.transform.position - new Vector3(0.1f, 0, 0);
                posAttack[0] = new Vector3((posAttack[1].x + this.transform.position.x) / 2, this.transform.position.y, 0);
                bullet.transform.DOPath(posAttack, 6f, PathType.CatmullRom, PathMode.TopDown2D, 10).SetLookAt(0.01f).SetEase(Ease.Linear).SetSpeedBased();
                bullet.GetComponent<ProjectileController>().damage = damageofUnit;
            }
        }
    }
    void AnimationComplete(Spine.AnimationState state, int trackIndex, int count)
    {
        if (state.ToString() == nameAnimation[2])
        {
            // A finished attack restarts the cooldown and lets Update choose walking again.
            current_time = 0f;
            isAttacking = false;
        }
        else if (state.ToString() == nameAnimation[3])
        {
            // Destroy takes effect at the end of the frame, so the removal from
            // GameManager.AllUnit still finds the object.
            Destroy(this.gameObject);
            GameManager.AllUnit.Remove(this.gameObject);
        }
    }
    public void get_hitEnemy(int damage)
    {
        // The unit takes damage minus armor*heso, but never less than damage/(5*heso) in integer
        // division; e.g. 100 against armor 30 takes 70, and against armor 90 takes the floor of
        // 20.
        if (damage - armor* heso >= damage / (5*heso))
        {
            healthDes = damage - armor*heso;
        }
        else healthDes = damage / (5*heso);

        GameObject bd = Instantiate(blood, this.transform.position + new Vector3(0, 1, 0), Quaternion.identity);
       // The floating text shows the loss as a negative number.
       bd.GetComponent<TextMeshBlood>().blood = -healthDes;
        healthMaxUnit -= healthDes;
        // The bar shifts left by the lost fraction of spawn health; e.g. 70 damage on 350 spawn
        // health moves x by 0.2.
        ClipHealthBar.ClipRect = new Rect(ClipHealthBar.ClipRect.x - healthDes / currentHealth, 0f, 1f, 1f);
       
        // isDeath keeps a second fatal hit from running the death steps twice.
        if (healthMaxUnit <= 0 && !isDeath)
        {
            isDeath = true;
            // Heroes clear their slot in checkHeroSoldier; soldiers lower numberSoldier unless
            // isDes is set.
            if (typeOfUnit < 5)
            {
                GameManager.checkHeroSoldier[typeOfUnit] = 0;
            }
            else if (typeOfUnit >= 5 && !isDes )
                GameManager.numberSoldier--;
            // With the collider off, enemy casts no longer find the dying unit.
            this.GetComponent<Collider2D>().enabled = false;
            skeletonUnit.state.SetAnimation(0, nameAnimation[3], false);
        }
    }
    public void Defense()
    {
        AudioController.Instance.SoundBuffShield();
       GameObject shiel = Instantiate(shield, this.transform.position, Quaternion.identity);
        shiel.transform.parent = this.gameObject.transform;
        // heso 2 doubles the armor and halves the floor; e.g. 100 damage against armor 30 takes 40
        // instead of 70.
        heso = 2;
        StartCoroutine(EndDefense());
    }
    public void BuffHealth()
    {
        GameObject effH = Instantiate(effHealth, this.transform.position- new Vector3(0, 0.2f, 0), Quaternion.identity);
        effH.transform.parent = this.gameObject.transform;
        Destroy(effH, 4.2f);
        StartCoroutine(BuffHealthMax());
    }
    IEnumerator BuffHealthMax()
    {
       // Four heals one second apart, each of damageBuff.
       for( int i=0; i<4;i++)
        {
            healthMaxUnit += damageBuff;

            AudioController.Instance.SoundBuffHealth();
            GameObject bd = Instantiate(bloodAdd, this.transform.position + new Vector3(0, 1, 0), Quaternion.identity);
            bd.GetComponent<TextMeshBlood>().blood = damageBuff;
            // Below spawn health the bar grows by the healed fraction; otherwise health is clamped
            // to spawn health and the bar reset to full at x 0.
            if( healthMaxUnit < currentHealth)
            ClipHealthBar.ClipRect = new Rect(ClipHealthBar.ClipRect.x + damageBuff / currentHealth , 0f, 1f, 1f);
            else { healthMaxUnit = currentHealth;
                ClipHealthBar.ClipRect = new Rect(0f ,  0f, 1f, 1f);
            }
            yield return new WaitForSeconds(1f);
        }
      
    }
    public void BuffHealthSingle()
    {
        // Single heal of damageIncrease for living units, with the same clamping as BuffHealthMax.
        if (!isDeath) { 
        AudioController.Instance.SoundBuffHealth();
        Instantiate(EffHealth, this.transform.position+new Vector3(0,0.25f,0), Quaternion.identity);
        healthMaxUnit += damageIncrease;
            GameObject bd = Instantiate(bloodAdd, this.transform.position + new Vector3(0, 1, 0), Quaternion.identity);
            bd.GetComponent<TextMeshBlood>().blood = damageIncrease;
            if (healthMaxUnit < currentHealth)
                ClipHealthBar.ClipRect = new Rect(ClipHealthBar.ClipRect.x + damageIncrease / currentHealth, 0f, 1f, 1f);
            else
            {
                healthMaxUnit = currentHealth;
                ClipHealthBar.ClipRect = new Rect(0f, 0f, 1f, 1f);
            }
            }
    }
    public void BuffDamageSingle()
    {
        // isIncrease blocks stacking, so a second call in the 4 s window does nothing; values are
        // computed from the base fields, so the buff does not compound.
        if(!isIncrease) { 
        isIncrease = true;
        speed = currentSpeed * 1.5f;
        damageofUnit = currentDamage + damageIncrease;
       GameObject bd= Instantiate(EffOFbullet4, this.transform.position, Quaternion.identity);
            Destroy(bd, 4f);
            bd.transform.parent = this.transform;
        StartCoroutine(EndBuffDamage());
        }
    }
    IEnumerator EndBuffDamage()
    {
        yield return new WaitForSeconds(4.0f);
        damageofUnit = currentDamage;
        speed = currentSpeed;
        isIncrease = false;
    }
    IEnumerator EndDefense()
    {
        // A second shield appears after 0.5 s for 3.5 s, and heso returns to 1 after 4 s in all;
        // overlapping Defense calls each run their own timer, and the first to finish resets heso.
        yield return new WaitForSeconds(0.5f);
      GameObject sh = Instantiate(shield1, this.transform.position + new Vector3(0, 1.3f, 0), Quaternion.identity);
        sh.transform.parent = this.gameObject.transform;
        yield return new WaitForSeconds(3.5f);
        Destroy(sh);
        heso = 1;
    }
}
