// The host's command set: runs the frame loop, shows the visible UI and does what the player or an
// inspector edit would do to the objects of the running scenes.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
  public class Commands
  {
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
    readonly TextWriter output;

    public Commands(TextWriter output) { this.output = output; }

    /// <summary>Opens the first scene, as the built game does at launch.</summary>
    public void Start()
    {
      SceneManager.LoadScene("Menu");
      EngineHost.Step(2);
    }

    /// <summary>Runs one command line; false once the program should end.</summary>
    public bool Run(string line)
    {
      var a = Split(line);
      try
      {
        switch (a[0])
        {
          case "load": SceneManager.LoadScene(a[1]); EngineHost.Step(2); break;
          case "step": EngineHost.Step(a.Length > 1 ? int.Parse(a[1]) : 1); break;
          case "wait": EngineHost.Wait(F(a[1])); break;
          case "show": Show(a.Length > 1 ? Find(a[1]) : null); break;
          case "click": Click(Find(a[1])); EngineHost.Step(1); break;
          case "call": Print(Call(Component(a[1], a[2]), a[3], a.Skip(4).ToArray())); EngineHost.Step(1); break;
          case "get": Print(Member(Component(a[1], a[2]), a[3], null)); break;
          case "set": Member(Component(a[1], a[2]), a[3], a[4]); break;
          case "move": Find(a[1]).transform.position = new Vector3(F(a[2]), F(a[3]), F(a[4])); EngineHost.Step(1); break;
          case "hold": case "release": Hold(Find(a[1]), a[0] == "hold"); EngineHost.Step(1); break;
          case "key": InputHost.Press((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); EngineHost.Step(1); break;
          case "tap": InputHost.Tap(new Vector2(F(a[1]), F(a[2]))); EngineHost.Step(1); break;
          case "menu": ContextMenu(a[1], a.Skip(2).ToArray()); EngineHost.Step(1); break;
          case "prefs": output.WriteLine(File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"))); break;
          case "quit": Application.Quit(); return false;
          default: output.WriteLine("unknown command: " + a[0]); break;
        }
      }
      catch (Exception e)
      {
        output.WriteLine("error: " + (e is TargetInvocationException t ? t.InnerException : e));
      }
      return !EngineHost.QuitRequested;
    }

    static string[] Split(string line)
    {
      // Words, with "quoted words" kept together.
      var parts = line.Split('"');
      return parts.SelectMany((p, i) => i % 2 == 1 ? new[] { p } : p.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToArray();
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>An object by name or by path ("Parent/Child"), an active one first.</summary>
    public static GameObject Find(string path)
    {
      var names = path.Split('/');
      var found = EngineHost.AllObjects().Where(g => g.name == names[0]).OrderBy(g => g.activeInHierarchy ? 0 : 1)
        .Select(g => names.Length == 1 ? g.transform : g.transform.Find(string.Join("/", names.Skip(1))))
        .FirstOrDefault(t => t != null);
      if (found == null) throw new ArgumentException("no object " + path);
      return found.gameObject;
    }

    static Component Component(string path, string type)
    {
      var c = Find(path).GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == type || x.GetType().FullName == type);
      return c ?? throw new ArgumentException($"{path} has no {type}");
    }

    void Print(object value)
    {
      if (value != null) output.WriteLine(value is UnityEngine.Object o ? o.name : Convert.ToString(value, CultureInfo.InvariantCulture));
    }

    /// <summary>What a tap does: a toggle flips, a button clicks, other handlers get the pointer.</summary>
    public static void Click(GameObject go)
    {
      if (!go.activeInHierarchy) throw new InvalidOperationException(go.name + " is not shown");
      var hit = InputHost.Hit(go);
      if (hit != go) throw new InvalidOperationException(go.name + " is covered by " + hit.name);
      InputHost.Click(go);
    }

    /// <summary>A finger put on a control and kept there (a pedal, a steering arrow), or lifted.</summary>
    static void Hold(GameObject go, bool down)
    {
      if (!go.activeInHierarchy) throw new InvalidOperationException(go.name + " is not shown");
      InputHost.Hold(go, down);
    }

    /// <summary>Calls a method as a button wired in the scene would, the arguments read from text.</summary>
    public static object Call(object target, string name, string[] args)
    {
      var m = target.GetType().GetMethods(All).First(x => x.Name == name && x.GetParameters().Length == args.Length);
      return m.Invoke(target, m.GetParameters().Select((p, i) => Parse(args[i], p.ParameterType)).ToArray());
    }

    /// <summary>Reads a field or property, or sets it when a value is given (an inspector edit).</summary>
    public static object Member(object target, string name, string value)
    {
      var type = target.GetType();
      var f = type.GetField(name, All);
      var p = f == null ? type.GetProperty(name, All) : null;
      if (f == null && p == null) throw new ArgumentException($"{type.Name} has no {name}");
      if (value == null) return f != null ? f.GetValue(target) : p.GetValue(target);
      var v = Parse(value, f?.FieldType ?? p.PropertyType);
      if (f != null) f.SetValue(target, v); else p.SetValue(target, v);
      return null;
    }

    static object Parse(string s, Type t)
    {
      if (t == typeof(string)) return s;
      if (t.IsEnum) return Enum.Parse(t, s, true);
      if (t == typeof(Vector3)) { var v = s.Split(','); return new Vector3(F(v[0]), F(v[1]), F(v[2])); }
      if (t == typeof(GameObject)) return s == "null" ? null : Find(s);
      if (typeof(Component).IsAssignableFrom(t)) return s == "null" ? null : Find(s).GetComponent(t);
      return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    /// <summary>A context-menu command of an object's components (of the one its first word names, if any), or of a data asset (a Resources path).</summary>
    static void ContextMenu(string path, string[] words)
    {
      object[] targets;
      try { targets = Find(path).GetComponents<MonoBehaviour>(); }
      catch (ArgumentException) { targets = new object[] { Resources.Load(path) }; }
      var named = targets.Where(t => words.Length > 1 && t?.GetType().Name == words[0]).ToArray();
      if (named.Length > 0) { targets = named; words = words[1..]; }
      var item = string.Join(" ", words);
      foreach (var c in targets.Where(t => t != null))
        foreach (var m in c.GetType().GetMethods(All))
          if (m.GetCustomAttributes<ContextMenu>().Any(x => x.menuItem == item))
          {
            EngineHost.Editing = true;
            try { m.Invoke(c, null); } finally { EngineHost.Editing = false; }
            return;
          }
      throw new ArgumentException($"{path} has no menu item {item}");
    }

    /// <summary>Prints the shown UI: texts, buttons, toggles, sliders and filled images.</summary>
    public void Show(GameObject root)
    {
      var roots = root != null ? new[] { root } : EngineHost.AllObjects().Where(g => g.transform.parent == null).ToArray();
      foreach (var r in roots) Show(r.transform, "");
    }

    void Show(Transform t, string path)
    {
      if (!t.gameObject.activeInHierarchy) return;
      var group = t.GetComponent<CanvasGroup>();
      if (group != null && group.alpha <= 0f) return;
      path = path.Length == 0 ? t.name : path + "/" + t.name;
      var text = t.GetComponent<Text>();
      if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) output.WriteLine($"{path}: \"{text.text}\"");
      var button = t.GetComponent<Button>();
      if (button != null) output.WriteLine($"[button{(button.interactable ? "" : " off")}] {path}");
      var toggle = t.GetComponent<Toggle>();
      if (toggle != null) output.WriteLine($"[toggle {(toggle.isOn ? "on" : "off")}] {path}");
      var slider = t.GetComponent<Slider>();
      if (slider != null) output.WriteLine($"[slider {slider.value.ToString("0.##", CultureInfo.InvariantCulture)}/{slider.maxValue.ToString("0.##", CultureInfo.InvariantCulture)}] {path}");
      var image = t.GetComponent<Image>();
      if (image != null && image.fillAmount < 1f) output.WriteLine($"[fill {image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture)}] {path}");
      foreach (Transform child in t) Show(child, path);
    }
  }
}
