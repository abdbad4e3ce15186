/*
 * Runs the game without graphics as a text console. Main loads the Scene, runs one frame, prints
 * the screen, then passes each input line to Run until input ends or "quit" is typed, and calls
 * Engine.Quit last. Run hands the words to Apply, which acts on the scene as a click or a menu
 * pick would, then advances simulated frames and renders the result with Show. Show only reads the
 * scene's objects and the GameController's public fields, so it reports whatever state the scripts
 * left behind.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// Plays the engine's part: loads the scene, takes typed commands in place of clicks, runs frames in
// simulated time and prints what the screen shows.
public static class Program
{
    public static void Main()
    {
        var scene = Scene.Load();
        // This first frame gives the behaviours that are active at load their OnEnable, Start and
        // first Update before anything is printed.
        Engine.Frame();
        Console.Write(Show(scene));
        string line;
        // The loop stops when ReadLine gives null at the end of input, or on a line that reads
        // "quit" once trimmed.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.Write(Run(scene, line));
        }
        Engine.Quit();
    }

    // Carries out one command; returns the screen after it, and again once the game has gone on by itself.
    public static string Run(Scene scene, string line)
    {
        // Empty entries are dropped, so "click  4" is still two words. A blank line gives no
        // words, and Run returns an empty string without running a frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        // Every error branch in Apply returns before it changes anything, so a rejected command
        // leaves the scene and the clock as they were.
        string error = Apply(scene, words);
        if (error != null)
        {
            return error + "\n";
        }
        // "wait" has already run its own frames inside Apply. Every other command gets exactly one
        // frame, so the scripts react to it before the screen is read.
        if (words[0] != "wait")
        {
            Engine.Frame();
        }
        string screen = "> " + line.Trim() + "\n" + Show(scene);
        // While the computer is thinking or an end fade is running, frames run until that settles.
        // A second screen is then appended, so one command can print both the player's move and
        // the computer's reply.
        if (Busy(scene))
        {
            while (Busy(scene))
            {
                Engine.Frame();
            }
            // One more frame runs after Busy turns false, so behaviours switched on in the last
            // busy frame get the Sync, Start and Update of a frame before the screen is drawn.
            Engine.Frame();
            screen += "> (the game goes on)\n" + Show(scene);
        }
        return screen;
    }

    // Does what the command does in the scene; returns a line saying what is wrong instead, if anything is.
    private static string Apply(Scene scene, string[] words)
    {
        // A word that does not parse with the invariant culture becomes NaN. NaN fails every
        // comparison below, so any guard that checks a range rejects it.
        float[] numbers = words.Skip(1).Select(word => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
        // Whole needs exactly count numbers, each a whole number from 0 to max. For example,
        // "click 16.5" fails because 16.5 != 16, and "click 17" fails the max, so both reach the
        // usage line.
        bool Whole(int count, float max) => numbers.Length == count && numbers.All(n => n >= 0 && n <= max && n == (int)n);
        switch (words[0])
        {
            // Each guarded case comes before the unguarded case with the same word. That second
            // case catches every argument the guard rejected and returns the usage text instead of
            // acting.
            case "difficulty" when Whole(1, 2): scene.Difficulty.value = (int)numbers[0]; break;
            case "difficulty": return "difficulty N: N is 0 (Easy), 1 (Medium) or 2 (Hard)";
            // The top value comes from the PlayerColours count. With Scene's two schemes, only 0
            // and 1 are accepted.
            case "colours" when Whole(1, scene.Controller.PlayerColours.Count - 1): scene.Colours.value = (int)numbers[0]; break;
            case "colours": return "colours N: N is 0 to " + (scene.Controller.PlayerColours.Count - 1);
            // 16 is the last index of the 17 spaces Scene creates. Button.Click does nothing on a
            // space that is not interactable, yet the command still counts as done.
            case "click" when Whole(1, 16): scene.Spaces[(int)numbers[0]].Click(); break;
            case "click": return "click N: N is a board space from 0 to 16";
            case "volume" when numbers.Length == 1 && numbers[0] >= 0 && numbers[0] <= 1: scene.Volume.value = numbers[0]; break;
            case "volume": return "volume V: V is from 0 to 1";
            // Whole already requires two whole numbers of 0 or more. The extra check rules out 0,
            // so a size of 1 by 1 is the smallest accepted.
            case "resize" when Whole(2, int.MaxValue) && numbers.All(n => n > 0):
                UnityEngine.Screen.width = (int)numbers[0];
                UnityEngine.Screen.height = (int)numbers[1];
                break;
            case "resize": return "resize W H: W and H are whole numbers above 0";
            // Engine.Run steps whole frames until the clock reaches now plus S, so "wait 0" runs
            // no frame at all.
            case "wait" when numbers.Length == 1 && numbers[0] >= 0: Engine.Run(numbers[0]); break;
            case "wait": return "wait S: S is a number of seconds, 0 or more";
            // The guard covers all seven words. Each of them given with an argument is rejected
            // here, before reaching its own case below.
            case "play" or "mode" or "menu" or "mute" or "instructions" or "next" or "prev" when words.Length > 1:
                return words[0] + " takes no number";
            case "play":
                scene.InstructionsPanel.SetActive(false);
                // Switching Game off and on again drops its behaviours' coroutines through
                // Engine.Sync, then gives them OnEnable again. This restarts the game even in the
                // middle of one.
                scene.Game.SetActive(false);
                scene.Game.SetActive(true);
                break;
            case "mode": scene.ModeButton.Click(); break;
            case "menu":
                // While Game is inactive, its behaviours get no Update, and Show prints no board.
                scene.Game.SetActive(false);
                scene.InstructionsPanel.SetActive(false);
                break;
            case "mute": scene.MuteButton.Click(); break;
            case "instructions": scene.InstructionsPanel.SetActive(true); break;
            case "next": scene.NextButton.Click(); break;
            case "prev": scene.PrevButton.Click(); break;
            default: return "Unknown command: " + words[0] + " (the README lists the commands)";
        }
        // Null tells Run that the command was carried out.
        return null;
    }

    // The computer is moving, or a win or lose fade is under way.
    private static bool Busy(Scene scene)
    {
        var controller = scene.Controller;
        // The end-fade case lasts from the moment the controller sets endGame until either the Win
        // or the Lose panel appears.
        return scene.Game.activeInHierarchy && (controller.computerThinkingStuff.activeSelf || (controller.endGame && !controller.Win.activeSelf && !controller.Lose.activeSelf));
    }

    public static string Show(Scene scene)
    {
        var controller = scene.Controller;
        var screen = new StringBuilder();
        // Difficulty.value indexes DifficultyNames, so it must stay between 0 and 2, as Apply
        // enforces.
        screen.AppendLine($"  menu: difficulty {Scene.DifficultyNames[scene.Difficulty.value]}, colour scheme {scene.Colours.value} (you {Hex(controller.PlayerColours[scene.Colours.value])}, computer {Hex(controller.ComputerColours[scene.Colours.value])})");
        if (scene.Game.activeInHierarchy)
        {
            screen.AppendLine($"  board, scale {scene.Board.localScale.x:0.000} (* clickable; you, cpu: counters; #you, #cpu: blocks; . empty):");
            // Columns 0, 2 and 4 hold 3 spaces set half a space lower than the 4 of columns 1 and 3.
            for (int row = 0; row < 7; row++)
            {
                screen.Append("   ");
                for (int column = 0; column < 5; column++)
                {
                    // Odd columns hold 4 spaces on even rows (y = row / 2, from 0 to 3). Even
                    // columns hold 3 spaces on odd rows (y = (row - 1) / 2, from 0 to 2). For
                    // example, row 3, column 0 gives y = 1.
                    int y = column % 2 == 1 ? row / 2 : (row - 1) / 2;
                    bool here = column % 2 == 1 ? row % 2 == 0 : row % 2 == 1;
                    // Nine blanks match one cell from Space: 2 digits, a click mark and a 6-wide
                    // mark.
                    screen.Append(here ? Space(scene, controller.GetValueOfX(column) + y) : new string(' ', 9));
                }
                screen.AppendLine();
            }
        }
        // Texts keeps the order in which Scene created them, and only those active in the
        // hierarchy are printed.
        foreach (var (label, text) in scene.Texts.Where(shown => shown.text.gameObject.activeInHierarchy))
        {
            screen.AppendLine($"  {label} [{text.fontSize}]: {text.text}");
        }
        if (scene.InstructionsPanel.activeInHierarchy)
        {
            var instructions = scene.Instructions;
            // The page is the current text's index in InstructionsSet plus one. A text that is not
            // in the set prints as page 0.
            screen.AppendLine($"  instructions page {instructions.InstructionsSet.IndexOf(instructions.InstructionsTextCurrent.text) + 1} of {instructions.InstructionsSet.Count}, icon {instructions.icon.sprite?.name}");
        }
        if (controller.Mist.gameObject.activeInHierarchy)
        {
            screen.AppendLine($"  mist shows, alpha {controller.Mist.color.a:0.00}");
        }
        screen.AppendLine($"  music: volume {scene.Music.volume:0.00}, {(scene.Music.isPlaying ? "playing" : "paused")}, pitch {scene.Music.pitch:0.000}, icon {scene.MuteIcon.sprite?.name}, slider {scene.Volume.value:0.00}");
        if (scene.Pulsing.gameObject.activeInHierarchy)
        {
            screen.AppendLine($"  pulse scale {scene.Pulsing.localScale.x:0.000}");
        }
        return screen.ToString();
    }

    private static string Space(Scene scene, int number)
    {
        var space = scene.Spaces[number];
        var counter = space.transform.Find("Counter").gameObject;
        var image = counter.GetComponent<Image>();
        // Any counter colour other than PlayerColor is reported as the computer's.
        string owner = image.color.Equals(scene.Controller.PlayerColor) ? "you" : "cpu";
        // An inactive Counter child shows ".". A Block sprite prefixes the owner with "#", so " 4
        // #cpu" marks a computer block.
        string mark = !counter.activeSelf ? "." : image.sprite == scene.Controller.Block ? "#" + owner : owner;
        return $"{number,2}{(space.interactable ? "*" : " ")}{mark,-6}";
    }

    /// <summary>
    /// Channels are truncated, not rounded. For example, (0.2, 0.4, 1) gives 51, 102 and 255, which
    /// prints "#3366FF".
    /// </summary>
    private static string Hex(Color colour) => $"#{(int)(colour.r * 255):X2}{(int)(colour.g * 255):X2}{(int)(colour.b * 255):X2}";
}
