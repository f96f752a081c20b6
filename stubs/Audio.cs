// Stand-in for the Unity engine's sound: clips, sources that print what they play instead of
// sounding, a microphone device that hears one input (a WAV file or samples handed to it),
// Resources.LoadAll for the clips under Resources/, and PlayerPrefs kept in a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NAudio.Wave;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples;
        public int channels;
        public int frequency;
        // Interleaved, samples * channels long.
        internal float[] data;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // As in Unity, a clip needs at least one sample.
            if (lengthSamples <= 0)
            {
                throw new ArgumentException("A clip's length must be larger than 0");
            }
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        // Reading past the end wraps around to the start, as a looping recording does.
        public bool GetData(float[] buffer, int offsetSamples)
        {
            for (int i = 0; i < buffer.Length; i++)
            {
                buffer[i] = data[(offsetSamples * channels + i) % data.Length];
            }
            return true;
        }

        public bool SetData(float[] buffer, int offsetSamples)
        {
            buffer.CopyTo(data, offsetSamples * channels);
            return true;
        }

        internal static AudioClip Read(string path)
        {
            using (WaveFileReader reader = new WaveFileReader(path))
            {
                ISampleProvider provider = reader.ToSampleProvider();
                List<float> read = new List<float>();
                float[] buffer = new float[4096];
                int count;
                while ((count = provider.Read(buffer)) > 0)
                {
                    read.AddRange(buffer.Take(count));
                }
                AudioClip clip = Create(Path.GetFileNameWithoutExtension(path), read.Count / reader.WaveFormat.Channels, reader.WaveFormat.Channels, reader.WaveFormat.SampleRate, false);
                read.CopyTo(clip.data);
                return clip;
            }
        }

        internal void Write(string path, int length)
        {
            using (WaveFileWriter writer = new WaveFileWriter(path, WaveFormat.CreateIeeeFloatWaveFormat(frequency, channels)))
            {
                writer.WriteSamples(data, 0, length);
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;

        public void Play()
        {
            PlayOneShot(clip);
        }

        public void PlayOneShot(AudioClip played)
        {
            Console.WriteLine($"{gameObject.name} plays {played.name} at volume {volume}");
        }
    }

    public static class AudioSettings
    {
        public static int outputSampleRate = 44100;
    }

    // One device that hears one input, on the engine's clock from the first frame. A clip started
    // at time t holds what the device heard from t on.
    public static class Microphone
    {
        public static readonly string[] devices = { "Stand-in microphone" };
        static float[] heard = new float[0];
        static int heardRate = 1;
        static AudioClip recording;
        static double startTime;
        static bool looping;
        static int written;

        public static void Hear(float[] samples, int frequency)
        {
            heard = samples;
            heardRate = frequency;
            recording = null;
        }

        // Hears the first channel of a WAV file.
        public static void Hear(string wavPath)
        {
            AudioClip clip = AudioClip.Read(wavPath);
            Hear(clip.data.Where((sample, i) => i % clip.channels == 0).ToArray(), clip.frequency);
        }

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            recording = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            startTime = Engine.time;
            looping = loop;
            written = 0;
            return recording;
        }

        public static void End(string deviceName)
        {
            // GetPosition writes what was heard up to now into the clip.
            GetPosition(deviceName);
            recording = null;
        }

        public static int GetPosition(string deviceName)
        {
            if (recording == null)
            {
                return 0;
            }
            long due = (long)((Engine.time - startTime) * recording.frequency);
            if (!looping)
            {
                due = Math.Min(due, recording.samples);
            }
            for (; written < due; written++)
            {
                long source = (long)((startTime + (double)written / recording.frequency) * heardRate);
                recording.data[written % recording.samples] = source < heard.Length ? heard[source] : 0;
            }
            return written % recording.samples;
        }
    }

    public static class Resources
    {
        // Every .wav in Resources/<path>/ under Application.dataPath, sorted by name.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Application.dataPath, "Resources", path);
            return Directory.GetFiles(folder, "*.wav").OrderBy(f => f, StringComparer.Ordinal).Select(f => (T)(Object)AudioClip.Read(f)).ToArray();
        }
    }

    // Kept as key=value lines in a file under Application.persistentDataPath.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Values => values ??= File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString();
        }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        }
    }
}
