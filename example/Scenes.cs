using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the two scenes as their scene files would: the objects, their components and their
/// serialized fields.
/// </summary>
public static class Scenes
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static void Register()
    {
        Engine.scenes[0] = Menu;
        Engine.scenes[1] = Game;
    }

    static void Menu()
    {
        GameObject sound = new GameObject("SoundManager");
        AudioSource music = sound.AddComponent<AudioSource>();
        music.clip = AudioClip.Create("Music", 1, 1, 44100, false);
        Add<SoundManager>(sound, "bgmSource", music, "sfxSource", sound.AddComponent<AudioSource>());

        GameObject menu = new GameObject("MenuManager");
        menu.AddComponent<AudioSource>();
        MenuManager menuManager = Add<MenuManager>(menu,
            "microphone", Microphone(new GameObject("Microphone")),
            "lineSelectVoice", 20f, "switchTime", 2f, "canSelectType", 4, "cantSelectTime", 1f,
            "mainMenuPanel", new GameObject("MainMenuPanel"), "selectObjMain", Objects("Main", 4),
            "settingMenuPanel", Inactive("SettingMenuPanel"), "canSelectSettingType", 3,
            "selectObjSetting", Objects("Setting", 3),
            "soundPanel", Inactive("SoundPanel"), "soundSpeed", 0.5f,
            "audioSliders", new[] { new GameObject("MusicSlider").AddComponent<Slider>(), new GameObject("SfxSlider").AddComponent<Slider>() },
            "selectObjSound", new[] { Image("MusicSelect"), Image("SfxSelect"), new GameObject("SoundBack") },
            "sfxPanel", Inactive("SfxPanel"), "canSelectSfxType", 4, "selectObjSFX", Objects("Sfx", 4),
            "sfxText", new GameObject("SfxText").AddComponent<TMP_Text>(),
            "sfxInfo", new GameObject("SfxInfo").AddComponent<TMP_Text>(),
            "clipNames", new string[0], "clips", new AudioClip[0],
            "recordTime", new GameObject("RecordTime").AddComponent<Slider>(),
            "credit", Place(new GameObject("Credit"), 0, -1200).transform);
        Add<Opening>(new GameObject("Opening"), "menuManager", menuManager, "openingTime", 2f);
    }

    static void Game()
    {
        for (int x = -20; x <= 240; x += 10)
        {
            GameObject platform = Place(new GameObject("Platform"), x, 0);
            platform.tag = "Platform";
            platform.AddComponent<Platform>();
            platform.AddComponent<BoxCollider2D>().size = new Vector2(10, 1);
        }

        GameObject playerObject = Place(new GameObject("Player"), 0, 1);
        playerObject.tag = "Player";
        playerObject.AddComponent<BoxCollider2D>();
        Player player = Add<Player>(playerObject, "microphone", Microphone(playerObject), "rigid", Body(playerObject),
            "voiceLevel", 1f, "moveSpeed", 5f, "slowSpeed", 2f, "hp", 3);

        GameObject monsterObject = Place(new GameObject("Monster"), -10, 1);
        monsterObject.AddComponent<Animator>();
        Monster monster = Add<Monster>(monsterObject, "rigid", Body(monsterObject), "moveSpeed", 3f);

        Add<CameraFollow>(Place(new GameObject("Main Camera"), 0, 1), "target", playerObject.transform,
            "layers", new[] { Layer("Mountains", 0.2f), Layer("Clouds", 0.5f) });

        Obstacle<Hide, BoxCollider2D>("Hide", 10, 1, "removeTime", 0.5f);
        Trigger("SlowOb", 20, new Vector2(6, 3)).AddComponent<SlowOb>();
        Obstacle<Paper, BoxCollider2D>("Paper", 33, 1.5f, "colSize", new Vector2(2, 0.5f)).GetComponent<BoxCollider2D>().isTrigger = true;
        Obstacle<Bird, BoxCollider2D>("Bird", 50, 1, "reMoveTime", 2f, "moveForce", 5f, "fadeTime", 0.5f);
        Obstacle<Bookmark, BoxCollider2D>("Bookmark", 75, 1);
        Cutter cutter = Obstacle<Cutter, BoxCollider2D>("Cutter", 100, 1, "size", new Vector2(2, 1));
        Animator anim = cutter.gameObject.AddComponent<Animator>();
        anim.events["Drag"] = "Drag";
        Set(cutter, "anim", anim);
        Obstacle<Ruler, CircleCollider2D>("Ruler", 125, 1, "moveSpeed", 1f);
        Obstacle<Scissors, CompositeCollider2D>("Scissors", 150, 6, "distance", 15f, "moveVec", new Vector2(-0.5f, -1), "moveSpeed", 5f);
        Obstacle<Spike, CompositeCollider2D>("Spike", 175, 1, "sprites", new[] { new Sprite(), new Sprite() });
        Obstacle<Tape, CircleCollider2D>("Tape", 200, 1, "moveSpeed", 1f);
        Trigger("Finish", 230, new Vector2(2, 3)).tag = "Finish";

        Add<GameManager>(new GameObject("GameManager"), "player", player, "monster", monster,
            "endPanel", Inactive("EndPanel"), "endText", new GameObject("EndText").AddComponent<TMP_Text>(), "clearText", "Stage Clear");
    }

    /// <summary>
    /// An obstacle with a sprite, a body without gravity and a collider, linked to its rigid and
    /// col fields where it has them.
    /// </summary>
    static T Obstacle<T, TCollider>(string name, float x, float y, params object[] fields) where T : MonoBehaviour, new() where TCollider : Collider2D, new()
    {
        GameObject obstacle = Place(new GameObject(name), x, y);
        obstacle.AddComponent<SpriteRenderer>();
        Rigidbody2D rigid = Body(obstacle);
        TCollider col = obstacle.AddComponent<TCollider>();
        T component = Add<T>(obstacle, fields);
        typeof(T).GetField("rigid", Fields)?.SetValue(component, rigid);
        typeof(T).GetField("col", Fields)?.SetValue(component, col);
        return component;
    }

    static T Add<T>(GameObject target, params object[] fields) where T : MonoBehaviour, new()
    {
        T component = target.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            Set(component, (string)fields[i], fields[i + 1]);
        }
        return component;
    }

    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, Fields).SetValue(target, value);
    }

    static GameObject Place(GameObject target, float x, float y)
    {
        target.transform.position = new Vector3(x, y, 0);
        return target;
    }

    // The scene turns gravity off: with no collision response, a body would fall through the floor.
    static Rigidbody2D Body(GameObject target)
    {
        Rigidbody2D body = target.AddComponent<Rigidbody2D>();
        body.gravityScale = 0;
        return body;
    }

    static GameObject Trigger(string name, float x, Vector2 size)
    {
        GameObject trigger = Place(new GameObject(name), x, 1);
        BoxCollider2D col = trigger.AddComponent<BoxCollider2D>();
        col.isTrigger = true;
        col.size = size;
        return trigger;
    }

    static GetMicrophone Microphone(GameObject target)
    {
        return Add<GetMicrophone>(target, "sampleWindow", 64, "loudnessSensibility", 100f, "threshold", 0.1f);
    }

    static ParLayer Layer(string name, float yFactor)
    {
        ParLayer layer = new GameObject(name).AddComponent<ParLayer>();
        layer.yFactor = yFactor;
        return layer;
    }

    static GameObject Inactive(string name)
    {
        GameObject panel = new GameObject(name);
        panel.SetActive(false);
        return panel;
    }

    static GameObject[] Objects(string name, int count)
    {
        GameObject[] objects = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            objects[i] = new GameObject(name + i);
        }
        return objects;
    }

    static GameObject Image(string name)
    {
        GameObject select = new GameObject(name);
        select.AddComponent<Image>();
        return select;
    }
}
