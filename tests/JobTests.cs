/*
 * Drives the game through its scenes, as a player would, with one test for each job: loading,
 * menu, settings, map selection, loadout, missions, summon cards, battle and pause. Each test
 * first sets fields on the static GameManager to choose the saved progress it needs, and
 * GameManager.Tutorial = 3 keeps the tutorial out of the way. It then enters the scene through the
 * GameTest helpers ToMap or ToBattle, acts with Click or Wait, and checks GameObject activity,
 * labels, positions and GameManager fields. Host.Click returning false is used as the proof that a
 * button could not be pressed.
 */
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

/// <summary>One test per job of the scope, through the scenes as the example host builds them.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void J1_LoadingOpensMenuAfterThreeSeconds()
    {
        // The two checks around the three-second mark show the switch happens after 2.9 s and by
        // 3.1 s, not earlier.
        Assert.Equal("Loading", Engine.SceneName);
        Wait(2.9f);
        Assert.Equal("Loading", Engine.SceneName);
        Wait(0.2f);
        Assert.Equal("Menu", Engine.SceneName);
    }

    [Theory]
    [InlineData(1, false)]
    [InlineData(0, true)]
    public void J2_MenuPlaysMusicByKeyInitsFacebookAndStartsTheMap(int music, bool muted)
    {
        // Both inline rows map key_music 1 to music that plays and logs, and 0 to a muted
        // AudioMenu with no log line.
        GameManager.key_music = music;
        // returnMap is set to 2 before entering the menu so that the later check can show the menu
        // resets it to 0.
        GameManager.returnMap = 2;
        Wait(3.1f);
        string log = Output();
        Assert.Equal(muted, Get<MenuController>("Menu").AudioMenu.mute);
        Assert.Equal(!muted, log.Contains("Sound menu music"));
        Assert.Contains("Active", log);
        Assert.True(FB.IsInitialized);
        Assert.Equal(0, GameManager.returnMap);
        Click("Start");
        Assert.Equal("SelectMap", Engine.SceneName);
    }

    [Fact]
    public void J3_SettingsFlipSoundAndMusic()
    {
        GameManager.Tutorial = 3;
        GameManager.key_music = 0;
        // With key_music 0 and the default sound setting, the panel should open showing sound on
        // and music off.
        ToMap();
        Click("Setting");
        Wait(0.1f);
        Assert.True(Active("SoundOn") && !Active("SoundOFF") && Active("MusicOFF") && !Active("MusicOn"));
        // The buttons show the current state, so clicking MusicOFF turns music on: key_music
        // becomes 1 and the map's audio is unmuted.
        Click("MusicOFF");
        Assert.Equal(1, GameManager.key_music);
        Assert.False(Get<SelectMapController>("SelectMap").AudioSelectMap.mute);
        Click("SoundOn");
        Assert.Equal(0, GameManager.key_sound);
        Assert.True(Active("SoundOFF") && !Active("SoundOn"));
        // The log gathered so far is discarded, so the following check only covers what happens
        // after sound was switched off.
        Output();
        Click("MusicOn");
        Assert.Equal(0, GameManager.key_music);
        Assert.True(Get<SelectMapController>("SelectMap").AudioSelectMap.mute);
        // With key_sound now 0, switching music off must not write any line containing "Sound ".
        Assert.DoesNotContain("Sound ", Output());
        Click("CloseSetting");
        Assert.False(Active("SettingPanel"));
        Click("Setting");
        // Back is pressed after reopening settings, so it works from the panel and leads to the
        // menu scene.
        Click("Back");
        Assert.Equal("Menu", Engine.SceneName);
    }

    [Fact]
    public void J4_SelectMapShowsTotalsAndOpensOnlyUnlockedMaps()
    {
        GameManager.Tutorial = 3;
        GameManager.totalCoin = 120;
        GameManager.totalDiamond = 7;
        // Stage 15 is the first stage that opens map 1, so maps 0 and 1 are free while map 2 stays
        // locked.
        GameManager.key_stage = 15;
        ToMap();
        Assert.Equal("120", Get<UILabel>("LabelCoin").text);
        Assert.Equal("7", Get<UILabel>("LabelDiamond").text);
        Click("Battle");
        Assert.False(Active("LockMap0") || Active("LockMap1"));
        Assert.True(Active("LockMap2"));
        // A locked map must leave the battle panel as it is and open no stage panel.
        Click("Map2");
        Assert.True(Active("BattlePanel"));
        Assert.False(Active("StagePanel"));
        Click("Map1");
        Assert.Equal(1, GameManager._mapSelect);
        // Choosing map 1 stores the index both in GameManager._mapSelect and on the stage panel,
        // and replaces the battle panel.
        Assert.Equal(1, Get<StageController>("StagePanel").indexMap);
        Assert.False(Active("BattlePanel"));
        Click("CloseStage");
        Assert.True(Active("BattlePanel") && !Active("StagePanel"));
    }

    [Fact]
    public void J5_LoadoutPutsUnlockedUnitsInTheirSlots()
    {
        GameManager.Tutorial = 3;
        ToMap();
        // Icon3 opens the loadout; by default unit 0 is unlocked and unit 1 is locked, so clicking
        // Unit1 is refused.
        Click("Icon3");
        Assert.False(Active("Lock0"));
        Assert.True(Active("Lock1"));
        Assert.False(Host.Click("Unit1"));
        Click("Unit0");
        // Unit 0 goes into slot 0 and unit 5 into slot 2, the slot of the group that starts at 5.
        Click("Unit5");
        Assert.Equal(0, GameManager.UnitSelect[0]);
        Assert.Equal(5, GameManager.UnitSelect[2]);
        // One Fly clone per choice appears at once and is gone within 0.6 s, after which the used
        // icon stands in its slot.
        Assert.Equal(2, Count("Fly0(Clone)") + Count("Fly5(Clone)"));
        Wait(0.6f);
        Assert.Equal(0, Count("Fly0(Clone)") + Count("Fly5(Clone)"));
        Assert.Equal(Find("Slot0").transform.position, Find("Used0").transform.position);
        Assert.True(Active("Used5") && !Active("Unit5"));
        // Clicking a used icon takes the unit out again, writing -1 to its slot.
        Click("Used5");
        Wait(0.6f);
        Assert.Equal(-1, GameManager.UnitSelect[2]);
        Assert.True(Active("Unit5") && !Active("Used5"));
        Click("InGame");
        Assert.True(Active("HeroSupportPanel"));
        Click("CloseLoadout");
        Assert.False(Active("LoadoutPanel"));
        // Re-entering the map and the loadout shows the choice of unit 0 is kept.
        ToMap();
        Click("Icon3");
        Assert.True(Active("Used0") && !Active("Unit0"));
    }

    [Fact]
    public void J6_MissionsShowProgressAndPayTheirReward()
    {
        GameManager.Tutorial = 3;
        // The count of 30 equals mission 4's first goal, so the fill is full (1) and the reward of
        // 5 diamonds can be taken.
        GameManager.NumberMission[4] = 30;
        ToMap();
        Click("Icon0");
        Engine.Frame();
        Assert.Equal("Kill warriors 30", Get<UILabel>("MissionText4").text);
        Assert.Equal("30", Get<UILabel>("MissionCount4").text);
        Assert.Equal("X 5", Get<UILabel>("MissionBonus4").text);
        Assert.Equal(1f, Get<UISprite>("MissionFill4").fillAmount);
        // Before receiving, neither the first star of mission 4 nor the receive button of mission
        // 0 is shown.
        Assert.False(Active("Star4_0") || Active("MissionReceive0"));
        Click("MissionReceive4");
        Assert.Equal(5, GameManager.totalDiamond);
        Assert.Equal(1, GameManager.Mission[4]);
        Assert.True(Active("Star4_0") && !Active("Star4_1") && !Active("MissionReceive4"));
        // After the first reward Mission[4] is 1, one star shows, and the goal rises from 30 to
        // 90.
        Assert.Equal("90", Get<UILabel>("MissionGoal4").text);
        Click("TabOff1");
        Assert.True(Active("MissionTab1") && !Active("MissionTab0"));
        Click("CloseMissions");
        Assert.False(Active("MissionPanel"));
    }

    [Fact]
    public void J7_SummonCardsDrawEachTimeTheyAreShown()
    {
        GameManager.Tutorial = 3;
        ToMap();
        Assert.StartsWith("stone_", Get<UISprite>("BonusCard").spriteName);
        // GiftCard is checked against 0 to 32, the same 33 unit ids the summon tests draw from.
        Assert.InRange(GameManager.GiftCard, 0, 32);
        Click("Receive");
        Assert.False(Active("BonusPanel"));
        // Two units each hold 2 cards after Receive, for 4 in all; hiding the summon panel and
        // showing it again draws once more, bringing the sum to 8.
        Assert.Equal(4, GameManager.numberCardUnit.Sum());
        Assert.Equal(2, GameManager.numberCardUnit.Count(n => n == 2));
        Find("SummonPanel").SetActive(false);
        Click("Summoner");
        Assert.Equal(8, GameManager.numberCardUnit.Sum());
    }

    [Fact]
    public void J8a_CardsSpawnUnitsWhenEnergyAllows()
    {
        GameManager.Tutorial = 3;
        // Slots 0 and 2 hold units 0 and 5 and slot 1 is empty, so Card5 sits at CardSlot2 and
        // Card1 is not shown.
        ToBattle(false, 0, -1, 5);
        Assert.Equal(Find("CardSlot2").transform.position, Find("Card5").transform.position);
        Assert.Equal("20", Get<tk2dTextMesh>("CardEnergy5").text);
        Assert.Equal("30", Get<tk2dTextMesh>("CardEnergy0").text);
        Assert.False(Active("Card1"));
        // Energy starts below Card5's cost of 20, so the card cannot be played yet.
        Assert.False(Host.Click("Card5"));
        Wait(2f);
        // Two seconds at 10 energy per second give exactly 20, which the card then spends to 0.
        Assert.Equal(20, GameManager.energy);
        Click("Card5");
        Assert.Equal(0, GameManager.energy);
        Assert.Equal(1, GameManager.numberSoldier);
        // The new soldier appears at x = -6 within one decimal place.
        Assert.Equal(-6f, GameManager.AllUnit[0].transform.position.x, 1);
        Wait(3f);
        // Three more seconds give 30, the cost of hero card 0; once that hero is out its card is
        // covered and cannot be played again.
        Click("Card0");
        Assert.Equal(1, GameManager.checkHeroSoldier[0]);
        Assert.True(Active("CardCover0"));
        Assert.False(Host.Click("Card0"));
    }

    [Fact]
    public void J8b_UnitsAndEnemiesFightUntilOneFalls()
    {
        GameManager.Tutorial = 3;
        GameManager.levelUpgradeUnit[4] = 1;
        ToBattle(true, 4);
        // Keeping only the first enemy entry leaves a single enemy after five seconds, so this
        // fight is one on one.
        game.Enemy = new[] { game.Enemy[0] };
        Wait(5f);
        Assert.Single(GameManager.AllEnemy);
        GameObject enemy = GameManager.AllEnemy[0];
        float x = enemy.transform.position.x;
        Click("Card4");
        GameObject unit = GameManager.AllUnit[0];
        Wait(1f);
        // After a second both sides have advanced: the enemy moved left and the unit moved right
        // of its spawn at -6.
        Assert.True(enemy.transform.position.x < x && unit.transform.position.x > -6);
        Assert.True(Seen("Blood(Clone)", 9f));
        Wait(5f);
        Assert.True(unit.GetComponent<UnitController>().healthMaxUnit < unit.GetComponent<UnitController>().CurrentH);
        Assert.True(enemy == null);
        Assert.DoesNotContain(enemy, GameManager.AllEnemy);
        // Killing the enemy removes it from the scene and from AllEnemy, adds 5 coins and counts 1
        // kill towards mission 4.
        Assert.Equal(5, GameManager.CoinInGamePlay);
        Assert.Equal(1, GameManager.NumberMission[4]);
    }

    [Fact]
    public void J8c_TowerTakesHealthFromHeroesAndFallsAtZero()
    {
        GameManager.Tutorial = 3;
        GameManager.indexHeroSupport = 0;
        ToBattle(false);
        TowerController tower = Get<TowerController>("Tower");
        Assert.Equal(2300f, game.healthMaxTower);
        Assert.Equal("2300", Get<tk2dTextMesh>("TowerText").text);
        // The hero stands at x = 3, away from the enemy placed at -5.5, which reaches the tower.
        GameObject unit = SpawnUnit(5, 3);
        SpawnEnemy(5, -5.5f);
        Wait(1.5f);
        // The tower loses 20 of its 2300 health in 1.5 s, and its bar of width 140 shrinks in
        // proportion: 140 - 20 * 140 / 2300 ≈ 138.783.
        Assert.Equal(2280f, tower.currentHealth);
        Assert.Equal(140 - 20 * 140 / 2300f, tower.clipHealth.dimensions.x, 3);
        // Dropping health to 10 lets the next hit bring it to 0, which stops the game and shows
        // LosePanel.
        tower.currentHealth = 10;
        Wait(2f);
        Assert.Equal(0f, tower.currentHealth);
        Assert.True(GameManager.Stop);
        Assert.True(Active("LosePanel"));
        // When the game stops, both sides return to the "stand" animation.
        Assert.Equal("stand", unit.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName);
        Assert.Equal("stand", GameManager.AllEnemy[0].GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName);
    }

    [Fact]
    public void J8d_HeroesOnTheTowerShootAndHeal()
    {
        GameManager.Tutorial = 3;
        // indexHeroSupport 2 shows Support2 on the tower next to Hero0, with the other hero and
        // support hidden.
        GameManager.indexHeroSupport = 2;
        ToBattle(false);
        Assert.True(Active("Hero0") && Active("Support2") && !Active("Hero1") && !Active("Support0"));
        GameObject enemy = SpawnEnemy(5, -1);
        UnitController unit = SpawnUnit(0, -6).GetComponent<UnitController>();
        Engine.Frame();
        // The unit takes 300 damage so that there is something for the healer to restore.
        unit.get_hitEnemy(300);
        bool shot = false, healed = false;
        // 250 frames are checked one at a time, since arrows and heal effects appear only briefly.
        for (int i = 0; i < 250; i++)
        {
            Engine.Frame();
            shot |= Count("HeroArrow(Clone)") > 0;
            healed |= Count("BloodAdd(Clone)") > 0;
        }
        Assert.True(shot && healed);
        Assert.True(Lost(enemy) > 0);
    }

    [Fact]
    public void J8e_SkillWorksOnlyWhileItsHeroIsOutAndComesBack()
    {
        GameManager.Tutorial = 3;
        ToBattle(false, 0);
        // The skill cannot be used before its hero is on the field, even though its button is
        // shown.
        Assert.False(Host.Click("Skill0"));
        // Setting energy to 100 and running one frame lets hero card 0 be played at once.
        GameManager.energy = 100;
        Engine.Frame();
        Click("Card0");
        GameObject enemy = SpawnEnemy(5, -3.5f);
        Click("Skill0");
        Assert.True(Active("SkillCover0"));
        Assert.False(Get<Collider>("Skill0").enabled);
        Wait(1f);
        // Within a second the skill takes more than 80 health from the enemy placed at -3.5.
        Assert.True(Lost(enemy) > 80);
        // After 16.5 s in total the cover is gone and the collider is on again, so the skill can
        // be used again.
        Wait(15.5f);
        Assert.False(Active("SkillCover0"));
        Assert.True(Get<Collider>("Skill0").enabled);
    }

    [Fact]
    public void J8f_TutorialHintLeadsFromCardToSkillToFarmer()
    {
        // Tutorial is not set here, so the hint guides the player: card 0, then its skill, then
        // the card in slot 2.
        ToBattle(false, 0, -1, 5);
        GameManager.energy = 100;
        Engine.Frame();
        Assert.Equal(Find("CardSlot0").transform.position.x, Find("Hint").transform.position.x);
        Click("Card0");
        Assert.Equal(Find("Skill0").transform.position.x, Find("Hint").transform.position.x);
        Click("Skill0");
        Assert.Equal(Find("CardSlot2").transform.position.x, Find("Hint").transform.position.x);
        Click("Card5");
        Assert.False(Active("Hint"));
    }

    [Fact]
    public void J8g_HintBobsAndBackgroundFitsTheScreen()
    {
        ToBattle(false, 0);
        float y = Find("Hint").transform.position.y;
        Wait(0.5f);
        // Within one decimal place the hint is 0.3 higher after half a second and back where it
        // started after a full second.
        Assert.Equal(y + 0.3f, Find("Hint").transform.position.y, 1);
        Wait(0.5f);
        Assert.Equal(y, Find("Hint").transform.position.y, 1);
        // The background's vertical scale is 720/690 ≈ 1.0435, checked to four places.
        Assert.Equal(720f / 690f, Get<tk2dSprite>("Background").scale.y, 4);
    }

    [Fact]
    public void J9_PauseStopsTimeUntilContinue()
    {
        GameManager.Tutorial = 3;
        ToBattle(false, 0, -1, 5);
        Wait(2f);
        Click("PauseButton");
        Assert.True(Active("PausePanel") && Active("PauseCover"));
        // While paused, cards and the pause button cannot be pressed, no unit is spawned,
        // timeScale is 0 and energy does not rise.
        Assert.False(Host.Click("Card5") || Host.Click("PauseButton"));
        Assert.Empty(GameManager.AllUnit);
        Assert.Equal(0f, Time.timeScale);
        int energy = GameManager.energy;
        Wait(2f);
        Assert.Equal(energy, GameManager.energy);
        Click("Continue");
        Assert.False(Active("PausePanel") || Active("PauseCover"));
        Wait(1f);
        // After Continue, one second adds the usual 10 energy.
        Assert.Equal(energy + 10, GameManager.energy);
        Click("PauseButton");
        // Menu from the pause panel goes back to the map scene, not to the main menu.
        Click("Menu");
        Assert.Equal("SelectMap", Engine.SceneName);
    }
}
