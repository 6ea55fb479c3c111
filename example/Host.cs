// The host's commands: wait, click, scene, set, get and show. It drives the engine stand-in's frame
// loop and delivers clicks to the handlers that the scenes wired, as NGUI's buttons do.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>What a button calls when clicked: a method of the target object, with its int argument.</summary>
public class ClickHandler : MonoBehaviour
{
    public GameObject target;
    public string method;
    public bool withArgument;
    public int argument;
}

public static class Host
{
    public static void Start()
    {
        Scenes.Register();
        Engine.Reset("Loading");
    }

    public static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Engine.step); i > 0; i--) Engine.Frame();
    }

    /// <summary>A click on the active object of that name; false where it takes none.</summary>
    public static bool Click(string name)
    {
        GameObject button = GameObject.Find(name);
        Collider collider = button == null ? null : button.GetComponent<Collider>();
        ClickHandler handler = button == null ? null : button.GetComponent<ClickHandler>();
        if (collider == null || !collider.enabled || handler == null || Covered(button))
        {
            Console.WriteLine("click " + name + ": nothing takes it");
            return false;
        }
        handler.target.SendMessage(handler.method, handler.withArgument ? (object)handler.argument : null);
        Frame();
        return true;
    }

    /// <summary>A frame; where it loads a scene, the new scene's first frame too, as Unity shows no scene before it.</summary>
    static void Frame()
    {
        bool loading = Engine.LoadPending;
        Engine.Frame();
        if (loading) Engine.Frame();
    }

    /// <summary>A shown cover (a Collider with no handler) lies over what was made before it under its parent.</summary>
    static bool Covered(GameObject button)
    {
        return Engine.All.SkipWhile(o => o != button).Any(o => o.activeInHierarchy && o.GetComponent<ClickHandler>() == null
            && o.GetComponent<Collider>() is Collider c && c.enabled && Under(button.transform, o.transform.parent));
    }

    static bool Under(Transform t, Transform ancestor)
    {
        for (; t != null; t = t.parent) if (t == ancestor) return true;
        return false;
    }

    public static void Run(string line)
    {
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        switch (w[0])
        {
            case "wait": Wait(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
            case "click": Click(w[1]); break;
            case "scene": SceneManager.LoadScene(w[1]); Frame(); break;
            case "set": Set(w[1], w.Length > 3 ? w[2] : null, w[w.Length - 1]); break;
            case "get": Console.WriteLine(w[1] + (w.Length > 2 ? "[" + w[2] + "]" : "") + " = " + Get(w[1], w.Length > 2 ? w[2] : null)); break;
            case "show": Console.Write(Show()); break;
            default: Console.WriteLine("commands: wait S, click NAME, scene NAME, set FIELD [INDEX] VALUE, get FIELD [INDEX], show"); break;
        }
    }

    static FieldInfo Field(string name)
    {
        FieldInfo f = typeof(GameManager).GetField(name, BindingFlags.Public | BindingFlags.Static);
        if (f == null) throw new ArgumentException("GameManager has no " + name);
        return f;
    }

    public static void Set(string name, string index, string value)
    {
        FieldInfo f = Field(name);
        if (index != null) ((IList)f.GetValue(null))[int.Parse(index)] = int.Parse(value);
        else f.SetValue(null, Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture));
    }

    public static object Get(string name, string index)
    {
        object v = Field(name).GetValue(null);
        if (index != null) return ((IList)v)[int.Parse(index)];
        if (v is IList list) return "[" + string.Join(", ", list.Cast<object>().Select(o => o is UnityEngine.Object u ? u.name : o)) + "]";
        return v;
    }

    /// <summary>One line per active object: name, position and what it shows.</summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject o in Engine.All.Where(o => o.activeInHierarchy))
        {
            Vector3 p = o.transform.position;
            sb.Append(o.name).Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.00}, {1:0.00})", p.x, p.y));
            if (o.GetComponent<UILabel>() is UILabel l) sb.Append(" text=").Append(l.text);
            if (o.GetComponent<tk2dTextMesh>() is tk2dTextMesh m) sb.Append(" text=").Append(m.text);
            if (o.GetComponent<UISprite>() is UISprite s) sb.Append(" sprite=").Append(s.spriteName).Append(" fill=").Append(s.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            if (o.GetComponent<tk2dSprite>() is tk2dSprite t) sb.Append(string.Format(CultureInfo.InvariantCulture, " scale=({0:0.00}, {1:0.00})", t.scale.x, t.scale.y));
            if (o.GetComponent<tk2dClippedSprite>() is tk2dClippedSprite c) sb.Append(string.Format(CultureInfo.InvariantCulture, " clip=({0:0.00}, {1:0.00})", c.ClipRect.x, c.ClipRect.y));
            if (o.GetComponent<tk2dSlicedSprite>() is tk2dSlicedSprite d) sb.Append(" width=").Append(d.dimensions.x.ToString("0.0", CultureInfo.InvariantCulture));
            sb.AppendLine();
        }
        return sb.ToString();
    }
}
