// The host's commands: each typed line is carried out, then one frame runs.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives the game from text commands. Launch resets the engine, registers the scene builders,
/// binds PlayerPrefs to the file and requests MainScene, which the following Engine.Frame then
/// builds, wakes and starts. Run acts on the word before the first space and then runs one more
/// frame, so "wait" loops one frame fewer than its seconds times 60: "wait 0.5" rounds to 30, loops
/// 29 times, and the closing frame makes 30. "tap" sends MouseDown to the scripts on the first
/// object with that name. Any other command goes to Press, which prefers a named Button's onClick
/// over a public parameterless script method declared outside MonoBehaviour's assembly.
/// </summary>
public static class Host
{
    /// <summary>Registers the scenes, keeps PlayerPrefs in prefsFile (null: memory only) and loads the menu.</summary>
    public static void Launch(string prefsFile)
    {
        Engine.Reset();
        Scenes.Register();
        PlayerPrefs.UseFile(prefsFile);
        SceneManager.LoadScene("MainScene");
        Engine.Frame();
    }

    public static void Run(string command)
    {
        var words = command.Split(' ', 2);
        if (words[0] == "wait")
        {
            var frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60);
            for (int i = 1; i < frames; i++) Engine.Frame();
        }
        else if (words[0] == "show")
            Console.Write(Show());
        else if (words[0] == "tap")
            foreach (var script in GameObject.Find(words[1]).components.OfType<MonoBehaviour>()) Engine.Send(script, "MouseDown");
        else
            Press(command);
        Engine.Frame();
    }

    /// <summary>Presses the Button of that name, else calls that public method on the first script that has it.</summary>
    static void Press(string name)
    {
        var button = GameObject.Find(name)?.GetComponent<Button>();
        if (button != null)
        {
            button.onClick.Invoke();
            return;
        }
        foreach (var script in Engine.SceneComponents().OfType<MonoBehaviour>().ToList())
        {
            var method = script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public, Type.EmptyTypes);
            if (method != null && method.DeclaringType.Assembly != typeof(MonoBehaviour).Assembly)
            {
                Engine.Send(script, name);
                return;
            }
        }
        Console.WriteLine("unknown command: " + name);
    }

    public static string Show()
    {
        var shown = new StringBuilder("scene " + SceneManager.GetActiveScene().name + ", time scale " + Time.timeScale + "\n");
        foreach (var part in Engine.SceneComponents())
        {
            if (part is Canvas canvas) shown.Append("canvas " + part.name + (canvas.enabled ? " on" : " off") + "\n");
            if (part is Text text) shown.Append(part.name + " = " + text.text.Replace("\r\n", " / ") + (text.enabled ? "" : "  (hidden)") + "\n");
            if (part is Image image) shown.Append(part.name + " image " + (image.sprite == null ? "none" : image.sprite.name) + "\n");
            if (part is AudioSource audio) shown.Append(part.name + " audio " + (audio.isPlaying ? "playing" : "stopped") + ", pitch " + audio.pitch + "\n");
            if (part is Renderer renderer) shown.Append(part.name + " material " + renderer.material.name + "\n");
        }
        return shown.ToString();
    }
}
