/*
 * Three stat classes share eight fields, and DataController fills a new one from the CSV row for
 * an id and level. The file is read and split into rows on the first lookup and kept in a static
 * dictionary for all later ones.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class characters
{
    public int hp, attack, armor, speed, attackRange, coinCost, coinDrop;
    public float attackInterval;
}

public class heroes : characters { }

public class heroesbase : characters { }

/// <summary>
/// Looks up units, enemies and heroes by data id and level in Resources/Data.csv (one row per id
/// and level: heroes 3001-3005, base heroes 2001-2006, characters 1000 + unit type).
/// </summary>
public class DataController
{
    /// <summary>
    /// Keys join id and level with a slash, such as "3001/2".
    /// </summary>
    static Dictionary<string, string[]> rows;

    static T Get<T>(int id, int level) where T : characters, new()
    {
        if (rows == null)
        {
            rows = new Dictionary<string, string[]>();
            string[] lines = Resources.Load<TextAsset>("Data").text.Split('\n');
            // Starting at 1 skips the header line.
            for (int i = 1; i < lines.Length; i++)
            {
                string[] cells = lines[i].Trim().Split(',');
                // Trim drops a trailing \r. Lines without exactly ten cells, blank lines included,
                // are skipped, and a repeated id/level keeps its last row.
                if (cells.Length == 10) rows[cells[0] + "/" + cells[1]] = cells;
            }
        }
        // An id and level with no row throw KeyNotFoundException.
        string[] c = rows[id + "/" + level];
        return new T
        {
            hp = int.Parse(c[2]), attack = int.Parse(c[3]), armor = int.Parse(c[4]), speed = int.Parse(c[5]),
            attackRange = int.Parse(c[6]), attackInterval = float.Parse(c[7], CultureInfo.InvariantCulture),
            coinCost = int.Parse(c[8]), coinDrop = int.Parse(c[9])
        };
    }

    public static characters GetCharacterByLevelID(int id, int level) { return Get<characters>(id, level); }
    public static heroes GetHeroesByLevelID(int id, int level) { return Get<heroes>(id, level); }
    public static heroesbase GetHeroesBaseByLevelID(int id, int level) { return Get<heroesbase>(id, level); }
}
