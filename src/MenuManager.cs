/*
 * Voice-driven menu in which the highlight cycles on a timer and a shout at or above
 * lineSelectVoice picks the highlighted item. Each frame, Update routes by the open-panel flags
 * (credits, SFX, sound, setting, then main), advances the matching index and lights its highlight.
 * SelectWithVoice then acts on that index. A single curTime timer is shared by every cycler, and
 * canSelect with a delayed WaitCanSelect locks out repeat picks. The SFX panel can also assign a
 * clip from Resources/AudioClips to a SoundManager slot, or record a five-second microphone take.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class MenuManager : MonoBehaviour
{
    [SerializeField] private GetMicrophone microphone;
    
    [Header("Main Menu Setting")]
    [SerializeField] private float lineSelectVoice;
    /// <summary>
    /// Highlighted main-menu item, read by SelectWithVoice as 0 start, 1 setting, 2 credit and 3
    /// quit.
    /// </summary>
    [SerializeField] private int menuSelectIndex;
    [SerializeField] private float switchTime;

    /// <summary>
    /// Shared by ChangeSelect, ChangeSettingSelect, ChangeSfxSelect and ChangeSfx, so resetting it
    /// on a pick restarts whichever cycle runs next.
    /// </summary>
    private float curTime;
    /// <summary>
    /// Count of main-menu items the highlight cycles through; menuSelectIndex wraps to 0 on
    /// reaching it.
    /// </summary>
    [SerializeField] private int canSelectType;
    [SerializeField] private float cantSelectTime;
    /// <summary>
    /// Cleared on each pick and set again by WaitCanSelect after cantSelectTime seconds, so one
    /// sustained shout picks only once.
    /// </summary>
    [SerializeField] private bool canSelect;

    [SerializeField] private GameObject mainMenuPanel;
    [SerializeField] private GameObject[] selectObjMain;
    
    [Space(20)]
    [Header("Setting Menu Setting")]
    [SerializeField] private bool isOpenSetting;
    [SerializeField] private GameObject settingMenuPanel;
    [SerializeField] private int settingSelectIndex;
    [SerializeField] private int canSelectSettingType;

    [SerializeField] private GameObject[] selectObjSetting;
    
    [Header("Sound Setting")]
    [SerializeField] private bool isOpenSound;
    [SerializeField] private GameObject soundPanel;
    /// <summary>
    /// Values 0 and 1 select a volume slider and 2 is the back entry; SelectWithVoice advances it
    /// after each volume pick.
    /// </summary>
    [SerializeField] private int soundIndex;
    [SerializeField] private Slider[] audioSliders;
    [SerializeField] private GameObject[] selectObjSound;
    [SerializeField] private bool canUp;
    [SerializeField] private float soundSpeed;
    
    [Header("SFX Setting")]
    [SerializeField] private bool isOpenSFX;
    /// <summary>
    /// True while clips cycle for the chosen slot; the next pick assigns the clip just heard.
    /// </summary>
    [SerializeField] private bool isChangeSfx;
    [SerializeField] private GameObject sfxPanel;
    [SerializeField] private int sfxSelectIndex;
    [SerializeField] private int canSelectSfxType;
    [SerializeField] private int sfxNum;
    [SerializeField] private TMP_Text sfxText;
    [SerializeField] private GameObject[] selectObjSFX;
    [SerializeField] private string[] clipNames;
    [SerializeField] private AudioClip[] clips;
    [SerializeField] private int sfxIndex;
    [SerializeField] private TMP_Text sfxInfo;
    
    [Header("Record Setting")]
    [SerializeField] private Slider recordTime;
    [SerializeField] private AudioClip clip;
    [SerializeField] private bool isRecording;

    [Header("Credit Setting")] 
    [SerializeField] private bool isOpenCredit;
    [SerializeField] private Transform credit;

    /// <summary>
    /// Update does nothing while this is true. Awake sets it true and nothing here clears it, so
    /// other code must reset it before the menu responds.
    /// </summary>
    public bool isOpening;


    private void Awake()
    {
        curTime = 0;
        isOpenSetting = false;
        canSelect = true;
        isOpening = true;
    }

    void Update()
    {
        if (isOpening)
        {
            return;
        }

        // A recording blocks all menu input until StopRecordVoice clears isRecording five seconds
        // later.
        if (isRecording)
        {
            return;
        }
        
        
        if (isOpenCredit)
        {
            // Credits ignore the highlight. A qualifying shout slides the credits down and
            // restores the main panel when the tween ends.
            if (microphone.loudness < lineSelectVoice || !canSelect)
            {
                return;
            }

            // Resetting the timer keeps the main menu highlight from jumping as soon as the menu
            // returns; the lock keeps the same shout from picking on it.
            curTime = 0f;
            canSelect = false;
            Invoke(nameof(WaitCanSelect), cantSelectTime);
            
            credit.DOLocalMoveY(-1200, 0.5f).SetEase(Ease.InOutBack).OnComplete(() =>
            {
                curTime = 0f;
                isOpenCredit = false;
                mainMenuPanel.SetActive(true);
            });
            
            return;
        }

        // Panel precedence is SFX, then sound, then setting, otherwise main; only the active
        // panel's index advances this frame.
        if (!isOpenSFX)
        {
            if (!isOpenSound)
            {
                if (!isOpenSetting)
                {
                    ChangeSelect();
                    for (int i = 0; i < selectObjMain.Length; i++)
                    {
                        selectObjMain[i].SetActive(false);
                    }

                    // Hiding every highlight and then showing one keeps exactly the indexed item
                    // lit; menuSelectIndex must stay below selectObjMain.Length.
                    selectObjMain[menuSelectIndex].SetActive(true);
                }
                else
                {
                    ChangeSettingSelect();
                    for (int i = 0; i < selectObjSetting.Length; i++)
                    {
                        selectObjSetting[i].SetActive(false);
                    }

                    selectObjSetting[settingSelectIndex].SetActive(true);
                }
            }
            else
            {
                // In the sound panel the chosen slider entry turns red, the back highlight appears
                // at index 2, and UpDown sweeps the chosen slider.
                switch (soundIndex)
                {
                    case 0:
                        selectObjSound[0].GetComponent<Image>().color = Color.red;
                        selectObjSound[1].GetComponent<Image>().color = Color.white;
                        selectObjSound[2].SetActive(false);
                        break;
                    case 1:
                        selectObjSound[0].GetComponent<Image>().color = Color.white;
                        selectObjSound[1].GetComponent<Image>().color = Color.red;
                        selectObjSound[2].SetActive(false);
                        break;
                    case 2:
                        selectObjSound[0].GetComponent<Image>().color = Color.white;
                        selectObjSound[1].GetComponent<Image>().color = Color.white;
                        selectObjSound[2].SetActive(true);
                        break;
                    default:
                        Debug.Log("Default Break");
                        break;
                }

                UpDown();
            }
        }
        else
        {
            if (!isChangeSfx)
            {
                ChangeSfxSelect();
                for (int i = 0; i < selectObjSFX.Length; i++)
                {
                    selectObjSFX[i].SetActive(false);
                }

                selectObjSFX[sfxSelectIndex].SetActive(true);
            }
            else
            {
                ChangeSfx();
            }
        }
        
        // Runs after routing, so a shout acts on the index just advanced this frame.
        SelectWithVoice();
    }

    /// <summary>
    /// Every two seconds this steps to the next loaded clip, wrapping to 0, then shows its name and
    /// plays it once; with three clips the order is 1, 2, 0, 1. clips must be non-empty, as loaded
    /// in SelectWithVoice.
    /// </summary>
    void ChangeSfx()
    {
        curTime += Time.deltaTime;
        if (curTime >= 2f)
        {
            // The index is advanced before playing, so sfxIndex points at the clip just heard when
            // the shout arrives.
            curTime = 0;
            sfxIndex++;
            if (sfxIndex >= clips.Length)
            {
                sfxIndex = 0;
            }
            sfxText.text = clipNames[sfxIndex];
            GetComponent<AudioSource>().clip = clips[sfxIndex];
            GetComponent<AudioSource>().PlayOneShot(clips[sfxIndex]);
        }
    }
    /// <summary>
    /// Advances the main highlight every switchTime seconds and wraps at canSelectType. For
    /// example, with switchTime 1 and four items it visits 0, 1, 2, 3, 0, one step per second.
    /// </summary>
    void ChangeSelect()
    {
        curTime += Time.deltaTime;
        if (curTime >= switchTime)
        {
            curTime = 0;
            menuSelectIndex++;
            if (menuSelectIndex >= canSelectType)
            {
                menuSelectIndex = 0;
            }
        }
    }
    
    void ChangeSettingSelect()
    {
        curTime += Time.deltaTime;
        if (curTime >= switchTime)
        {
            curTime = 0;
            settingSelectIndex++;
            if (settingSelectIndex >= canSelectSettingType)
            {
                settingSelectIndex = 0;
            }
        }
    }

    void ChangeSfxSelect()
    {
        curTime += Time.deltaTime;
        if (curTime >= switchTime)
        {
            curTime = 0;
            sfxSelectIndex++;
            if (sfxSelectIndex >= canSelectSfxType)
            {
                sfxSelectIndex = 0;
            }
        }
    }

    void WaitCanSelect()
    {
        canSelect = true;
    }
    /// <summary>
    /// Acts only on a shout at or above lineSelectVoice while canSelect is set, and locks further
    /// picks for cantSelectTime. It then dispatches on the open panel: scene load, setting, credits
    /// or quit from the main menu; navigation in the setting panel; a volume commit or back in the
    /// sound panel; and slot stepping, clip browsing, recording or back in the SFX panel.
    /// </summary>
    void SelectWithVoice()
    {
        if (microphone.loudness < lineSelectVoice || !canSelect)
        {
            return;
        }

        curTime = 0;
        canSelect = false;
        Invoke(nameof(WaitCanSelect), cantSelectTime);
        if (!isOpenSetting && !isOpenSound && !isOpenSFX)
        {
            switch (menuSelectIndex)
            {
                case 0:
                    Debug.Log("Game Start");
                    SceneManager.LoadScene(1);
                    break;
                case 1:
                    Debug.Log("Setting");
                    mainMenuPanel.SetActive(false);
                    settingMenuPanel.SetActive(true);
                    isOpenSetting = true;
                    break;
                case 2:
                    Debug.Log("Credit");
                    mainMenuPanel.SetActive(false);
                    isOpenCredit = true;
                    // Slides the credits into view; Update's credit branch slides them back out to
                    // -1200.
                    credit.DOLocalMoveY(0, 0.5f).SetEase(Ease.OutBack);
                    break;
                case 3:
                    Debug.Log("Game Out");
                    Application.Quit();
                    break;
                default:
                    Debug.Log("Default");
                    break;
            }
        }
        else if (isOpenSetting && !isOpenSound && !isOpenSFX)
        {
            switch (settingSelectIndex)
            {
                case 0:
                    Debug.Log("Resume");
                    mainMenuPanel.SetActive(true);
                    settingMenuPanel.SetActive(false);
                    isOpenSetting = false;
                    break;
                case 1:
                    Debug.Log("sound volume setting");
                    settingMenuPanel.SetActive(false);
                    isOpenSound = true;
                    soundIndex = 0;
                    soundPanel.SetActive(true);

                    break;
                case 2:
                    settingMenuPanel.SetActive(false);
                    isOpenSFX = true;
                    sfxPanel.SetActive(true);
                    break;
                default:
                    Debug.Log("Default");
                    break;
            }
        }
        else
        {
            if (!isOpenSFX)
            {
                // Index 2 is back; it returns to the setting panel without changing any volume.
                if (soundIndex == 2)
                {
                    settingMenuPanel.SetActive(true);
                    soundPanel.SetActive(false);
                    isOpenSound = false;
                    return;
                }

                // The post-increment sends the current slider's value and then moves on. Starting
                // from 0, the first pick sets channel 0 and highlights 1, and the second sets
                // channel 1 and lands on back.
                SoundManager.instance.ChangeSound(soundIndex, audioSliders[soundIndex++].value);
            }
            else
            {
                if (isChangeSfx)
                {
                    // Stores clip sfxIndex into slot sfxNum in both SoundManager arrays, saves,
                    // and returns to the SFX menu highlight.
                    isChangeSfx = false;
                    SoundManager.instance.sfxClips[sfxNum] = clips[sfxIndex];
                    SoundManager.instance.sfxNums[sfxNum] = sfxIndex;
                    SoundManager.instance.Save();
                    return;
                }
                
                switch (sfxSelectIndex)
                {
                    case 0:
                        ChangeSfxNum(-1);
                        break;
                    case 1:
                        ChangeSfxNum(0);
                        isChangeSfx = true;
                        string soundPath = "AudioClips";
                        // Clips are reloaded on each entry and clipNames is rebuilt, so both
                        // arrays share indexes for ChangeSfx.
                        clips = Resources.LoadAll<AudioClip>(soundPath);
                        clipNames = new string[clips.Length];

                        for (int i = 0; i < clips.Length; i++)
                        {
                            clipNames[i] = clips[i].name;
                        }
                        break;
                    case 2:
                        StartRecordVoice();
                        isRecording = true;
                        break;
                    case 3:
                        settingMenuPanel.SetActive(true);
                        isOpenSFX = false;
                        sfxPanel.SetActive(false);
                        break;
                    default:
                        Debug.Log("Default");
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Ping-pongs the chosen slider between 0 and 1 at soundSpeed per second, so a shout captures
    /// its value at that instant; with soundSpeed 0.5 each sweep takes two seconds. Index 2 has no
    /// slider.
    /// </summary>
    void UpDown()
    {
        if (soundIndex >= 2)
        {
            return;
        }
        if (canUp)
        {
            audioSliders[soundIndex].value += Time.deltaTime * soundSpeed;
            if (audioSliders[soundIndex].value >= 1)
            {
                canUp = false;
            }
        }
        else
        {
            audioSliders[soundIndex].value -= Time.deltaTime * soundSpeed;
            if (audioSliders[soundIndex].value <= 0)
            {
                canUp = true;
            }
        }
    }

    /// <summary>
    /// Moves the slot by x with wraparound and then shows the slot's text. For example, with
    /// sfxLength 5, slot 0 plus -1 becomes 4 and slot 4 plus 1 becomes 0.
    /// </summary>
    void ChangeSfxNum(int x)
    {
        sfxNum += x;
        if (sfxNum >= SoundManager.instance.sfxLength)
        {
            sfxNum = 0;
        }
        else if (sfxNum < 0)
        {
            sfxNum = SoundManager.instance.sfxLength - 1;
        }

        sfxInfo.text = SoundManager.instance.GetSfxText(sfxNum);
    }
    /// <summary>
    /// Records up to five seconds, without looping, from the first microphone device at the output
    /// sample rate, and schedules StopRecordVoice for when that length ends.
    /// </summary>
    public void StartRecordVoice()
    {
        clip = Microphone.Start(Microphone.devices[0], false, 5, AudioSettings.outputSampleRate);
        Invoke("StopRecordVoice", 5f);
    }

    /// <summary>
    /// Ends the take, trims the quiet tail and plays the result. It saves the take under a name
    /// numbered by the count of clips already in Resources/AudioClips, then unlocks the menu.
    /// </summary>
    public void StopRecordVoice()
    {
        Microphone.End(Microphone.devices[0]);

        float threshold = 0.01f;
            
        AudioClip trimmedClip = RemoveSilenceFromEnd(clip, threshold);

        GetComponent<AudioSource>().clip = trimmedClip;
        GetComponent<AudioSource>().PlayOneShot(trimmedClip);
        int length = Resources.LoadAll<AudioClip>("AudioClips").Length;
        SavWav.Save("AudioClips"+length, trimmedClip, false);
        isRecording = false;
        microphone.MicrophoneToAudioClip();
    }
    
    /// <summary>
    /// Scans backward from the last interleaved sample past those below threshold, then copies the
    /// rest into a new clip with the same channels and frequency. For example, 2 channels with the
    /// last loud sample at index 1499 keeps 1500 samples, which is 750 frames.
    /// </summary>
    AudioClip RemoveSilenceFromEnd(AudioClip originalClip, float threshold)
    {
        float[] samples = new float[originalClip.samples * originalClip.channels];
        originalClip.GetData(samples, 0);

        int endIndex = samples.Length - 1;
        // If every sample is below threshold, endIndex ends at -1 and one frame is kept, as a clip
        // cannot be empty.
        while (endIndex >= 0 && Mathf.Abs(samples[endIndex]) < threshold)
        {
            endIndex--;
        }

        int newLength = System.Math.Max(endIndex + 1, originalClip.channels);
        float[] newSamples = new float[newLength];
        System.Array.Copy(samples, newSamples, newLength);

        AudioClip newClip = AudioClip.Create(originalClip.name + "_NoSilence", newLength / originalClip.channels, originalClip.channels, originalClip.frequency, false);
        newClip.SetData(newSamples, 0);

        return newClip;
    }
}
