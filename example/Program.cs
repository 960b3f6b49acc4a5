/*
 * Reads commands from standard input until end of input and applies each one to a scene built once
 * at start. After each command that runs, it prints one status line. Each line is split into at
 * most three words, and the first word picks the action. A parse error or an unknown name prints
 * Unknown with the line instead of a status. For click, the code finds a type in the game's
 * assembly, a public instance method on that type and an object of that type, inactive ones
 * included, then invokes the method.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part: builds the scene, then runs frames, keys, button clicks and the volume slider as
/// standard input says, one command a line, printing the game's status after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameScene scene = GameScene.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A limit of 3 keeps the rest of the line whole as the third word, so "click T.M a b"
            // passes "a b" as one argument.
            string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            // One thrown inside an invoked game method arrives wrapped in
            // TargetInvocationException, is not caught, and ends the program.
            try
            {
                Run(scene, words);
                Console.WriteLine(Status(scene));
            }
            catch (Exception e) when (!(e is TargetInvocationException))
            {
                Console.WriteLine("Unknown: " + line);
            }
        }
    }

    static void Run(GameScene scene, string[] words)
    {
        switch (words[0])
        {
            case "frames":
                Engine.Frames(int.Parse(words[1]));
                break;
            case "down":
                Input.Press(Enum.Parse<KeyCode>(words[1]));
                break;
            case "up":
                Input.Release(Enum.Parse<KeyCode>(words[1]));
                break;
            case "slide":
                // The value is set first and SetVolume is then called directly, so Settings reads
                // the new value. Invariant culture makes 0.5 parse the same way in every locale.
                scene.Settings.VolumeSlider.value = float.Parse(words[1], CultureInfo.InvariantCulture);
                scene.Settings.SetVolume();
                break;
            case "click":
                string[] target = words[1].Split('.');
                Type type = typeof(Ninja).Assembly.GetType(target[0]) ?? throw new ArgumentException(target[0]);
                MethodInfo method = type.GetMethod(target[1], BindingFlags.Public | BindingFlags.Instance) ?? throw new ArgumentException(target[1]);
                object component = UnityEngine.Object.FindObjectOfType(type, true) ?? throw new ArgumentException(target[0]);
                // A one-parameter method gets the third word, or an empty string when there is
                // none. Null fits only parameterless methods, so any other count fails and prints
                // Unknown.
                method.Invoke(component, method.GetParameters().Length == 1 ? new object[] { words.ElementAtOrDefault(2) ?? "" } : null);
                break;
            default:
                throw new ArgumentException(words[0]);
        }
    }

    static string Status(GameScene scene)
    {
        Ninja ninja = scene.Ninja;
        // Windows are listed in this fixed order, and only those whose own object is active
        // appear.
        string windows = string.Join(",", new MonoBehaviour[] { scene.MainMenu, scene.Settings, scene.Tutorial, scene.LeaderBoard, scene.CreditsWindow }
            .Where(w => w.gameObject.activeSelf).Select(w => w.name));
        return string.Format(CultureInfo.InvariantCulture,
            "{0} pos={1} vel={2} alive={3} score={4} {5} stars={6} windows=[{7}] volume={8:F2}",
            Globals.GameState, ninja.transform.position, ninja.Rigidbody.velocity, ninja.Alive, scene.Hud.ScoreLabel.text,
            scene.Hud.MultiplierLabel.text, Globals.StarsToDisplay, windows, AudioListener.volume);
    }
}
