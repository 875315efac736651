// The example host does the engine's part for the game's scripts on this machine: it registers
// the scenes, loads "Menu" and then takes typed commands from standard input, one a line, in place
// of a player's taps, device input and the physics engine's trigger contacts (see README.md).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Scenes.Register();
        Host.Load("Menu");
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
            Commands.Run(line);
    }
}

public static class Commands
{
    private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return;
        try
        {
            Do(words, words.Length > 1 ? words[1] : null);
        }
        catch (Exception e)
        {
            Host.Print("error: " + (e.InnerException ?? e).Message);
        }
        Host.EndFrame();
    }

    private static void Do(string[] words, string arg)
    {
        switch (words[0])
        {
            case "frames":
                for (int i = int.Parse(arg); i > 0; i--)
                    Host.Frame();
                return;
            case "touch":
                Input.touches = arg == "end" ? new Touch[0] : new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(Number(arg), 0) } };
                return;
            case "tilt":
                Input.acceleration = new Vector3(Number(arg), 0, -1);
                return;
            case "enter":
                Host.Trigger(((GameManager)Find(typeof(GameManager))).paths[int.Parse(arg)].gameObject, Car(words[2]).GetComponentInChildren<Collider>());
                return;
            case "rocket":
                var rocket = new GameObject("Rocket");
                rocket.transform.position = new Vector3(Number(arg), Number(words[2]), Number(words[3]));
                rocket.AddComponent<Rigidbody>();
                rocket.AddComponent<FollowRocket>();
                return;
            case "show":
                foreach (GameObject shown in Host.Objects.Where(o => o.activeInHierarchy))
                    Host.Print(PathOf(shown.transform) + State(shown));
                return;
            case "prefs":
                foreach (var pref in Host.Prefs.OrderBy(p => p.Key))
                    Host.Print(pref.Key + " = " + Text(pref.Value));
                return;
            case "destroy":
                UnityEngine.Object.Destroy(GameObject.Find(arg) ?? throw new ArgumentException("no object " + arg));
                return;
            case "get":
                MemberInfo member = Member(arg, true, out object owner);
                Host.Print(arg + " = " + Text(ValueOf(member, owner)));
                return;
            case "set":
                var field = (FieldInfo)Member(arg, false, out owner);
                Type type = field.FieldType;
                field.SetValue(owner, type.IsEnum ? Enum.Parse(type, words[2]) : Convert.ChangeType(words[2], type, CultureInfo.InvariantCulture));
                return;
        }
        string[] parts = words[0].Split('.');
        Type script = TypeNamed(parts[0]);
        MethodInfo method = script.GetMethod(parts[1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            ?? throw new ArgumentException("no method " + words[0]);
        object[] args = method.GetParameters().Select(p => p.ParameterType == typeof(Vector3) ? Point(arg)
            : Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        object result = method.Invoke(method.IsStatic ? null : Find(script), args);
        if (method.ReturnType != typeof(void))
            Host.Print(words[0] + " = " + Text(result));
    }

    // The scene's first component of a script's type; objects kept across loads count too.
    public static Component Find(Type type) => Host.Objects.Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null)
        ?? throw new ArgumentException("no " + type.Name + " in the scene");

    // A round's car: "player", or an AI car's index.
    public static GameObject Car(string name) => GameObject.Find(name == "player" ? "AssaultBuggyPlayer" : "AICar" + name);

    private static Type TypeNamed(string name) => typeof(GameManager).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && !t.IsNested)
        ?? throw new ArgumentException("no type " + name);

    // Type.field.field: a script's field, private ones too, or a static class's; with properties (for get), properties too.
    private static MemberInfo Member(string path, bool properties, out object owner)
    {
        string[] parts = path.Split('.');
        Type type = TypeNamed(parts[0]);
        owner = type.IsAbstract && type.IsSealed || type.GetField(parts[1], Members)?.IsStatic == true ? null : Find(type);
        MemberInfo member = null;
        foreach (string name in parts.Skip(1))
        {
            if (member != null)
                owner = ValueOf(member, owner);
            Type on = owner?.GetType() ?? type;
            member = (MemberInfo)on.GetField(name, Members) ?? (properties ? on.GetProperty(name, Members) : null)
                ?? throw new ArgumentException("no field " + path);
        }
        return member;
    }

    private static object ValueOf(MemberInfo member, object owner) => member is FieldInfo field ? field.GetValue(owner) : ((PropertyInfo)member).GetValue(owner);

    private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    // A point typed as x,y,z.
    private static Vector3 Point(string text)
    {
        float[] xyz = text.Split(',').Select(Number).ToArray();
        return new Vector3(xyz[0], xyz[1], xyz[2]);
    }

    private static string Text(object value) => value is IEnumerable items && !(value is string)
        ? "[" + string.Join(", ", items.Cast<object>().Select(Text)) + "]"
        : Convert.ToString(value, CultureInfo.InvariantCulture) ?? "null";

    private static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    private static string State(GameObject shown)
    {
        var text = shown.GetComponent<UnityEngine.UI.Text>();
        var toggle = shown.GetComponent<UnityEngine.UI.Toggle>();
        var slider = shown.GetComponent<UnityEngine.UI.Slider>();
        var button = shown.GetComponent<UnityEngine.UI.Button>();
        return (text != null ? " text \"" + text.text + "\"" : "") + (toggle != null ? " toggle " + (toggle.isOn ? "on" : "off") : "")
            + (slider != null ? " slider " + Text(slider.value) : "") + (button != null ? " button " + (button.interactable ? "on" : "off") : "");
    }
}
