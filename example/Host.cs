// The engine's part: builds the scene, runs frames at a fixed step and passes the player's typed
// commands on as NGUI and Unity would (OnClick, OnPress, input, keys, application messages).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;

public class Host
{
    public const float Step = 0.05f;
    public Scene Scene { get; private set; }
    public bool Quit { get; private set; }

    public Host(string dataDir)
    {
        Application.persistentDataPath = dataDir;
        PlayerPrefs.Reload();
        UnityPurchasing.Prices.Clear();
        foreach (string file in new[] { 1, 2, 3, 4, 5 }.Select(i => "Metadata/HCBundles" + i))
            foreach (HCBundle bundle in Newtonsoft.Json.Linq.JObject.Parse(Resources.Load<TextAsset>(file).text).First.First.ToObject<List<HCBundle>>())
                UnityPurchasing.Prices[bundle.ProductID] = "$" + bundle.Price.ToString("0.00", CultureInfo.InvariantCulture);
        // The achievements on the dashboards: Google Play's ids as GameController.SetupAchievements maps them, Amazon's numbers.
        GooglePlayGames.PlayGamesPlatform.Instance.AchievementIds = Enumerable.Range(1, 8).Select(i => "ACHIEVEMENT_ID_" + i).ToList();
        GameCircleSocial.Instance.AchievementIds = Enumerable.Range(1, 8).Select(i => i.ToString()).ToList();
        Scene = Scene.Build();
        Wait(Step);
    }

    public static void Main(string[] args)
    {
        string dataDir = Path.Combine(Directory.GetCurrentDirectory(), "savedata");
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--data") dataDir = Path.GetFullPath(args[i + 1]);
        var host = new Host(dataDir);
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            try { host.Run(line); }
            catch (Exception e) { Console.WriteLine("! " + e.Message); }
        }
        if (!host.Quit) host.Run("quit");
    }

    public void Wait(float seconds)
    {
        for (float t = 0; t < seconds - 1e-4f; t += Step) Frames.Step(Step);
    }

    public void Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        string rest = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click": if (GUI.drawn.Contains(rest)) Press(rest); else Click(Find(rest)); break;
            case "hold":
                int space = rest.LastIndexOf(' ');
                Hold(Find(rest.Substring(0, space)), Seconds(rest.Substring(space + 1)));
                break;
            case "type":
                string[] parts = rest.Split(' ', 2);
                UIInput input = Find(parts[0]).GetComponent<UIInput>();
                input.value = parts.Length > 1 ? parts[1] : "";
                input.Submit();
                Wait(2 * Step);
                break;
            case "key":
                string[] keyParts = rest.Split(' ');
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), keyParts[0], true);
                Input.SetKey(key, true);
                Wait(keyParts.Length > 1 ? Seconds(keyParts[1]) : Step);
                Input.SetKey(key, false);
                Wait(Step);
                break;
            case "mouse": Input.PressMouse(); Wait(2 * Step); break;
            case "wait": Wait(Seconds(rest)); break;
            case "show": Console.Write(Show(rest)); break;
            case "pause": Frames.Pause(true); Frames.Focus(false); break;
            case "resume": Frames.Pause(false); Frames.Focus(true); Wait(Step); break;
            case "quit": Frames.Quit(); Frames.UnloadScene(); PlayerPrefs.Save(); Quit = true; break;
            default: Console.WriteLine("! unknown command: " + words[0]); break;
        }
    }

    static float Seconds(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    // NAME finds the first active object of that name; NAME#N the Nth one.
    public GameObject Find(string name)
    {
        int index = 1;
        int hash = name.LastIndexOf('#');
        if (hash > 0) { index = int.Parse(name.Substring(hash + 1)); name = name.Substring(0, hash); }
        GameObject found = Active(Scene.Root).Where(go => go.name == name).Skip(index - 1).FirstOrDefault();
        return found ?? throw new ArgumentException("nothing active is named " + name);
    }

    static IEnumerable<GameObject> Active(GameObject go)
    {
        if (!go.activeInHierarchy) yield break;
        yield return go;
        for (int i = 0; i < go.transform.childCount; i++)
            foreach (GameObject child in Active(go.transform.GetChild(i).gameObject)) yield return child;
    }

    static bool Reachable(GameObject go)
    {
        BoxCollider collider = go.GetComponent<BoxCollider>();
        return go.activeInHierarchy && (collider == null || collider.enabled);
    }

    public void Click(GameObject go) { Hold(go, 0); }

    // An OnGUI button, by its text: the next OnGUI that draws it reports the press.
    public void Press(string text)
    {
        GUI.pressed = text;
        Wait(Step);
        GUI.pressed = null;
    }

    // A tap is a hold of no time: press, let go, and NGUI's click.
    public void Hold(GameObject go, float seconds)
    {
        if (!Reachable(go)) { Console.WriteLine("! " + go.name + " can't be tapped now"); return; }
        UICamera.lastEventPosition = new Vector2(go.transform.position.x + Screen.width / 2f, go.transform.position.y + Screen.height / 2f);
        go.SendMessage("OnPress", true);
        Wait(seconds);
        go.SendMessage("OnPress", false);
        if (go.activeInHierarchy) go.SendMessage("OnClick");
        Wait(2 * Step);
    }

    // What the screen shows: the labels, buttons and bars of what is active and open.
    public string Show(string name = "")
    {
        var text = new StringBuilder();
        GameObject top = string.IsNullOrEmpty(name) ? Scene.Root : Find(name);
        Describe(top, 0, text);
        return text.ToString();
    }

    // A scroll view's content shows whole, as the player scrolls to what lies beyond the screen.
    static void Describe(GameObject go, int depth, StringBuilder text, bool scrolled = false)
    {
        if (!go.activeInHierarchy) return;
        Vector3 at = go.transform.position;
        if (!scrolled && (Math.Abs(at.x) > Screen.width || Math.Abs(at.y) > Screen.height / 2f)) return;
        SlideoutController slideout = go.GetComponent<SlideoutController>();
        if (slideout != null && slideout.currentState == SlideoutController.SlideoutState.Closed) return;
        var parts = new List<string>();
        UILabel label = go.GetComponent<UILabel>();
        if (label != null && label.text != "") parts.Add(label.text.Replace("\n", " "));
        UIProgressBar bar = go.GetComponent<UIProgressBar>();
        if (bar != null) parts.Add((int)(bar.value * 100) + "%");
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite != null && sprite.spriteName != "") parts.Add("<" + sprite.spriteName + ">");
        UIToggle toggle = go.GetComponent<UIToggle>();
        if (toggle != null) parts.Add(toggle.value ? "on" : "off");
        bool button = go.GetComponent<UIButton>() != null || toggle != null || go.GetComponent<UIInput>() != null;
        if (button && !Reachable(go)) parts.Add("(off)");
        bool shown = parts.Count > 0 || button || go.GetComponents<MonoBehaviour>().Any(c => c.GetType().Assembly == typeof(GameController).Assembly);
        if (shown)
            text.Append(new string(' ', depth * 2)).Append(button ? "[" + go.name + "]" : go.name).Append(parts.Count > 0 ? ": " + string.Join(" ", parts) : "").Append('\n');
        for (int i = 0; i < go.transform.childCount; i++)
            Describe(go.transform.GetChild(i).gameObject, shown ? depth + 1 : depth, text, scrolled || go.GetComponent<UIScrollView>() != null);
    }
}
