using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

// The engine's state is static, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the scenes as the example does, on a fresh engine and a temp folder, with the microphone
/// hearing samples that a test makes. Times are seconds of engine time.
/// </summary>
static class Play
{
    const int Rate = 8000;
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    public const float Shout = 0.5f;
    public static string folder;
    static StringWriter output;

    /// <summary>
    /// Silence, with a voice of each part's loudness from its start to its end.
    /// </summary>
    public static float[] Voice(params (double from, double to, float amplitude)[] parts)
    {
        float[] samples = new float[(int)(parts.Select(p => p.to).DefaultIfEmpty(0).Max() * Rate)];
        foreach ((double from, double to, float amplitude) in parts)
        {
            for (int i = (int)(from * Rate); i < (int)(to * Rate); i++)
            {
                samples[i] = i % 2 == 0 ? amplitude : -amplitude;
            }
        }
        return samples;
    }

    /// <summary>
    /// Shouts of 0.2 s at the given times.
    /// </summary>
    public static float[] Shouts(params double[] times)
    {
        return Voice(times.Select(t => (t, t + 0.2, Shout)).ToArray());
    }

    /// <summary>
    /// Loads scene 0 on a fresh engine and a new temp folder; a new run keeps the last one's.
    /// </summary>
    public static void Menu(float[] voice, bool newRun = false)
    {
        if (!newRun)
        {
            if (folder != null)
            {
                Directory.Delete(folder, true);
            }
            folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string clips = Path.Combine(folder, "Resources", "AudioClips");
            Directory.CreateDirectory(clips);
            foreach (string clip in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "AudioClips")))
            {
                File.Copy(clip, Path.Combine(clips, Path.GetFileName(clip)));
            }
        }
        Engine.Reset(folder, folder);
        Microphone.Hear(voice, Rate);
        Scenes.Register();
        output = new StringWriter();
        Console.SetOut(output);
        SceneManager.LoadScene(0);
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>
    /// Scene 1, loaded after scene 0 as Game Start does.
    /// </summary>
    public static void Game(float[] voice)
    {
        Menu(voice);
        SceneManager.LoadScene(1);
        Engine.Frame();
        Engine.Frame();
    }

    public static void Run(double seconds)
    {
        Engine.Run(Engine.time + seconds);
    }

    public static GameObject Get(string name)
    {
        return Engine.objects.FirstOrDefault(o => o.name == name);
    }

    public static T Get<T>(string name)
    {
        return Get(name).GetComponent<T>();
    }

    public static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, Fields).GetValue(target);
    }

    public static void SetField(object target, string name, object value)
    {
        target.GetType().GetField(name, Fields).SetValue(target, value);
    }

    /// <summary>
    /// How many printed lines hold the text.
    /// </summary>
    public static int Printed(string text)
    {
        return output.ToString().Split('\n').Count(l => l.Contains(text));
    }

    /// <summary>
    /// Puts the player at the place, dx along x from the named object.
    /// </summary>
    public static void MovePlayer(string near, float dx = 0, float dy = 0)
    {
        Vector3 place = Get(near).transform.position;
        Get("Player").transform.position = new Vector3(place.x + dx, place.y + dy, 0);
    }
}
