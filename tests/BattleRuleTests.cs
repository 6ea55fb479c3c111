/*
 * Tests the battle rules on top of the GameTest base. The base resets GameManager and starts the
 * host. Each test then sets upgrades or a loadout in GameManager, opens the battle with ToBattle,
 * places units and enemies with SpawnUnit and SpawnEnemy, and advances time with Engine.Frame,
 * Wait or Seen. Results are read from game state: health fields, health-bar clips through Lost,
 * counts of objects by clone name, and animation fields. Any setting that ToBattle or a spawn
 * reads has to be written before that call.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>The rules the battle jobs rest on: attacks by kind, damage, buffs, projectiles, deploy limits, skills, heroes.</summary>
public class BattleRuleTests : GameTest
{
    /// <summary>
    /// This runs after the GameTest constructor has reset GameManager and started the host, so this
    /// value replaces the reset one for every test in the class.
    /// </summary>
    public BattleRuleTests() { GameManager.Tutorial = 3; }

    /// <summary>
    /// Each row pairs a unit type with the clone name its attack leaves. Null marks a kind that is
    /// checked by the Blood(Clone) effect instead. The unit stands at x 2 and the enemy at 3.2, so
    /// they meet within the 1.5 s that Seen allows. Another half second lets the hit land before
    /// the enemy's bar is read.
    /// </summary>
    [Theory]
    [InlineData(5, null)]
    [InlineData(23, null)]
    [InlineData(9, "Arrow(Clone)")]
    [InlineData(26, "Arrow(Clone)")]
    [InlineData(17, "MageBall(Clone)")]
    [InlineData(21, "Bullet(Clone)")]
    [InlineData(22, "Bomb(Clone)")]
    [InlineData(25, "Bite(Clone)")]
    [InlineData(29, "BirdBlack(Clone)")]
    [InlineData(3, "ThunderStrike(Clone)")]
    public void EachUnitKindAttacksTheEnemyItMeets(int type, string shot)
    {
        GameManager.levelUpgradeUnit[type] = 1;
        ToBattle(false);
        SpawnUnit(type, 2);
        GameObject enemy = SpawnEnemy(5, 3.2f);
        Assert.True(Seen(shot ?? "Blood(Clone)", 1.5f));
        Wait(0.5f);
        Assert.True(Lost(enemy) > 0);
    }

    /// <summary>
    /// This is the same check from the enemy side, against a type-0 unit that has no upgrade.
    /// healthMaxUnit is the field that hits lower (see the damage test below), so its falling under
    /// CurrentH shows the unit was hurt.
    /// </summary>
    [Theory]
    [InlineData(5, null)]
    [InlineData(9, "EnemyArrow(Clone)")]
    [InlineData(17, "EnemyMageBall(Clone)")]
    [InlineData(21, "EnemyBullet(Clone)")]
    [InlineData(22, "EnemyBomb(Clone)")]
    [InlineData(25, "Bite(Clone)")]
    [InlineData(29, "EnemyBirdBlack(Clone)")]
    public void EachEnemyKindAttacksTheUnitItMeets(int type, string shot)
    {
        ToBattle(false);
        UnitController unit = SpawnUnit(0, 2).GetComponent<UnitController>();
        SpawnEnemy(type, 3.2f);
        Assert.True(Seen(shot ?? "Blood(Clone)", 1.5f));
        Wait(0.5f);
        Assert.True(unit.healthMaxUnit < unit.CurrentH);
    }

    /// <summary>
    /// Worked numbers from the asserts. On the unit, a hit of 100 costs 85 and a hit of 10 costs 2.
    /// After Defense, 100 costs 70 and 20 costs 2. Wait(4.1f) outlasts the shield, so 100 costs 85
    /// again, on top of the 159 already lost (85 + 2 + 70 + 2).
    /// </summary>
    [Fact]
    public void DamageIsArmorReducedWithAFloorAndHalvedUnderShield()
    {
        ToBattle(false);
        UnitController unit = SpawnUnit(0, -6).GetComponent<UnitController>();
        GameObject enemy = SpawnEnemy(5, 7);
        TowerController tower = Get<TowerController>("Tower");
        Engine.Frame();
        unit.get_hitEnemy(100);
        Assert.Equal(600 - 85, unit.healthMaxUnit);
        unit.get_hitEnemy(10);
        Assert.Equal(600 - 87, unit.healthMaxUnit);
        unit.Defense();
        unit.get_hitEnemy(100);
        unit.get_hitEnemy(20);
        Assert.Equal(600 - 87 - 70 - 2, unit.healthMaxUnit);
        Wait(4.1f);
        unit.get_hitEnemy(100);
        Assert.Equal(600 - 159 - 85, unit.healthMaxUnit);

        EnemyController e = enemy.GetComponent<EnemyController>();
        e.get_hitUnit(100, 0);
        e.get_hitUnit(5, 0);
        // Lost reads the enemy's bar, so 96 is health lost, not the 105 of raw damage.
        Assert.Equal(96f, Lost(enemy), 2);
        e.get_hitUnit(0, 1);
        // A hit with zero damage and second argument 1 is still expected to take 260 * 0.4 + 80 =
        // 184 more.
        Assert.Equal(96f + 260 * 0.4f + 80, Lost(enemy), 2);

        tower.get_HitEnemy(100);
        tower.get_HitEnemy(10);
        Assert.Equal(1000f - 90 - 2, tower.currentHealth);
        // The tower bar is 140 wide and shrinks by the fraction lost: 92 / 1000 of 140 is 12.88,
        // which leaves 127.12.
        Assert.Equal(140 - 92 * 140 / 1000f, tower.clipHealth.dimensions.x, 2);
    }

    [Fact]
    public void HealsStopAtFullHealthAndTheDamageBuffDoesNotStack()
    {
        GameManager.levelUpgradeUnit[1] = 1;
        ToBattle(false);
        UnitController hurt = SpawnUnit(0, -6).GetComponent<UnitController>();
        UnitController scratched = SpawnUnit(0, -5).GetComponent<UnitController>();
        Engine.Frame();
        hurt.get_hitEnemy(500);
        scratched.get_hitEnemy(100);
        hurt.BuffHealth();
        scratched.BuffHealth();
        Wait(3.1f);
        // hurt lost 485 of 600, and four heals of 60 land within the 3.1 s, giving 355. scratched
        // lost only 85, so its heals stop at 600 and its bar's clip returns to 0.
        Assert.Equal(600 - 485 + 4 * 60, hurt.healthMaxUnit);
        Assert.Equal(600f, scratched.healthMaxUnit);
        Assert.Equal(0f, scratched.ClipHealthBar.ClipRect.x);

        hurt.damageIncrease = 20;
        hurt.BuffDamageSingle();
        hurt.BuffDamageSingle();
        Assert.True(hurt.isIncrease);
        // Two calls leave a single BuffEffect clone, and the buff is off again after 4.1 s.
        Assert.Equal(1, Count("BuffEffect(Clone)"));
        Wait(4.1f);
        Assert.False(hurt.isIncrease);
    }

    [Fact]
    public void IceAreaSlowsEnemiesNearTheHitAndFireBurnsLater()
    {
        ToBattle(false);
        // hit sits where the shot appears, near is 0.8 away and far is 2 away, so the ice area
        // reaches near but not far.
        GameObject hit = SpawnEnemy(5, 3), near = SpawnEnemy(5, 3.8f), far = SpawnEnemy(5, 5);
        Engine.Frame();
        // The Bow of HeroesBase[4] is placed straight on the target instead of being fired, so it
        // strikes on the next frame. Damage 50 shows as 45 lost on each enemy it reaches.
        GameObject ice = Object.Instantiate(game.HeroesBase[4].GetComponent<HeroShootController>().Bow, hit.transform.position, Quaternion.identity);
        ice.GetComponent<ProjectileController>().damage = 50;
        Engine.Frame();
        Assert.Equal(45f, Lost(hit), 2);
        Assert.Equal(45f, Lost(near), 2);
        Assert.Equal(0f, Lost(far));
        Assert.Equal(0.8f, near.GetComponent<SkeletonAnimation>().timeScale);
        Assert.Equal(1f, far.GetComponent<SkeletonAnimation>().timeScale);

        GameObject fire = Object.Instantiate(game.HeroesBase[5].GetComponent<HeroShootController>().Bow, far.transform.position, Quaternion.identity);
        fire.GetComponent<ProjectileController>().damage = 50;
        Engine.Frame();
        Assert.Equal(45f, Lost(far), 2);
        // Fire is marked by the skeleton's green channel dropping to 0, and its burn adds 95 more
        // within the next 0.6 s.
        Assert.Equal(0f, far.GetComponent<SkeletonAnimation>().skeleton.g);
        Wait(0.6f);
        Assert.Equal(45f + 95, Lost(far), 2);

        // About 2.1 s have now passed since the first ice, and near runs at full speed again. A
        // fresh ice shot slows it once more, and that slow also wears off within 2.1 s.
        Wait(1.5f);
        Assert.Equal(1f, near.GetComponent<SkeletonAnimation>().timeScale);
        Object.Instantiate(game.HeroesBase[4].GetComponent<HeroShootController>().Bow, near.transform.position, Quaternion.identity).GetComponent<ProjectileController>().damage = 50;
        Engine.Frame();
        Assert.Equal(0.8f, near.GetComponent<SkeletonAnimation>().timeScale);
        Wait(2.1f);
        Assert.Equal(1f, near.GetComponent<SkeletonAnimation>().timeScale);
    }

    [Fact]
    public void EnemyShotsHitTheTowerAndUnitsButPassEnemies()
    {
        ToBattle(false);
        TowerController tower = Get<TowerController>("Tower");
        UnitController unit = SpawnUnit(0, 2).GetComponent<UnitController>();
        GameObject enemy = SpawnEnemy(5, 7);
        // game.Enemy[4] is the prefab SpawnEnemy uses for type 9, whose shots are EnemyArrow
        // clones in the theory above.
        GameObject arrow = game.Enemy[4].GetComponent<EnemyController>().bulletbow;
        Engine.Frame();
        foreach (Vector3 at in new[] { tower.transform.position, unit.transform.position, enemy.transform.position })
            Object.Instantiate(arrow, at, Quaternion.identity).GetComponent<ProjectileController>().damage = 100;
        Engine.Frame();
        // The tower and the unit lose the same 90 and 85 that a plain hit of 100 costs them in the
        // damage test. Only one arrow is left, so the two that struck are expected to be gone
        // while the one on the enemy passes by.
        Assert.Equal(910f, tower.currentHealth);
        Assert.Equal(515f, unit.healthMaxUnit);
        Assert.Equal(0f, Lost(enemy));
        Assert.Equal(1, Count("EnemyArrow(Clone)"));
    }

    [Fact]
    public void BlastManHitsTheTowerAsItDies()
    {
        ToBattle(false);
        TowerController tower = Get<TowerController>("Tower");
        // Spawned at x -5, it is expected within 3 s to take 190 from the tower and be destroyed.
        // AllEnemy is then empty and no coins are credited.
        GameObject blast = SpawnEnemy(32, -5);
        Wait(3f);
        Assert.Equal(1000f - 190, tower.currentHealth);
        Assert.True(blast == null);
        Assert.Empty(GameManager.AllEnemy);
        Assert.Equal(0, GameManager.CoinInGamePlay);
    }

    /// <summary>
    /// Each row maps an enemy type to the NumberMission slot that its death counts in. Adding the
    /// type to numberDropBox before ToBattle makes its death leave one DropBox. 5000 damage kills
    /// it at once, its coinDrop is credited on that call, and one frame later 5 to 7 Coin clones
    /// exist.
    /// </summary>
    [Theory]
    [InlineData(5, 4)]
    [InlineData(9, 5)]
    [InlineData(17, 6)]
    [InlineData(29, 7)]
    [InlineData(27, 8)]
    public void DeadEnemyDropsCoinsAndCountsItsMission(int type, int mission)
    {
        GameManager.numberDropBox.Add(type);
        ToBattle(false);
        GameObject enemy = SpawnEnemy(type, 7);
        Engine.Frame();
        enemy.GetComponent<EnemyController>().get_hitUnit(5000, 0);
        Assert.Equal(1, GameManager.NumberMission[mission]);
        Assert.Equal(enemy.GetComponent<EnemyController>().infoEnemy.coinDrop, GameManager.CoinInGamePlay);
        Engine.Frame();
        Assert.InRange(Count("Coin(Clone)"), 5, 7);
        Assert.Equal(1, Count("DropBox(Clone)"));
        Wait(1f);
        Assert.Empty(GameManager.AllEnemy);
    }

    [Fact]
    public void UnitStandsAtTheEnd()
    {
        // The x read after 2 s must not change over the next second, and the animation must be
        // stand, so the unit has stopped rather than merely slowed.
        ToBattle(false);
        GameObject unit = SpawnUnit(5, 4);
        Wait(2f);
        float x = unit.transform.position.x;
        Wait(1f);
        Assert.Equal(x, unit.transform.position.x);
        Assert.Equal("stand", unit.GetComponent<SkeletonAnimation>().AnimationName);
    }

    [Fact]
    public void SoldiersStopAtSevenAndTheDeadFreeTheirPlace()
    {
        // Loadout slots 0, 1 and 2 get 0, -1 and 5, which is why Card0 and Card5 can be clicked by
        // name.
        ToBattle(false, 0, -1, 5);
        GameManager.energy = 1000;
        Engine.Frame();
        // Eight clicks on Card5 give 7 soldiers and charge 20 energy for each: 1000 - 140 = 860,
        // so the eighth click neither deploys nor charges.
        for (int i = 0; i < 8; i++) Click("Card5");
        Assert.Equal(7, GameManager.numberSoldier);
        Assert.Equal(7, GameManager.AllUnit.Count);
        Assert.Equal(1000 - 7 * 20, GameManager.energy);
        Click("Card0");
        // Index 7 is the hero from Card0, added after the 7 soldiers.
        GameObject hero = GameManager.AllUnit[7];
        hero.GetComponent<UnitController>().get_hitEnemy(100000);
        GameManager.AllUnit[0].GetComponent<UnitController>().get_hitEnemy(100000);
        // Both die in the same frame. The hero's checkHeroSoldier slot is cleared and
        // numberSoldier drops to 6 at once, while AllUnit shrinks to 6 only after 1.1 s, and
        // CardCover0 is no longer found.
        Assert.Equal(0, GameManager.checkHeroSoldier[0]);
        Assert.Equal(6, GameManager.numberSoldier);
        Wait(1.1f);
        Assert.Equal(6, GameManager.AllUnit.Count);
        Assert.False(Active("CardCover0"));
    }

    [Fact]
    public void UnlockedAlliesJoinSomeDeploysBirdsHigherUp()
    {
        GameManager.levelUpgradeUnit[25] = 1;
        GameManager.levelUpgradeUnit[29] = 1;
        ToBattle(false, 5);
        GameManager.energy = 1000;
        Engine.Frame();
        for (int i = 0; i < 6; i++) Click("Card5");
        // Six Card5 clicks give 6 soldiers, 1 to 5 of them allies of type 25 or 29 (typeOfUnit >=
        // 25). The seed of 7 set in GameTest makes the draw repeatable. Type 29 ends at y -0.8 and
        // the rest at -2.
        UnitController[] allies = GameManager.AllUnit.Select(u => u.GetComponent<UnitController>()).Where(u => u.typeOfUnit >= 25).ToArray();
        Assert.InRange(allies.Length, 1, 5);
        Assert.Equal(6, GameManager.numberSoldier);
        Assert.All(allies, a => Assert.True(a.isDes));
        Assert.All(allies, a => Assert.Equal(a.typeOfUnit == 29 ? -0.8f : -2f, a.transform.position.y, 1));
    }

    [Fact]
    public void LightningStrikesTenTimesWithUnitThreesStar()
    {
        GameManager.levelUpgradeUnit[3] = 1;
        GameManager.levelStarsUnit[3] = 3;
        ToBattle(false, 3);
        GameManager.energy = 100;
        Engine.Frame();
        Click("Card3");
        Engine.Frame();
        GameObject tenth = SpawnEnemy(5, 3);
        GameManager.Stop = true;
        Click("Skill3");
        var strikes = new System.Collections.Generic.HashSet<GameObject>();
        // Collecting Thunder clones in a set over 110 frames counts each strike once, however many
        // frames it lasts. The enemy's loss is (int)(100 * 1.3f) * 3 / 2 + 1200 - 5 = 130 * 3 / 2
        // + 1195 = 1390, within 1.
        for (int i = 0; i < 110; i++) { Engine.Frame(); strikes.UnionWith(Engine.All.Where(o => o.name == "Thunder(Clone)")); }
        Assert.Equal(10, strikes.Count);
        Assert.Equal((int)(100 * 1.3f) * 3 / 2 + 1200 - 5, Lost(tenth), 1);
    }

    [Fact]
    public void TornadoFreezesAndStrikesWhatItMeets()
    {
        GameManager.levelUpgradeUnit[4] = 1;
        ToBattle(false, 4);
        GameManager.energy = 100;
        Engine.Frame();
        Click("Card4");
        Engine.Frame();
        GameObject enemy = SpawnEnemy(5, 1);
        Click("Skill4");
        Assert.True(Seen("IceEffect(Clone)", 1.2f));
        // The expected loss is 260 * 0.5 + 500 = 630, within 1, after an IceEffect has been seen
        // within 1.2 s.
        Assert.Equal(260 * 0.5f + 500, Lost(enemy), 1);
    }

    [Theory]
    [InlineData(2, 2)]
    [InlineData(3, 3)]
    [InlineData(4, 3)]
    public void SecondArcherShootsUpToThreeEnemies(int enemies, int arrows)
    {
        GameManager.indexHeroesBase = 1;
        GameManager.levelUpgradeHeroesBase[1] = 1;
        ToBattle(false);
        // Enemies stand at -3, -2.3, -1.6 and -0.9. The most HeroArrow2 clones present at once
        // over 175 frames must match the enemy count up to three, so four enemies still give 3.
        for (int i = 0; i < enemies; i++) SpawnEnemy(5, -3 + 0.7f * i);
        int most = 0;
        for (int i = 0; i < 175; i++) { Engine.Frame(); most = System.Math.Max(most, Count("HeroArrow2(Clone)")); }
        Assert.Equal(arrows, most);
    }

    [Theory]
    [InlineData(4, null)]
    [InlineData(5, "FireEffect(Clone)")]
    public void CrossAndGunHeroesShootStraight(int hero, string effect)
    {
        GameManager.indexHeroesBase = hero;
        GameManager.levelUpgradeHeroesBase[hero] = 1;
        ToBattle(false);
        GameObject enemy = SpawnEnemy(5, -2);
        // For hero 4 the || skips Seen, so no frames run there and Wait(3.5f) supplies the time
        // instead. For hero 5, Seen has already run up to 3.5 s, and 0.1 s more follows.
        Assert.True(effect == null || Seen(effect, 3.5f));
        Wait(effect == null ? 3.5f : 0.1f);
        Assert.True(Lost(enemy) > 0);
    }

    [Fact]
    public void BufferStrengthensOneUnitAtATime()
    {
        GameManager.indexHeroSupport = 0;
        ToBattle(false);
        UnitController first = SpawnUnit(0, -6).GetComponent<UnitController>();
        UnitController second = SpawnUnit(0, -6).GetComponent<UnitController>();
        // Both units stand at x -6. After 3.6 s only the first has the buff, so the support hero
        // buffs one unit at a time.
        Wait(3.6f);
        Assert.True(first.isIncrease);
        Assert.False(second.isIncrease);

        // Up to 250 frames run until a SupportShot exists, and the second unit is then buffed by
        // hand while the shot is out. The first Output call empties the captured console, so the
        // final check sees only text written during the last half second.
        for (int i = 0; i < 250 && Count("SupportShot(Clone)") == 0; i++) Engine.Frame();
        second.damageIncrease = 20;
        second.BuffDamageSingle();
        Output();
        Wait(0.5f);
        Assert.DoesNotContain("Exception", Output());
    }
}
