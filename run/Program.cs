// The start: does the engine's part through the stand-ins in stubs/. It builds the loading scene (build
// index 2) and the battle scene (3), starts at the loading scene, then passes on one event a line from
// standard input and prints what a player would see and hear change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DarkTonic.MasterAudio;
using UnityEngine;

public static class Program
{
    public const float FrameTime = 0.05f;
    const string Usage = "usage: wait SECONDS | key Escape | click|press|release|over|out NAME | slide NAME VALUE | visible NAME | anim NAME METHOD | hit NAME | wave N | score N | hp N | combo X";
    static readonly string[] Panels = { "mobileUI", "otherUI", "pauseForm", "statisticForm", "rewardForm", "resultForm", "shadow", "musicOn", "musicOff", "soundOn", "soundOff" };

    // the objects of the loaded scene, found by name
    static readonly List<GameObject> built = new List<GameObject>();
    static UILabel loadingLabel;
    static GameObject goblin, stone;
    static BoxCollider2D shot;
    static Dictionary<string, string> shown = new Dictionary<string, string>();
    static int heard, noticed;

    public static void Main(string[] args)
    {
        Start(args.Contains("--mobile"));
        Console.WriteLine(Report());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Console.WriteLine(Handle(line));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    /// <summary>Launches the game on a mobile platform (layout 0) or another one (layout 1).</summary>
    public static void Start(bool mobile)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Application.isMobilePlatform = mobile;
        shown.Clear();
        heard = noticed = 0;
        Host.Register(2, LoadingScene);
        Host.Register(3, BattleScene);
        Host.Start(2);
    }

    public static string Handle(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            var name = words.Length > 1 ? words[1] : null;
            switch (words.FirstOrDefault())
            {
                case "wait":
                    for (var left = float.Parse(name); left > 1e-4f; left -= FrameTime) Host.Frame(FrameTime);
                    return Report();
                case "key": Host.ReleaseKey(Enum.Parse<KeyCode>(name)); break;
                case "click": Find(name).SendMessage("OnClick"); break;
                case "press": Find(name).SendMessage("OnPress", true); break;
                case "release": Find(name).SendMessage("OnPress", false); break;
                case "over": Find(name).SendMessage("OnDragOver"); break;
                case "out": Find(name).SendMessage("OnDragOut"); break;
                case "slide": Find(name).GetComponent<UISlider>().value = float.Parse(words[2]); break;
                case "visible": Find(name).SendMessage("OnBecameVisible"); break;
                case "anim": Find(name).SendMessage(words[2]); break;
                case "hit": Find(name).SendMessage("OnTriggerEnter2D", shot); break;
                case "wave": GameManager.Instance.waveManager.waveNumber = int.Parse(name); break;
                case "score": PlayerController.Instance.score = int.Parse(name); break;
                case "hp": PlayerController.Instance.HP = int.Parse(name); break;
                case "combo": GameManager.Instance.eventManager.combo = float.Parse(name); break;
                default: return Usage;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is OverflowException)
        {
            return Usage;
        }
        Host.Frame(FrameTime);
        return Report();
    }

    /// <summary>The object of that name that a player can see now.</summary>
    public static GameObject Find(string name)
    {
        var found = built.LastOrDefault(o => o.name == name && o.activeInHierarchy);
        if (found == null) throw new InvalidOperationException("nothing called " + name + " shows");
        return found;
    }

    static string Report()
    {
        var lines = new List<string>();
        if (MasterAudio.Log.Count > heard) lines.Add("audio: " + string.Join(", ", MasterAudio.Log.Skip(heard)));
        heard = MasterAudio.Log.Count;
        var events = GameManager.Instance.eventManager;
        if (events != null)
        {
            lines.AddRange(events.notices.Skip(noticed).Select(n => "notice: " + n[0] + " [" + n[1] + "]"));
            noticed = events.notices.Count;
        }
        var state = GameManager.Instance.StateManager.CurrentState;
        float mixer;
        Get<UnityEngine.Audio.AudioMixerGroup>(AudioManager.Instance, "musicMixer").audioMixer.GetFloat("MusicMixerVolume", out mixer);
        var now = new Dictionary<string, string>
        {
            ["loading"] = loadingLabel != null ? loadingLabel.text : "-",
            ["shows"] = string.Join(" ", built.Where(o => Panels.Contains(o.name) && o.activeInHierarchy).Select(o => o.name)),
            ["state"] = state + (state == GameState.Ended && events != null ? " (" + events.gameResult + ")" : ""),
            ["input"] = $"fire {CustomInput.Fire}, skill {CustomInput.SkillUse}, super skill {CustomInput.SuperSkillUse}, axis {CustomInput.Axis}",
            ["volume"] = $"music {MasterAudio.PlaylistMasterVolume}, mixer {mixer} dB" + string.Concat(MasterAudio.BusVolumes.Select(b => $", {b.Key} {b.Value}")),
            ["goblin"] = goblin == null ? "-" : !goblin.activeSelf ? "dead" :
                $"{goblin.transform.position} hp {goblin.GetComponent<UniqueGoblin>()._hp} {goblin.GetComponent<Animator>().lastTrigger}",
            ["stone"] = stone == null ? "-" : stone.activeSelf ? stone.transform.position.ToString() : "gone",
        };
        lines.AddRange(now.Where(n => !shown.TryGetValue(n.Key, out var old) || old != n.Value).Select(n => n.Key + ": " + n.Value));
        shown = now;
        return string.Join("\n", lines);
    }

