/*
 * Reads text commands from the console and turns each into a simulated input on the running game.
 * After each command it advances the engine by one frame. Boot resets the engine, registers the
 * scene builders and loads Preload before any command is read. Quit sends the app-pause message
 * and writes PlayerPrefs. All state lives in the static Engine, SceneManager and the game's
 * singletons, so one game runs per process.
 */
using System;
using System.Globalization;
using System.Linq;
using HedgehogTeam.EasyTouch;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does the engine player's part: starts the game at the Preload scene, runs the frame loop and
/// turns typed commands into touches, button presses, key presses and app pauses.
/// </summary>
public static class Player
{
    const string Help = "commands: show | click NAME | tap N | drag N M | wait S | key K | pause S | quit";

    public static void Main()
    {
        Boot();
        string line;
        // Input stops when the engine asks to quit, when standard input ends, or when "quit" is
        // typed; Quit runs in every case.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            Run(line);
        Quit();
    }

    /// <summary>A new engine, its PlayerPrefs kept in the given file (by default playerprefs.json).</summary>
    public static void Boot(string prefsFile = null)
    {
        Engine.Reset();
        if (prefsFile != null) PlayerPrefs.FilePath = prefsFile;
        Scenes.Register();
        // Each scene change renames the cloned shop and achievement buttons, so the click command
        // can reach them by name.
        SceneManager.activeSceneChanged += (from, to) => Scenes.NameCopies();
        SceneManager.LoadScene("Preload");
        Engine.Step();
        Engine.Step();
    }

    /// <summary>Leaving the app: it goes to the background and PlayerPrefs are written.</summary>
    public static void Quit()
    {
        Engine.Broadcast("OnApplicationPause", true);
        PlayerPrefs.Save();
    }

    /// <summary>Runs one command, then one frame (wait runs its seconds of frames).</summary>
    public static void Run(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // The rest of the line after the command word, trimmed, is kept whole, so a button name is
        // matched as typed, inner spaces included.
        var rest = line.Trim().Substring(words[0].Length).Trim();
        try
        {
            switch (words[0])
            {
                case "show": Show(); break;
                case "click": Click(rest); break;
                // A tap is a drag onto the same tile, and Touch skips the move in that case.
                case "tap": Touch(int.Parse(words[1]), int.Parse(words[1])); break;
                case "drag": Touch(int.Parse(words[1]), int.Parse(words[2])); break;
                case "wait":
                    // With N = round(seconds / FrameTime), the loop steps N-1 frames and the step
                    // after the switch makes N. N of 1 or less steps nothing here. A quit request
                    // also stops it early.
                    for (int i = (int)Math.Round(Seconds(words[1]) / Engine.FrameTime); i > 1 && !Engine.QuitRequested; i--) Engine.Step();
                    break;
                // Key names are matched ignoring case, and an unknown name throws
                // ArgumentException, which prints the help.
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
                case "pause": Engine.Pause(Seconds(words[1])); break;
                // An unknown command prints the help and returns before the frame step, so no
                // frame passes.
                default: Console.WriteLine(Help); return;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            Console.WriteLine(Help);
            return;
        }
        catch (Exception e)
        {
            Debug.LogError(e.GetType().Name + " in " + words[0] + ": " + e.Message);
        }
        Engine.Step();
    }

    /// <summary>
    /// InvariantCulture makes "0.5" parse the same under any system locale.
    /// </summary>
    static float Seconds(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    static void Show()
    {
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        // Only enabled texts with content are listed; a text is marked dimmed when its nearest
        // CanvasGroup is partly transparent.
        foreach (var text in Object.FindObjectsOfType<TextMeshProUGUI>().Where(t => t.enabled && t.text != ""))
        {
            var group = text.GetComponentInParent<CanvasGroup>();
            Console.WriteLine("  " + text.name + ": " + text.text.Replace("\n", " / ") + (group != null && group.alpha < 1 ? " (dimmed)" : ""));
        }
        foreach (var button in Object.FindObjectsOfType<Button>().Where(b => b.enabled))
            Console.WriteLine("  [" + button.name + "]" + (button.interactable ? "" : " (can't be pressed)"));
        // The board is listed only in the Case scene, and only for tiles that are active.
        if (GroundManager.Instance == null || SceneManager.GetActiveScene().name != "Case") return;
        Console.WriteLine("Board:");
        foreach (var tile in GroundManager.Instance.Tiles.Where(t => t.gameObject.activeInHierarchy))
        {
            var on = tile.GetOccupied();
            var box = on as Box;
            // Tile numbers are right-aligned to two places. A box's Tier is zero-based, so Tier 0
            // prints as level 1.
            Console.WriteLine(string.Format("  {0,2}: {1}", tile.Number,
                on is Weapon w ? w.WeaponNameText.text + " (earns " + w.IncomeText.text + ")"
                : box != null ? (box.IsMystery ? "mystery crate" : "crate of level " + (box.Tier + 1))
                : "empty"));
        }
    }

    static void Click(string name)
    {
        // The first enabled button with exactly this name is used, and a disabled one counts as
        // absent.
        var button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.enabled);
        if (button == null) Console.WriteLine("No button " + name + " on screen");
        else if (!button.interactable) Console.WriteLine(name + " can't be pressed");
        else button.onClick.Invoke();
    }

    /// <summary>
    /// A finger goes down on tile from's place, moves to tile to's and lifts; it picks a weapon or a
    /// crate before the tile.
    /// </summary>
    static void Touch(int from, int to)
    {
        var start = Place(from);
        var end = Place(to);
        // Place has already printed why when a tile is missing, so the touch is dropped.
        if (start == null || end == null) return;
        var world = start.transform.position;
        // A radius-0 circle tests the tile's centre point. A weapon or box there is picked first,
        // and the tile itself only if neither is found.
        var picked = Physics2D.OverlapCircle(world, 0, (1 << Scenes.WeaponLayer) | (1 << Scenes.BoxLayer))
            ?? Physics2D.OverlapCircle(world, 0, 1 << Scenes.TileLayer);
        // Screen positions come from the main camera, which BuildCase places as a child of
        // CameraControl.
        var gesture = new Gesture { fingerIndex = 0, position = Camera.main.WorldToScreenPoint(world), pickedObject = picked?.gameObject };
        EasyTouch.RaiseTouchStart(gesture);
        if (from != to)
        {
            // The same gesture object is reused, so the touch-up is raised at the end tile's
            // position after a drag and at the start tile after a tap.
            gesture.position = Camera.main.WorldToScreenPoint(end.transform.position);
            EasyTouch.RaiseTouchDown(gesture);
        }
        EasyTouch.RaiseTouchUp(gesture);
    }

    static Tile Place(int number)
    {
        var tile = GroundManager.Instance == null ? null : GroundManager.Instance.TileByNumber(number);
        // An inactive tile gets the message too, though it is still returned.
        if (tile == null || !tile.gameObject.activeInHierarchy) Console.WriteLine("No tile " + number + " on the board");
        return tile;
    }
}
