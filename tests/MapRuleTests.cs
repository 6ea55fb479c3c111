/*
 * Checks, one rule per test, the rules behind the map scene: unlocks by stage, map locks, the
 * tutorial's effect on the loadout, returnMap, button targets, notices, loadout slots, missions,
 * summon pools and data lookups. Most tests set saved fields on GameManager, enter the map scene
 * with ToMap and read back GameObject activity and GameManager fields; theory rows give the edge
 * on each side of a rule. The last test calls DataController directly and does not load any scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the map's jobs rest on: locks and unlocks, tutorial, panels, notices, loadout, missions, gifts, data.</summary>
public class MapRuleTests : GameTest
{
    /// <summary>
    /// Stage thresholds: wolf at 3, leo at 14, purple at 24; stage 2 unlocks nothing, and each row
    /// adds one more unlock.
    /// </summary>
    [Theory]
    [InlineData(2, false, false, false)]
    [InlineData(3, true, false, false)]
    [InlineData(14, true, true, false)]
    [InlineData(24, true, true, true)]
    public void StagesUnlockWolfLeoAndPurpleOnce(int stage, bool wolf, bool leo, bool purple)
    {
        GameManager.Tutorial = 3;
        GameManager.key_stage = stage;
        ToMap();
        Assert.Equal(wolf, Active("Wolf"));
        Assert.Equal(leo, Active("Leo"));
        Assert.Equal(purple, Active("Purple"));
        Assert.Equal(wolf, Active("BonusPanel1"));
        // Unlocking writes level 1 into levelUpgradeUnit[25], levelUpgradeUnit[1] or
        // levelUpgradeHeroesBase[1].
        Assert.Equal(wolf ? 1 : 0, GameManager.levelUpgradeUnit[25]);
        Assert.Equal(leo ? 1 : 0, GameManager.levelUpgradeUnit[1]);
        Assert.Equal(purple ? 1 : 0, GameManager.levelUpgradeHeroesBase[1]);
        // The wolf notice shows only once: after Receive1, entering the map again must not show
        // it.
        if (wolf) Click("Receive1");
        Assert.False(Active("BonusPanel1"));
        ToMap();
        Assert.False(Active("BonusPanel1"));
    }

    [Fact]
    public void EachMapOpensFromItsStageOn()
    {
        GameManager.Tutorial = 3;
        // Map n opens at opensAt[n - 1]; the loop tries the stage one below and the stage itself,
        // for example 29 keeps map 2 locked and 30 opens it.
        int[] opensAt = { 15, 30, 50, 70, 90 };
        for (int map = 1; map < 6; map++)
            for (int stage = opensAt[map - 1] - 1; stage <= opensAt[map - 1]; stage++)
            {
                bool open = stage == opensAt[map - 1];
                GameManager.key_stage = stage;
                ToMap();
                Click("Battle");
                // The map before is always open at these stages, since the thresholds rise from
                // map to map.
                Assert.False(Active("LockMap" + (map - 1)));
                Assert.Equal(!open, Active("LockMap" + map));
                Click("Map" + map);
                Assert.Equal(open, Active("StagePanel"));
            }
    }

    /// <summary>
    /// Tutorial 0 clears slots 0 and 3, tutorial 1 keeps both, tutorial 2 clears only slot 3, and
    /// tutorial 3 hides the panel and keeps both.
    /// </summary>
    [Theory]
    [InlineData(0, true, -1, -1)]
    [InlineData(1, true, 0, 9)]
    [InlineData(2, true, 0, -1)]
    [InlineData(3, false, 0, 9)]
    public void TutorialShowsItsPanelAndClearsTheLoadout(int tutorial, bool panel, int slot0, int slot3)
    {
        GameManager.Tutorial = tutorial;
        GameManager.TutorialNoSave = 2;
        GameManager.UnitSelect[0] = 0;
        GameManager.UnitSelect[3] = 9;
        ToMap();
        Assert.Equal(panel, Active("TutorialPanel"));
        Assert.Equal(slot0, GameManager.UnitSelect[0]);
        Assert.Equal(slot3, GameManager.UnitSelect[3]);
        // Entering the map resets TutorialNoSave to 0 in every row.
        Assert.Equal(0, GameManager.TutorialNoSave);
    }

    /// <summary>
    /// returnMap 1 reopens the battle panel; returnMap 2 opens the stage panel of map 2, the map
    /// stage 35 lies in, between 30 and 50.
    /// </summary>
    [Theory]
    [InlineData(0, false, false)]
    [InlineData(1, true, false)]
    [InlineData(2, false, true)]
    public void ReturnMapReopensBattleOrTheStageOfTheMap(int returnMap, bool battle, bool stagePanel)
    {
        GameManager.Tutorial = 3;
        GameManager.key_stage = 40;
        GameManager.stage = 35;
        GameManager.returnMap = returnMap;
        ToMap();
        Assert.Equal(battle, Active("BattlePanel"));
        Assert.Equal(stagePanel, Active("StagePanel"));
        Assert.Equal(stagePanel ? 2 : 0, GameManager._mapSelect);
    }

    [Fact]
    public void ButtonsOpenTheirPanelsAndReachTheServices()
    {
        GameManager.Tutorial = 3;
        ToMap();
        // Add opens the shop on tab 1, and Icon2 and Icon1 open the character panel on system 2
        // and 1.
        Click("Add");
        Assert.Equal(1, Get<ShopController>("ShopPanel").indexShop);
        Click("Icon2");
        Assert.Equal(2, Get<SystemCharacterController>("CharacterPanel").idSystem);
        Click("Icon1");
        Assert.Equal(1, Get<SystemCharacterController>("CharacterPanel").idSystem);
        // The shop panel is hidden first, so Shop must show it again and Summoner must show the
        // summon panel above it.
        Find("ShopPanel").SetActive(false);
        Click("Shop");
        Click("Summoner");
        Assert.True(Active("ShopPanel") && Active("SummonPanel"));
        // The log is emptied so that the count of five "Ads: " lines covers only the five ad
        // buttons.
        Output();
        Click("Rate");
        Click("Facebook");
        foreach (string ad in new[] { "CacheAdsVideo", "CacheAdsFull", "ShowAdsVideo", "ShowAdsFull", "ShowTest" }) Click(ad);
        string log = Output();
        Assert.Equal(1, GameManager.rate);
        Assert.Contains("UniRate: rating asked", log);
        Assert.Contains("OpenURL fb://profile/", log);
        Assert.Equal(5, log.Split('\n').Count(l => l.StartsWith("Ads: ")));
    }

    /// <summary>
    /// A notice needs both an unlocked unit and at least 10 of its cards: 9 cards is too few, and
    /// unit 6 is locked; unit 25 lights the allies notice, not the character one.
    /// </summary>
    [Theory]
    [InlineData(0, 10, true, false)]
    [InlineData(0, 9, false, false)]
    [InlineData(6, 10, false, false)]
    [InlineData(25, 10, false, true)]
    public void NoticesShowWhenAnUnlockedUnitHoldsItsCards(int unit, int cards, bool character, bool allies)
    {
        GameManager.Tutorial = 3;
        GameManager.levelUpgradeUnit[25] = unit == 25 ? 1 : 0;
        GameManager.numberCardUnit[unit] = cards;
        ToMap();
        Assert.Equal(character, Active("NotiCharacter"));
        Assert.Equal(allies, Active("NotiAllies"));
    }

    /// <summary>
    /// Units from 5 come in groups of four, each with its own slot: slot = (first - 5) / 4 + 2, so
    /// 9 maps to slot 3; the second unit chosen replaces the first.
    /// </summary>
    [Theory]
    [InlineData(5, 2)]
    [InlineData(9, 3)]
    [InlineData(13, 4)]
    [InlineData(17, 5)]
    [InlineData(21, 6)]
    public void EachGroupOfFourFillsItsOwnSlotOneAtATime(int first, int slot)
    {
        GameManager.Tutorial = 3;
        GameManager.levelUpgradeUnit[first] = 1;
        GameManager.levelUpgradeUnit[first + 1] = 1;
        ToMap();
        Click("Icon3");
        Click("Unit" + first);
        Click("Unit" + (first + 1));
        Wait(0.6f);
        Assert.Equal(first + 1, GameManager.UnitSelect[slot]);
        Assert.True(Active("Unit" + first) && !Active("Unit" + (first + 1)));
        Assert.True(Active("Used" + (first + 1)) && !Active("Used" + first));
    }

    [Fact]
    public void SecondHeroTakesSlotOneAndAUsedHeroFreesItsSlot()
    {
        GameManager.Tutorial = 3;
        GameManager.levelUpgradeUnit[2] = 1;
        ToMap();
        Click("Icon3");
        Click("Unit0");
        Click("Unit2");
        Wait(0.6f);
        // The second hero goes into slot 1, and removing hero 0 frees slot 0 with -1 while slot 1
        // keeps 2.
        Assert.Equal(new[] { 0, 2 }, GameManager.UnitSelect.Take(2));
        Assert.Equal(Find("Slot1").transform.position, Find("Used2").transform.position);
        Click("Used0");
        Wait(0.6f);
        Assert.Equal(new[] { -1, 2 }, GameManager.UnitSelect.Take(2));
        Assert.True(Active("Unit0") && !Active("Used0"));
    }

    [Fact]
    public void MissionPaysOnlyAtItsGoalAndFinishesAtLevelThree()
    {
        GameManager.Tutorial = 3;
        // A count of 9 against the first goal of 10 gives a fill of 0.9 and no reward yet.
        GameManager.NumberMission[0] = 9;
        // Mission 1 at level 2 reaches its goal of 90; receiving pays 20 diamonds, shows FINISH
        // and the third star, and hides the button and the bonus text.
        GameManager.Mission[1] = 2;
        GameManager.NumberMission[1] = 90;
        ToMap();
        Click("Icon0");
        Engine.Frame();
        Assert.False(Active("MissionReceive0"));
        Assert.Equal(0.9f, Get<UISprite>("MissionFill0").fillAmount, 3);
        Assert.True(Active("Star1_1") && !Active("Star1_2"));
        Click("MissionReceive1");
        Assert.Equal(20, GameManager.totalDiamond);
        Assert.Equal("FINISH", Get<UILabel>("MissionText1").text);
        Assert.Equal("90", Get<UILabel>("MissionCount1").text);
        Assert.True(Active("Star1_2") && !Active("MissionReceive1") && !Active("MissionBonusText1"));
    }

    /// <summary>
    /// The 18 unit ids that SummonCard1 draws from; SummonCard2 draws from the other 15 ids of 0 to
    /// 32.
    /// </summary>
    static readonly int[] firstPool = { 5, 6, 7, 9, 10, 11, 13, 14, 15, 17, 18, 19, 21, 25, 26, 29, 30, 32 };

    [Theory]
    [InlineData("SummonCard1", true)]
    [InlineData("SummonCard2", false)]
    public void SummonCardsDrawFromTheirOwnPool(string card, bool first)
    {
        GameManager.Tutorial = 3;
        ToMap();
        Click("Summoner");
        // The other card is hidden so that each show adds cards from one card only.
        Find(card == "SummonCard1" ? "SummonCard2" : "SummonCard1").SetActive(false);
        GameObject shown = Find(card);
        var drawn = new HashSet<int>();
        for (int i = 0; i < 300; i++)
        {
            int[] before = (int[])GameManager.numberCardUnit.Clone();
            shown.SetActive(false);
            shown.SetActive(true);
            // Each show must add 2 cards to exactly one unit; Single fails if none or more than
            // one unit changed.
            drawn.Add(Enumerable.Range(0, 33).Single(u => GameManager.numberCardUnit[u] == before[u] + 2));
        }
        IEnumerable<int> pool = first ? firstPool : Enumerable.Range(0, 33).Except(firstPool);
        // After 300 shows, the drawn ids must match the pool exactly, with none missing and none
        // outside it.
        Assert.Equal(pool.OrderBy(u => u), drawn.OrderBy(u => u));
    }

    [Fact]
    public void DataHoldsEachIdAtEachLevel()
    {
        // Each lookup takes an id and a level; level 0 of an id that has no such entry throws
        // KeyNotFoundException.
        Assert.Equal(720, DataController.GetHeroesByLevelID(3003, 2).hp);
        Assert.Equal(40, DataController.GetHeroesByLevelID(3001, 1).coinCost);
        Assert.Equal(1300, DataController.GetHeroesBaseByLevelID(2005, 1).hp);
        Assert.Equal(2.5f, DataController.GetHeroesBaseByLevelID(2002, 1).attackInterval);
        Assert.Equal(10, DataController.GetCharacterByLevelID(1032, 3).coinDrop);
        Assert.Equal(350, DataController.GetCharacterByLevelID(1026, 1).attackRange);
        Assert.Throws<KeyNotFoundException>(() => DataController.GetCharacterByLevelID(1005, 0));
    }
}
