// The example's typed commands: wait, show, click, set, drag, key, screen, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>Runs one command line; returns false when the program is to end.</summary>
    public static bool Execute(string line)
    {
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        string arg = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : null;
        switch (words[0]) {
        case "quit":
            return false;
        case "wait":
            Engine.Advance(float.Parse(arg ?? "1", CultureInfo.InvariantCulture));
            break;
        case "show":
            Console.Write(Show(arg));
            break;
        case "click":
            Click(arg);
            break;
        case "set":
            Set(words.Length > 2 ? words[1] : null, words.Length > 2 ? words[2] : null);
            break;
        case "drag":
            Drag(words.Length > 2 ? words[1] : null, words.Length > 2 ? words[2] : null);
            break;
        case "key":
            if (Enum.TryParse(arg, true, out KeyCode key)) {
                Input.PressKey(key);
                Engine.Step();
            } else
                Console.WriteLine("no key named " + arg);
            break;
        case "screen":
            Screen.width = int.Parse(words[1], CultureInfo.InvariantCulture);
            Screen.height = int.Parse(words[2], CultureInfo.InvariantCulture);
            Engine.Step();
            break;
        default:
            Console.WriteLine("unknown command " + words[0] + " (wait, show, click, set, drag, key, screen, quit)");
            break;
        }
        return !Engine.QuitRequested;
    }

    static string Name(GameObject go) => go.name.EndsWith("(Clone)") ? go.name.Substring(0, go.name.Length - 7) : go.name;

    static bool Named(GameObject go, string name) => go.name == name || Name(go) == name;

    /// <summary>A path from a root object, or the name of a unique active object, with more names below it.</summary>
    public static GameObject Find(string path)
    {
        if (string.IsNullOrEmpty(path))
            return null;
        string[] parts = path.Split('/');
        List<GameObject> starts = Engine.Roots().FindAll(r => Named(r, parts[0]) && r.activeInHierarchy);
        if (starts.Count == 0) {
            starts = Engine.AllObjects().FindAll(o => Named(o, parts[0]) && o.activeInHierarchy);
            if (starts.Count > 1) {
                Console.WriteLine(parts[0] + " names " + starts.Count + " objects: give its path");
                return null;
            }
        }
        if (starts.Count == 0)
            return null;
        Transform t = starts[0].transform;
        for (int i = 1; i < parts.Length && t != null; i++) {
            Transform next = null;
            foreach (Transform c in t)
                if (Named(c.gameObject, parts[i])) {
                    next = c;
                    break;
                }
            t = next;
        }
        return t == null ? null : t.gameObject;
    }

    static GameObject FindActive(string path)
    {
        GameObject go = Find(path);
        if (go == null)
            Console.WriteLine("no object " + path);
        else if (!go.activeInHierarchy) {
            Console.WriteLine(path + " is not shown");
            return null;
        }
        return go;
    }

    public static string Show(string path)
    {
        StringBuilder sb = new StringBuilder();
        if (path == null) {
            foreach (GameObject root in Engine.Roots())
                Describe(root, 0, sb);
        } else {
            GameObject go = FindActive(path);
            if (go != null)
                Describe(go, 0, sb);
        }
        return sb.ToString();
    }

    static void Describe(GameObject go, int depth, StringBuilder sb)
    {
        if (!go.activeInHierarchy)
            return;
        sb.Append(new string(' ', depth * 2)).Append(Name(go));
        Transform front = go.transform.Find("Front");
        foreach (Component c in go.GetComponents<Component>()) {
            switch (c) {
            case Text t:
                if (t.enabled)
                    sb.Append(" \"").Append(t.text.Replace("\r", "").Replace("\n", " / ")).Append('"');
                break;
            case Image i:
                if (i.enabled && i.sprite != null)
                    sb.Append(" [image ").Append(i.sprite.name).Append(']');
                break;
            case Button b:
                sb.Append(b.interactable ? " [button]" : " [button, disabled]");
                break;
            case Slider s:
                sb.Append(" [slider ").Append(s.value.ToString("0.00", CultureInfo.InvariantCulture)).Append(']');
                break;
            case Dropdown d:
                sb.Append(" [dropdown ").Append(d.value).Append(']');
                break;
            case Card card:
                bool up = (go.transform.rotation * new Vector3(0, 0, 1)).y > 0;
                sb.Append(" [card ").Append(card.id).Append(", ").Append(card.month).Append(", ").Append(card.points)
                  .Append(" pts, ").Append(up ? "face up" : "face down").Append(']');
                break;
            case CardLevel level:
                sb.Append(" [level ").Append(level.level + 1).Append(", clickable]");
                break;
            case ParticleSystem p:
                sb.Append(" [particles]");
                break;
            }
        }
        if (front != null && !front.gameObject.activeSelf)
            sb.Append(" [face hidden]");
        sb.Append('\n');
        foreach (Transform child in go.transform)
            if (front == null || (child.name != "Front" && child.name != "Back"))
                Describe(child.gameObject, depth + 1, sb);
    }

    static void Click(string path)
    {
        Engine.StartPending();
        GameObject go = FindActive(path);
        if (go == null)
            return;
        Button button = go.GetComponent<Button>();
        if (button != null) {
            if (button.interactable)
                button.onClick.Invoke();
            else
                Console.WriteLine(path + " is disabled");
        } else {
            GameObject target = go.GetComponent<Collider>() != null ? go
                : go.transform.Find("Front") != null && go.transform.Find("Front").GetComponent<Collider>() != null ? go.transform.Find("Front").gameObject
                : null;
            IPointerDownHandler handler = go.GetComponent<IPointerDownHandler>();
            if (target != null && target.activeInHierarchy) {
                List<GameObject> receivers = new List<GameObject> { target };
                if (target.name == "Front" && target.transform.parent != null)
                    receivers.Add(target.transform.parent.gameObject);
                foreach (string message in new[] { "OnMouseDown", "OnMouseUpAsButton" })
                    foreach (GameObject r in receivers)
                        foreach (MonoBehaviour mb in r.GetComponents<MonoBehaviour>())
                            Engine.CallMethod(mb, message, null);
            } else if (handler != null)
                handler.OnPointerDown(new PointerEventData());
            else {
                Console.WriteLine("nothing to click on " + path);
                return;
            }
        }
        Engine.Step();
    }

    static void Set(string path, string value)
    {
        GameObject go = FindActive(path);
        if (go == null || value == null)
            return;
        Slider slider = go.GetComponent<Slider>();
        Dropdown dropdown = go.GetComponent<Dropdown>();
        if (slider != null)
            slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        else if (dropdown != null)
            dropdown.value = int.Parse(value, CultureInfo.InvariantCulture);
        else {
            Console.WriteLine(path + " is neither a slider nor a dropdown");
            return;
        }
        Engine.Step();
    }

    static void Drag(string fromPath, string toPath)
    {
        GameObject from = FindActive(fromPath), to = from == null ? null : FindActive(toPath);
        if (from == null || to == null)
            return;
        Camera cam = Camera.main;
        Vector3 a = cam.WorldToScreenPoint(from.transform.position), b = cam.WorldToScreenPoint(to.transform.position);
        a.z = b.z = 0;
        Input.SetMouse(a, true);
        Engine.Step();
        for (int i = 1; i <= 5; i++) {
            Input.SetMouse(Vector3.Lerp(a, b, i / 5f), true);
            Engine.Step();
        }
        Engine.Step();
        Input.SetMouse(b, false);
        Engine.Step();
    }
}
