/*
 * Shared base for the game tests. A snapshot of every public static field of GameManager is taken
 * once. Each test's constructor restores GameManager from that snapshot, seeds UnityEngine.Random
 * with 7, sends Console output into a buffer and starts the host, and Dispose puts the console
 * back. The helpers open scenes, spawn units and enemies from GamePlayController's prefabs,
 * advance frames and read results. Because all of this state is static, the assembly attribute
 * turns off parallel test runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the host afresh, with GameManager back at its starting values.</summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    protected GamePlayController game;
    /// <summary>
    /// Arrays are cloned, lists are replaced by a new instance of the same type (empty for
    /// List&lt;T&gt;), and all other values are kept as they are. A list field therefore starts
    /// each test empty, whatever it held when the snapshot was taken.
    /// </summary>
    static readonly Dictionary<FieldInfo, object> start = typeof(GameManager).GetFields(BindingFlags.Public | BindingFlags.Static).ToDictionary(f => f, f => Copy(f.GetValue(null)));

    static object Copy(object v) { return v is Array a ? a.Clone() : v is IList ? Activator.CreateInstance(v.GetType()) : v; }

    protected GameTest()
    {
        // Copying again keeps a test's writes into an array from reaching the snapshot that the
        // next test restores from.
        foreach (var field in start) field.Key.SetValue(null, Copy(field.Value));
        UnityEngine.Random.InitState(7);
        // The console is redirected before Host.Start, so output written during start-up is
        // captured too.
        Console.SetOut(output);
        Host.Start();
    }

    public void Dispose() { Console.SetOut(console); }

    /// <summary>
    /// Returns the text written since the last call and clears the buffer.
    /// </summary>
    protected string Output() { string s = output.ToString(); output.GetStringBuilder().Clear(); return s; }

    protected static GameObject Find(string name) { return GameObject.Find(name); }
    protected static T Get<T>(string name) where T : class { return Find(name).GetComponent<T>(); }
    protected static bool Active(string name) { return Find(name) != null; }
    protected static void Wait(float seconds) { Host.Wait(seconds); }
    protected static void Click(string name) { Assert.True(Host.Click(name), "click " + name); }
    protected static int Count(string name) { return Engine.All.Count(o => o.name == name); }

    /// <summary>Runs frames and tells whether an object of that name was there at some frame.</summary>
    protected static bool Seen(string name, float seconds)
    {
        bool seen = false;
        // Runs frames while i < seconds / Engine.step and checks for the name after each one, so a
        // clone that exists for a single frame still counts.
        for (int i = 0; i < seconds / Engine.step; i++) { Engine.Frame(); seen |= Count(name) > 0; }
        return seen;
    }

    protected void ToMap()
    {
        Host.Run("scene SelectMap");
    }

    /// <summary>Opens the battle with these loadout units; spawnEnemies false leaves enemies to the test.</summary>
    protected void ToBattle(bool spawnEnemies, params int[] loadout)
    {
        // Only the first loadout.Length slots of UnitSelect are written; the rest keep their reset
        // values.
        for (int i = 0; i < loadout.Length; i++) GameManager.UnitSelect[i] = loadout[i];
        SceneManager.LoadScene("GamePlay");
        Engine.Frame();
        game = Get<GamePlayController>("GamePlay");
        if (!spawnEnemies) game.timeSpawnEnemy = 1000f;
        Engine.Frame();
        Engine.Frame();
    }

    protected GameObject SpawnEnemy(int type, float x, int level = 1)
    {
        // Type t uses prefab game.Enemy[t - 5], so types start at 5. Enemies stand at y -2 and are
        // added to AllEnemy so that the game's enemy list includes them.
        GameObject enemy = UnityEngine.Object.Instantiate(game.Enemy[type - 5], new Vector3(x, -2, 0), Quaternion.identity);
        EnemyController c = enemy.GetComponent<EnemyController>();
        c.SetData(c.idDataEnemy, level);
        GameManager.AllEnemy.Add(enemy);
        return enemy;
    }

    protected GameObject SpawnUnit(int type, float x)
    {
        // Types 25 and up use card 24 and its Allies list, so type 29 is Allies[4]; lower types
        // use their own card's Unit.
        UnitCardController card = game.CardUnit[Math.Min(type, 24)].GetComponent<UnitCardController>();
        GameObject unit = UnityEngine.Object.Instantiate(type < 25 ? card.Unit : card.Allies[type - 25], new Vector3(x, -2, 0), Quaternion.identity);
        GameManager.AllUnit.Add(unit);
        return unit;
    }

    /// <summary>Health an enemy has lost, read off its bar (the bar slides by the fraction lost).</summary>
    protected static float Lost(GameObject enemy)
    {
        EnemyController e = enemy.GetComponent<EnemyController>();
        // ClipRect.x is negative because the bar slides left. For example, hp 260 and x -0.5 give
        // 130 lost.
        return -e.ClipHealthBar.ClipRect.x * e.infoEnemy.hp;
    }
}