    static void LoadingScene()
    {
        built.Clear();
        goblin = stone = null;
        loadingLabel = Make<UILabel>("loadingLabel");
        loadingLabel.width = 300;
        Set(Make<LoadSceneManager>("loading"), "loadingLable", loadingLabel);
    }

    static void BattleScene()
    {
        built.Clear();
        loadingLabel = null;
        var ui = Make<BattleUIManager>("battleUI");
        var layouts = new[] { Make("mobileUI", null, false), Make("otherUI", null, false) };
        var forms = layouts.Select(l => Make("pauseForm", l, false)).ToArray();
        Set(ui, "mobileUI", layouts[0]);
        Set(ui, "otherUI", layouts[1]);
        Set(ui, "pauseForm", forms);
        Set(ui, "pauseButton", layouts.Select(l => Make<UIButton>("pause", l)).ToArray());
        Set(ui, "pauseQuitButton", forms.Select(f => Make<UIButton>("quit", f)).ToArray());
        Set(ui, "pauseContinueButton", forms.Select(f => Make<UIButton>("continue", f)).ToArray());
        foreach (var form in new[] { "statisticForm", "rewardForm", "resultForm" })
            Set(ui, form, layouts.Select(l => Make(form, l, false)).ToArray());
        Set(ui, "attackButton", layouts.Select(l => Trigger("attack", l)).ToArray());
        Set(ui, "skillButton", layouts.Select(l => Trigger("skill", l)).ToArray());
        Set(ui, "superSkillButton", layouts.Select(l => Make<UIButton>("superSkill", l)).ToArray());
        Set(ui, "moveLeftButton", Trigger("moveLeft", layouts[0]));
        Set(ui, "moveRightButton", Trigger("moveRight", layouts[0]));
        foreach (var button in new[] { "musicOn", "musicOff", "soundOn", "soundOff" })
            Set(ui, button + "Button", Make<UIButton>(button, forms[0]));
        var music = Make<UISlider>("music", forms[1]);
        music.onChange.Add(new EventDelegate(() => AudioManager.Instance.OnMusicVolumeChanged(music.value)));
        Set(ui, "musicSlider", music);
        var sound = Make<UISlider>("sound", forms[1]);
        sound.onChange.Add(new EventDelegate(() => AudioManager.Instance.OnSoundVoumeChanged(sound.value)));
        Set(ui, "soundSlider", sound);
        var shadow = Make("shadow", null, false);
        shadow.AddComponent<TweenAlpha>();
        Set(ui, "shadowSprite", shadow);

        Make<PlayerController>("player");
        Make<EventManager>("events");
        goblin = Make("goblin");
        goblin.transform.position = new Vector3(0, 3);
        goblin.AddComponent<Animator>();
        goblin.AddComponent<BoxCollider2D>();
        goblin.AddComponent<UniqueGoblin>();
        stone = Make("stone");
        stone.transform.position = new Vector3(1, 5);
        stone.AddComponent<FallStoneScript>();
        shot = Make<BoxCollider2D>("shot");
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var made = new GameObject(name);
        made.transform.parent = parent == null ? null : parent.transform;
        made.SetActive(active);
        built.Add(made);
        return made;
    }

    static T Make<T>(string name, GameObject parent = null) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    static UIButton Trigger(string name, GameObject parent)
    {
        var button = Make<UIButton>(name, parent);
        button.gameObject.AddComponent<UIEventTrigger>();
        return button;
    }

    // A scene sets the private serialized fields.
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    public static T Get<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }
}
