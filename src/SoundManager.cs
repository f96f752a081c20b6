using UnityEngine;

public enum Sfx
{
    book,
    cutter,
    spawnMonster,
    brokenFloor,
    ruler,
    scissor,
    spike,
    tape
}

/// <summary>
/// Kept across scenes. Each Sfx slot holds one of the clips in Resources/AudioClips, by default
/// slot i takes clip i; the chosen numbers are saved in PlayerPrefs.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    [SerializeField] private AudioSource bgmSource;
    [SerializeField] private AudioSource sfxSource;

    public int sfxLength;
    public AudioClip[] sfxClips;
    public int[] sfxNums;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);

        AudioClip[] clips = Resources.LoadAll<AudioClip>("AudioClips");
        sfxLength = System.Enum.GetValues(typeof(Sfx)).Length;
        sfxClips = new AudioClip[sfxLength];
        sfxNums = new int[sfxLength];
        for (int i = 0; i < sfxLength; i++)
        {
            sfxNums[i] = PlayerPrefs.GetInt("Sfx" + i, i);
            sfxClips[i] = clips[sfxNums[i]];
        }
    }

    private void Start()
    {
        bgmSource.loop = true;
        bgmSource.Play();
    }

    public void PlaySfx(Sfx sfx)
    {
        sfxSource.PlayOneShot(sfxClips[(int)sfx]);
    }

    /// <summary>
    /// Index 0 is the music volume, 1 the effects volume.
    /// </summary>
    public void ChangeSound(int index, float volume)
    {
        if (index == 0)
        {
            bgmSource.volume = volume;
        }
        else
        {
            sfxSource.volume = volume;
        }
    }

    public void Save()
    {
        for (int i = 0; i < sfxLength; i++)
        {
            PlayerPrefs.SetInt("Sfx" + i, sfxNums[i]);
        }
        PlayerPrefs.Save();
    }

    public string GetSfxText(int index)
    {
        return (Sfx)index + " : " + sfxClips[index].name;
    }
}
