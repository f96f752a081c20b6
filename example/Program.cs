// Plays Unity's part: the microphone hears the given WAV file, scene 0 (the menu) is loaded, and
// frames run until Application.Quit or until the given seconds have passed.
// Usage: dotnet run --project example -- voice.wav [seconds]
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

if (args.Length < 1)
{
    System.Console.WriteLine("Usage: dotnet run --project example -- voice.wav [seconds]");
    return 1;
}

Microphone.Hear(args[0]);
Scenes.Register();
SceneManager.LoadScene(0);
Engine.Run(args.Length > 1 ? double.Parse(args[1], CultureInfo.InvariantCulture) : 60);
return 0;
