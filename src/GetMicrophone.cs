using UnityEngine;

/// <summary>
/// Keeps a looping recording of the first microphone and turns its latest samples into loudness
/// every frame.
/// </summary>
public class GetMicrophone : MonoBehaviour
{
    [SerializeField] private int sampleWindow;
    [SerializeField] private float loudnessSensibility;
    [SerializeField] private float threshold;
    private AudioClip microphoneClip;

    public float loudness;

    void Start()
    {
        MicrophoneToAudioClip();
    }

    void Update()
    {
        loudness = GetLoudnessFromMicrophone() * loudnessSensibility;
        if (loudness < threshold)
        {
            loudness = 0;
        }
    }

    public void MicrophoneToAudioClip()
    {
        microphoneClip = Microphone.Start(Microphone.devices[0], true, 20, AudioSettings.outputSampleRate);
    }

    /// <summary>
    /// The mean absolute value of the last sampleWindow samples before the recording position; 0
    /// until that many samples are there.
    /// </summary>
    float GetLoudnessFromMicrophone()
    {
        int startPosition = Microphone.GetPosition(Microphone.devices[0]) - sampleWindow;
        if (startPosition < 0)
        {
            return 0;
        }

        float[] waveData = new float[sampleWindow];
        microphoneClip.GetData(waveData, startPosition);

        float totalLoudness = 0;
        for (int i = 0; i < sampleWindow; i++)
        {
            totalLoudness += Mathf.Abs(waveData[i]);
        }

        return totalLoudness / sampleWindow;
    }
}
