using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

// The start: plays Unity's and the UI scene's part for the game scene, then reads typed commands that stand for
// the touch screen (one per line; end of input quits). Frames run at 30 per second on the virtual clock.
public static class Program
{
    const string Usage =
        "usage: dotnet run --project host -- [--level N] [--hero ID] [--endless] [--new-player]\n" +
        "commands: right | left (hold) | release right|left | stop | fire | skill 1|2|3 | shield | bomb | bottle\n" +
        "          | mustkill | energy | pause | back | click <Method> | wait <seconds> | status | quit";

    public static int Main(string[] args)
    {
        int level = 1, hero = 101;
        bool endless = false, newPlayer = false;
        for (int i = 0; i < args.Length; i++)
        {
            string a = args[i];
            if (a == "--endless") endless = true;
            else if (a == "--new-player") newPlayer = true;
            else if ((a == "--level" || a == "--hero") && i + 1 < args.Length && int.TryParse(args[i + 1], out int n))
            {
                if (a == "--level") level = n; else hero = n;
                i++;
            }
            else
            {
                Console.WriteLine(Usage);
                return a == "--help" || a == "-h" ? 0 : 1;
            }
        }

        // Only a hero of ModelData and a level of LevelRoadData (an endless run reads level 10000's list).
        if (ModelData.Instance.GetPrefabName(hero) == string.Empty || LevelRoadData.Instance.GetContent(endless ? 10000 : level) == string.Empty)
        {
            Console.WriteLine(Usage);
            return 1;
        }

        Setup(level, hero, endless, newPlayer, Path.Combine(Path.GetTempPath(), "game-host-prefs.txt"));
        bool started = RunUntilStarted();
        Console.WriteLine("GameScene: level " + level + ", hero " + hero + (endless ? ", endless" : "") +
            (newPlayer ? ", new player" : "") + (started ? "" : " (the run did not start)"));
        if (!started) return 1;
        Console.WriteLine(Usage.Substring(Usage.IndexOf("commands", StringComparison.Ordinal)));
        Console.WriteLine(Status());

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal)) continue;
            if (line == "quit" || line == "exit") break;
            Console.WriteLine("> " + line);
            try
            {
                Execute(line);
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Console.WriteLine("[Error] " + inner.GetType().Name + ": " + inner.Message);
            }
        }
        return 0;
    }

    // What the UI scene leaves behind: a fresh profile (nothing bought) holding the player's selections on
    // PlayerData's keys; then the game scene is loaded through LoadingPage, as the game does.
    public static void Setup(int level, int hero, bool endless, bool newPlayer, string prefsPath)
    {
        // A run starts with no finger on the screen.
        held.Clear();
        Input.SetMouseButton(0, false);
        // The tables are written with '.' decimals.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (File.Exists(prefsPath)) File.Delete(prefsPath);
        PlayerPrefs.SetFilePath(prefsPath);
        PlayerPrefs.SetInt("SelectedLevel", level);
        PlayerPrefs.SetInt("SelectedModel", hero);
        PlayerPrefs.SetString("GameMode", endless ? PlayerData.GameMode.WuJin.ToString() : PlayerData.GameMode.Level.ToString());
        PlayerPrefs.SetInt("NewPlayer", newPlayer ? 1 : 0);
        PlayerPrefs.Save();

        GameScene.Register();
        GlobalConst.SceneName = SceneType.GameScene;
        LoadingPage.Instance.LoadScene();
    }

    // Runs frames until every manager is ready and LoadingPage has let the hero in (the game is unpaused).
    public static bool RunUntilStarted()
    {
        for (int i = 0; i < 300; i++)
        {
            if (GlobalConst.IsReady && GameData.Instance != null && !GameData.Instance.isPause) return true;
            PlayerLoop.Step();
        }
        return false;
    }

    public static void Execute(string line)
    {
        string[] p = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        string arg = p.Length > 1 ? p[1] : "";
        switch (p[0])
        {
            case "right":
            case "left":
                Hold(p[0]);
                break;
            case "release":
                Release(arg == "left" ? "left" : "right");
                break;
            case "stop":
                Release("left");
                Release("right");
                break;
            case "fire": Tap("FireButton"); break;
            case "skill": Tap("Skill" + arg + "Button"); break;
            case "shield": Tap("ProtectShieldButton"); break;
            case "bomb": Tap("FlyBombButton"); break;
            case "bottle": Tap("PowerBottleButton"); break;
            case "mustkill": Tap("MustKillButton"); break;
            case "energy": Tap("EnergyIncreaseButton"); break;
            case "pause": Tap("PauseButton"); break;
            case "back": Input.PressKey(KeyCode.Escape); break;
            case "click": Click(arg); break;
            case "status": Console.WriteLine(Status()); return;
            case "wait":
                float seconds;
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds <= 0f)
                {
                    Console.WriteLine("wait <seconds>");
                    return;
                }
                Wait(seconds);
                return;
            default:
                Console.WriteLine(Usage);
                return;
        }
        // A touch takes effect over the next frame.
        PlayerLoop.Step();
    }

    // Runs the game frame by frame, printing the screen's state after each game second.
    public static void Wait(float seconds)
    {
        int frames = (int)Math.Ceiling(seconds / PlayerLoop.frameTime - 1e-4);
        int perSecond = Math.Max(1, (int)Math.Round(1f / PlayerLoop.frameTime));
        for (int i = 1; i <= frames; i++)
        {
            PlayerLoop.Step();
            // A held button that leaves the screen, or that another module covers, is no longer under the finger.
            UIBoxBase module = GameUIManager.Instance == null ? null : GameUIManager.Instance.CurrentModule;
            foreach (tk2dUIItem item in held.ToArray())
                if (item == null || !item.gameObject.activeInHierarchy || (module != null && module.name != "GamePlayerUI")) Lift(item);
            if (i % perSecond == 0 || i == frames) Console.WriteLine(Status());
        }
    }

    static readonly List<tk2dUIItem> held = new List<tk2dUIItem>();

    // The HUD's button of that name; the right button of the new-player guide stands in while the HUD's is hidden.
    static tk2dUIItem HudButton(string name)
    {
        tk2dUIItem item = FindItem(GamePlayerUIControllor.Instance, name);
        if (name == "RightButton" && (item == null || !item.gameObject.activeInHierarchy))
        {
            tk2dUIItem guide = FindItem(UIGuideControllor.Instance, "GuideRightButton");
            if (guide != null && guide.gameObject.activeInHierarchy) item = guide;
        }
        if (item == null) Console.WriteLine("(no button " + name + ")");
        return item;
    }

    static tk2dUIItem FindItem(Component root, string name)
    {
        Transform t = root == null ? null : FindDeep(root.transform, name);
        return t == null ? null : t.GetComponent<tk2dUIItem>();
    }

    // A finger reaches a button only when it is on screen, not covered by a module or dialog, and its collider is enabled.
    static tk2dUIItem Touchable(string name)
    {
        tk2dUIItem item = HudButton(name);
        if (item == null) return null;
        UIBoxBase module = GameUIManager.Instance == null ? null : GameUIManager.Instance.CurrentModule;
        if (module != null && !(module is GamePlayerUIControllor))
        {
            Console.WriteLine("(" + module.name + " covers the HUD)");
            return null;
        }
        if (DialogBox.Instance != null && DialogBox.Instance.content.activeInHierarchy)
        {
            Console.WriteLine("(DialogBox covers the HUD)");
            return null;
        }
        BoxCollider box = item.GetComponent<BoxCollider>();
        if (!item.gameObject.activeInHierarchy || (box != null && !box.enabled))
        {
            Console.WriteLine("(" + name + " is " + (item.gameObject.activeInHierarchy ? "disabled" : "not on screen") + ")");
            return null;
        }
        return item;
    }

    static void Tap(string name)
    {
        tk2dUIItem item = Touchable(name);
        if (item == null) return;
        item.SimulateOnDown();
        item.SimulateOnUp();
    }

    // Press and hold a move button. A finger on the HUD's move buttons is a touch that the HUD itself turns into
    // presses (GamePlayerUIControllor.LateUpdate raycasts it), sliding off the other one; the guide's finger is pressed.
    static void Hold(string side)
    {
        tk2dUIItem item = Touchable(side == "left" ? "LeftButton" : "RightButton");
        if (item == null || held.Contains(item)) return;
        if (item.name == "GuideRightButton")
        {
            item.SimulateOnDown();
        }
        else
        {
            held.RemoveAll(h => h == null || h.name != "GuideRightButton");
            Input.SetMousePosition(GameObject.Find("UICamera").GetComponent<Camera>().WorldToScreenPoint(item.transform.position));
            Input.SetMouseButton(0, true);
        }
        held.Add(item);
    }

    static void Release(string side)
    {
        foreach (tk2dUIItem item in held.ToArray())
            if ((item.name == "LeftButton") == (side == "left")) Lift(item);
    }

    static void Lift(tk2dUIItem item)
    {
        held.Remove(item);
        if (item == null || item.name != "GuideRightButton") Input.SetMouseButton(0, false);
        else if (item.IsPressed) item.SimulateOnUp();
    }

    // Calls a public parameterless button method (…OnClick) on the module on screen, else on any shown UI box that
    // has it. The HUD's buttons are pressed through their own commands, which need the button on screen and enabled.
    static void Click(string method)
    {
        if (!method.EndsWith("OnClick", StringComparison.Ordinal))
        {
            Console.WriteLine("(" + method + " is not a button)");
            return;
        }
        var boxes = new List<UIBoxBase>();
        if (GameUIManager.Instance != null)
        {
            UIBoxBase current = GameUIManager.Instance.CurrentModule;
            if (current != null) boxes.Add(current);
            foreach (UIBoxBase b in GameUIManager.Instance.GetComponentsInChildren<UIBoxBase>(true))
                if (b.gameObject.activeInHierarchy && !boxes.Contains(b)) boxes.Add(b);
        }
        foreach (UIBoxBase box in boxes)
        {
            // The dialog box stays active with its content hidden: then it is not on screen.
            if (box is GamePlayerUIControllor || (box is DialogBox && !((DialogBox)box).content.activeInHierarchy)) continue;
            MethodInfo mi = box.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
            if (mi == null) continue;
            Console.WriteLine("(" + box.name + "." + method + ")");
            mi.Invoke(box, null);
            return;
        }
        Console.WriteLine("(no module on screen has " + method + ")");
    }

    static Transform FindDeep(Transform t, string name)
    {
        if (t.name == name) return t;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform found = FindDeep(t.GetChild(i), name);
            if (found != null) return found;
        }
        return null;
    }

    // One line read from the screen's own objects.
    public static string Status()
    {
        var sb = new StringBuilder();
        sb.Append('[').Append(Time.unscaledTime.ToString("0.0", CultureInfo.InvariantCulture).PadLeft(6)).Append("s]");
        GamePlayerUIControllor hud = GamePlayerUIControllor.Instance;
        GameData data = GameData.Instance;
        if (hud == null || data == null || PlayerController.Instance == null)
        {
            return sb.Append(" (no game scene)").ToString();
        }
        sb.Append(" x ").Append(F(PlayerController.Instance.transform.position.x));
        sb.Append(" HP ").Append(hud.hpProgress.value.ToString("0.00", CultureInfo.InvariantCulture));
        sb.Append(" MP ").Append(hud.mpProgress.value.ToString("0.00", CultureInfo.InvariantCulture));
        sb.Append(" coin ").Append(hud.coinText.text).Append(" score ").Append(hud.scoreText.text);
        sb.Append(" dist ").Append(F(data.curDistance));
        CameraFollow cam = CameraFollow.Instance;
        if (cam != null) sb.Append(" cam ").Append(F(cam.transform.position.x)).Append(" [").Append(F(cam.xMin)).Append(',').Append(F(cam.xMax)).Append(']');
        if (CreateSectionManager.Instance != null)
        {
            var sections = new List<int>();
            foreach (ZombieSection s in CreateSectionManager.Instance.GetComponentsInChildren<ZombieSection>()) sections.Add(s.GetTableIndex());
            sections.Sort();
            sb.Append(" sections ").Append(string.Join(",", sections));
        }
        sb.Append(" zombies ").Append(LivingZombies());
        sb.Append(" CD ").Append(Cooldown(hud.skill1CDTimeText)).Append('/').Append(Cooldown(hud.skill2CDTimeText))
          .Append('/').Append(Cooldown(hud.skill3CDTimeText));
        var banners = new List<string>();
        if (hud.BossComing.activeInHierarchy)
        {
            Transform boss = hud.BossComing.transform.Find("BossPS");
            banners.Add(boss != null && boss.gameObject.activeSelf ? "BossComing" : "WaveComing");
        }
        if (hud.ArrowSprite.activeInHierarchy) banners.Add("arrow");
        if (hud.goGetInjuredEffect.activeInHierarchy) banners.Add("injured");
        if (data.isViolentState) banners.Add("rage");
        if (data.isFlyBombing) banners.Add("flybomb");
        if (DialogBox.Instance != null && DialogBox.Instance.content.activeInHierarchy) banners.Add("dialog \"" + DialogBox.Instance.descText.text + "\"");
        if (UIGuideControllor.Instance != null && UIGuideControllor.Instance.finger.activeInHierarchy) banners.Add("guide-finger");
        if (HitControl.Instance != null && HitControl.Instance.content.activeInHierarchy) banners.Add("hits " + HitControl.Instance.hitText.text);
        if (banners.Count > 0) sb.Append(" | ").Append(string.Join(" ", banners));
        string music = AudioController.CurrentMusic;
        sb.Append(" | music ").Append(music == null ? "-" : music + (AudioController.GetPlayingAudioObjectsCount(music) == 0 ? " (paused)" : ""));
        UIBoxBase module = GameUIManager.Instance == null ? null : GameUIManager.Instance.CurrentModule;
        sb.Append(" | ").Append(module == null ? "-" : module.name);
        // The texts of a module over the HUD (the win hint, the score screen, an offer).
        if (module != null && module.name != "GamePlayerUI")
            foreach (tk2dTextMesh text in module.GetComponentsInChildren<tk2dTextMesh>())
                if (!string.IsNullOrEmpty(text.text)) sb.Append(" \"").Append(text.text).Append('"');
        if (data.isPause) sb.Append(" (paused)");
        if (PlayerController.Instance.isDead) sb.Append(" (dead)");
        return sb.ToString();
    }

    static string F(float v)
    {
        return v.ToString("0.#", CultureInfo.InvariantCulture);
    }

    static string Cooldown(EasyFontTextMesh text)
    {
        return text != null && text.gameObject.activeInHierarchy ? text.text : "ready";
    }

    // The zombies CreateSectionManager keeps as living in the scene.
    // The section manager's living zombies and their HP, e.g. "2 (100,80)".
    static string LivingZombies()
    {
        CreateSectionManager m = CreateSectionManager.Instance;
        FieldInfo f = typeof(CreateSectionManager).GetField("zombieList", BindingFlags.Instance | BindingFlags.NonPublic);
        var list = m == null || f == null ? null : f.GetValue(m) as List<Transform>;
        if (list == null || list.Count == 0) return "0";
        var hp = new List<string>();
        foreach (Transform t in list)
            if (t != null && t.GetComponent<ZombieObs>() != null) hp.Add(F(t.GetComponent<ZombieObs>().curHp));
        return list.Count + " (" + string.Join(",", hp) + ")";
    }
}
