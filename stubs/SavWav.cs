// Stand-in for the SavWav helper script: saves a clip as a WAV file in Resources/AudioClips/, where
// the next Resources.LoadAll<AudioClip>("AudioClips") finds it.
using System.IO;
using UnityEngine;

public static class SavWav
{
    // trim drops the silent samples at the end.
    public static bool Save(string filename, AudioClip clip, bool trim)
    {
        int length = clip.data.Length;
        while (trim && length > 0 && clip.data[length - 1] == 0)
        {
            length--;
        }
        clip.Write(Path.Combine(Application.dataPath, "Resources", "AudioClips", filename + ".wav"), length);
        return true;
    }
}
