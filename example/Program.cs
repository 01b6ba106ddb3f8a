/*
 * Runs the game as a text loop: it seeds and starts the title scene, then reads one command per
 * line, sets keys and mouse motion from it, steps the engine that many frames and prints a status
 * line. Game.Start must come first, as it registers the scenes and resets the clock and quit flag.
 * Run fills the static Input state, and Frames empties it after the frames.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// The optional first argument is the seed, so a run can be repeated; a non-numeric one makes
// int.Parse throw.
Game.Start(args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount);
Console.WriteLine(Game.Status());
for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
    Console.WriteLine(Game.Run(line) ? Game.Status() : "unknown command: " + line);

/// <summary>Starts the game and runs the typed commands as frames.</summary>
public static class Game
{
    public static void Start(int seed)
    {
        Scenes.Register();
        UnityEngine.Random.InitState(seed);
        // Set before any parsing, so "look 0.5 1" reads the dot as a decimal point on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Time.frameCount = 0;
        Engine.quit = false;
        SceneManager.Load("Title");
    }

    /// <summary>w, a, s, d or a mix [frames]; look DX DY; click; esc; wait N. False when unknown.</summary>
    public static bool Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        if (words.Length == 3 && words[0] == "look" && float.TryParse(words[1], out Input.mouseX)
            && float.TryParse(words[2], out Input.mouseY))
            Frames(1);
        else if (words.Length == 1 && words[0] == "click")
        {
            Input.released.Add(KeyCode.Mouse0);
            Frames(1);
        }
        else if (words.Length == 1 && words[0] == "esc")
        {
            Input.held.Add(KeyCode.Escape);
            Frames(1);
        }
        else if (words.Length == 2 && words[0] == "wait" && int.TryParse(words[1], out frames))
            Frames(frames);
        else if (words.Length is 1 or 2 && words[0].All("wasd".Contains) && (words.Length == 1 || int.TryParse(words[1], out frames)))
        {
            // Each letter holds its key for every frame of the command, so "wd 5" holds W and D
            // for five frames. Upper-case letters fail the "wasd" test above and are unknown.
            foreach (char key in words[0])
                Input.held.Add(Enum.Parse<KeyCode>(key.ToString(), true));
            Frames(frames);
        }
        else
        {
            // A "look" whose DX parsed but DY did not has already set Input.mouseX.
            Input.mouseX = Input.mouseY = 0f;
            return false;
        }
        return true;
    }

    static void Frames(int count)
    {
        // A count of 0 or less runs no frame but still clears the input.
        for (int i = 0; i < count && !Engine.quit; i++)
            Engine.Frame();
        Input.held.Clear();
        Input.released.Clear();
        Input.mouseX = Input.mouseY = 0f;
    }

    /// <summary>One line of what the running scene shows, read from its objects.</summary>
    public static string Status()
    {
        string status = $"{SceneManager.current} t={Time.time:F2}";
        if (SceneManager.current != "PizzaGuy")
            return status;
        PeoplePizzaControl player = Scenes.player;
        Transform body = player.transform;
        // Prefabs are taken out of Engine.objects, so the drunk template is not counted.
        GameObject[] drunks = Engine.objects.Where(o => o.tag == "DrunkAss").ToArray();
        AudioSource sound = player.audioSource;
        return status
            + $" pos={Show(body.position)} yaw={body.localEulerAngles.y:F0} cash={player.numCash.text} sold={player.numPizza.text}"
            + $" carried={player.pizzasLeft.Count + player.pizzasright.Count} drunks={drunks.Length}"
            + $" nearest={(drunks.Length == 0 ? "-" : drunks.Min(d => (d.transform.position - body.position).magnitude).ToString("F1"))}"
            + $" taunting={drunks.Count(d => d.GetComponent<AudioSource>().isPlaying)} pile={Scenes.pile.material.name}"
            + $" sound={(sound.isPlaying ? sound.clip.name : "-")} light={Show(Scenes.partyLight.color)} shadow={Show(Shader.GetGlobalColor("_ShadowCol"))}";
    }

    static string Show(Vector3 v) => $"({v.x:F2},{v.y:F2},{v.z:F2})";
    static string Show(Color c) => $"({c.r:F2},{c.g:F2},{c.b:F2})";
}
