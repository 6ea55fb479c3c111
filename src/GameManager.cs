using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's shared state: saved progress (keys, levels, cards, missions, totals) and the state
/// of the battle in progress, read and written by every scene's scripts.
/// </summary>
public class GameManager
{
    public static int key_music = 1;
    public static int key_sound = 1;
    public static int key_stage = 0;
    public static int stage = 0;
    public static int Tutorial = 0;
    public static int TutorialNoSave = 0;

    public static int[] UnitSelect = new int[7] { -1, -1, -1, -1, -1, -1, -1 };
    public static int[] levelUpgradeUnit = NewLevels(33, 0, 5);
    public static int[] levelStarsUnit = new int[33];
    public static int[] numberCardUnit = new int[33];
    public static int[] levelUpgradeHeroesBase = NewLevels(6, 0);
    public static int indexHeroesBase = 0;
    public static int indexDataHeroesBase = 2001;
    public static int indexHeroSupport = -1;

    public static int[] checkHeroSoldier = new int[5];
    public static int numberSoldier = 0;
    public static int energy = 0;
    public static List<GameObject> AllUnit = new List<GameObject>();
    public static List<GameObject> AllEnemy = new List<GameObject>();
    public static bool Stop = false;
    public static bool SoundSkill = false;

    public static int[] Mission = new int[9];
    public static int[] NumberMission = new int[9];
    public static int totalDiamond = 0;
    public static int totalCoin = 0;
    public static int CoinInGamePlay = 0;
    public static int GiftCard = 0;
    public static List<int> numberDropBox = new List<int>();
    public static int returnMap = 0;
    public static int rate = 0;
    public static int _mapSelect = 0;

    static int[] NewLevels(int count, params int[] unlocked)
    {
        int[] levels = new int[count];
        foreach (int i in unlocked) levels[i] = 1;
        return levels;
    }
}
