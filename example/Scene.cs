/*
 * Builds, in code, the object tree that the game scripts need, and returns it as a Scene whose
 * fields are the handles Program and the tests drive and read. Load resets the engine, then
 * creates the menu dropdowns and music, the Game subtree (controller, 17-space board, mode button,
 * status texts, hidden panels and hints), the audio controls and the instructions panel. Along the
 * way it assigns each script field and wires each button's onClick or slider's onValueChanged to
 * its handler. The Game and Instructions subtrees start inactive, so their behaviours get no
 * OnEnable or Start until a command activates them. Every text made through Text is also recorded
 * in Texts with a label, which is how Show names what it prints.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The scene that the scripts expect, built in its plainest working form: the objects, the scripts' fields
// and the buttons wired to their handlers, as the engine would load them.
public class Scene
{
    /// <summary>
    /// Indexed by Difficulty.value, so the order must match the dropdown's values 0, 1 and 2.
    /// </summary>
    public static readonly string[] DifficultyNames = { "Easy", "Medium", "Hard" };

    public GameObject Game, InstructionsPanel;
    public GameController Controller;
    public InstructionsControl Instructions;
    public TMP_Dropdown Difficulty, Colours;
    public List<Button> Spaces = new List<Button>();
    public Button ModeButton, MuteButton, NextButton, PrevButton;
    public Slider Volume;
    public AudioSource Music;
    public Image MuteIcon;
    public Transform Board, Pulsing;
    /// <summary>
    /// Filled only by Text, in creation order. Show prints these labels and fontSize values, and
    /// the tests match them.
    /// </summary>
    public List<(string label, TextMeshProUGUI text)> Texts = new List<(string, TextMeshProUGUI)>();

    public static Scene Load()
    {
        // Reset clears every object, behaviour, coroutine and PlayerPrefs key, so loading a second
        // scene does not run alongside the first.
        Engine.Reset();
        var scene = new Scene();
        var canvas = new GameObject("Canvas");

        var menu = new GameObject("Menu", canvas);
        scene.Difficulty = new GameObject("Difficulty", menu).AddComponent<TMP_Dropdown>();
        // The game opens on Medium, index 1.
        scene.Difficulty.value = 1;
        scene.Colours = new GameObject("ColourScheme", menu).AddComponent<TMP_Dropdown>();
        scene.Music = new GameObject("Music", canvas).AddComponent<AudioSource>();

        // Game is created inactive, so the controller, board scaling and pulse under it stay out
        // of the frame loop until "play" activates Game.
        scene.Game = new GameObject("Game", canvas, false);
        var controller = scene.Controller = new GameObject("GameController", scene.Game).AddComponent<GameController>();
        controller.Difficulty = scene.Difficulty;
        controller.colourScheme = scene.Colours;
        // Player and computer colours are paired by index through the Colours dropdown. Both lists
        // need the same count, because Show reads both at the same index.
        controller.PlayerColours = new List<Color> { new Color(0.2f, 0.4f, 1, 1), new Color(0.1f, 0.7f, 0.3f, 1) };
        controller.ComputerColours = new List<Color> { new Color(0.9f, 0.2f, 0.2f, 1), new Color(1, 0.6f, 0, 1) };
        controller.SurroundedLoop = scene.Music;
        controller.Counter = new Sprite { name = "Counter" };
        controller.Block = new Sprite { name = "Block" };
        // These lists are given empty rather than left null.
        controller.PlaceStartColor = new List<Color>();
        controller.done = new List<bool>();

        var board = new GameObject("Board", scene.Game);
        scene.Board = board.transform;
        var scale = board.AddComponent<ScaleBoard>();
        // JobTests expects these values to give a scale of (1000 - 50 - 50) / 1000 = 0.9 in a 1000
        // by 1000 window, and (1080 - 200 - 100) / 700 ≈ 1.114 at 1920 by 1080.
        scale.paddingLeft = scale.paddingRight = 50;
        scale.paddingTop = 200;
        scale.paddingBotttom = 100;
        scale.defaltWidth = 1000;
        scale.defaltHeight = 700;
        controller.placeReferences = new List<GameObject>();
        // Space n sits at index n in both placeReferences and Spaces, which is why "click n" in
        // Program reaches the space the controller knows as n.
        for (int n = 0; n < 17; n++)
        {
            var space = new GameObject("Space" + n, board);
            space.AddComponent<Image>().color = new Color(0.85f, 0.85f, 0.8f, 1);
            var button = space.AddComponent<Button>();
            // Each space's button calls the OnClick of the SpaceScript on that same space.
            button.onClick = space.AddComponent<SpaceScript>().OnClick;
            // The Counter child starts inactive, so every space prints as empty until a script
            // activates it. Program.Space finds it by the name "Counter".
            new GameObject("Counter", space, false).AddComponent<Image>();
            controller.placeReferences.Add(space);
            scene.Spaces.Add(button);
        }

        var mode = new GameObject("ModeButton", scene.Game);
        scene.ModeButton = mode.AddComponent<Button>();
        scene.ModeButton.onClick = controller.SwitchMode;
        var pulse = mode.AddComponent<Pulse>();
        // JobTests expects the mode button's scale to swing between minsize - amount and minsize +
        // amount, that is 0.9 to 1.1.
        pulse.speed = 0.05f;
        pulse.amount = 0.1f;
        pulse.minsize = 1;
        scene.Pulsing = mode.transform;
        // Both mode texts sit on the mode button itself, so the pulse scales them with it.
        controller.buttonTextIn = scene.Text("mode", mode);
        controller.buttonTextOut = scene.Text("mode button", mode);
        controller.PlayerInfo = scene.Text("you", scene.Game);
        controller.ComputerInfo = scene.Text("computer", scene.Game);

        // These panels start inactive. Program.Busy reads activeSelf on computerThinkingStuff, Win
        // and Lose to decide whether the game is still moving on.
        controller.MustChange = new GameObject("MustChange", scene.Game, false);
        controller.ErrorToChange = scene.Text("forced switch", controller.MustChange);
        controller.computerThinkingStuff = new GameObject("ComputerThinking", scene.Game, false);
        controller.computerThinking = scene.Text("thinking", controller.computerThinkingStuff);
        controller.Win = new GameObject("Win", scene.Game, false);
        // Only the Win and Lose objects are handed to the controller. Their texts are fixed here
        // and shown whenever the panel is active.
        scene.Text("win panel", controller.Win, "You win! The computer's counter is trapped.");
        controller.Lose = new GameObject("Lose", scene.Game, false);
        scene.Text("lose panel", controller.Lose, "You lose! Your counter is trapped.");
        controller.Mist = new GameObject("Mist", scene.Game, false).AddComponent<Image>();
        // The mist starts fully transparent.
        controller.Mist.color = new Color(0, 0, 0, 0);

        controller.InstructionsGameObject = new List<GameObject>();
        // Hints are added in this order, and JobTests checks which of the four are shown by their
        // index.
        foreach (string hint in new[]
        {
            "Click a space next to your counter to move it there.",
            "You have 4 goes before you must place a block, and 4 blocks.",
            "The computer has moved. Trap its counter to win.",
            "Use the mode button to switch to Block Place mode, then click any empty space.",
        })
        {
            var hintObject = new GameObject("Hint", scene.Game, false);
            scene.Text("hint", hintObject, hint);
            controller.InstructionsGameObject.Add(hintObject);
        }

        // The audio controls sit under the canvas, not under Game, so they run from the first
        // frame and keep working from the menu.
        var audio = new GameObject("Audio", canvas).AddComponent<AudioControl>();
        audio.Game = scene.Game;
        audio.SurroundedLoop = scene.Music;
        scene.Volume = audio.Volume = new GameObject("Volume", audio.gameObject).AddComponent<Slider>();
        // The value is set before the handler is wired, so this starting 0.5 does not invoke
        // OnVolumeEdit.
        scene.Volume.value = 0.5f;
        scene.Volume.onValueChanged = audio.OnVolumeEdit;
        var mute = new GameObject("Mute", audio.gameObject);
        scene.MuteIcon = audio.muteImage = mute.AddComponent<Image>();
        audio.muteSprite = new Sprite { name = "muted" };
        audio.unmuteSprite = new Sprite { name = "sound on" };
        scene.MuteButton = mute.AddComponent<Button>();
        scene.MuteButton.onClick = audio.Mute;

        // The panel starts hidden. Activating it gives InstructionsControl an OnEnable, and
        // JobTests expects that to open on page 1.
        scene.InstructionsPanel = new GameObject("Instructions", canvas, false);
        var instructions = scene.Instructions = scene.InstructionsPanel.AddComponent<InstructionsControl>();
        instructions.InstructionsSet = new List<string>
        {
            "Each go, either move your counter to an empty space next to it, or place a block on any empty space.",
            "The mode button switches between Counter Move mode and Block Place mode.",
            "You have 4 blocks, and must place your first one within 4 goes.",
            "A counter with no empty space next to it is trapped: trap the computer's when it has no blocks left to win; if yours is trapped with none left, you lose.",
        };
        // Icons are listed in the same order as the pages, and JobTests expects page N to show
        // icon N.
        instructions.InstructionsIcon = new List<Sprite>();
        foreach (string icon in new[] { "move", "mode", "block", "trapped" })
        {
            instructions.InstructionsIcon.Add(new Sprite { name = icon });
        }
        instructions.InstructionsTextCurrent = scene.Text("instructions", scene.InstructionsPanel);
        instructions.icon = new GameObject("Icon", scene.InstructionsPanel).AddComponent<Image>();
        scene.NextButton = new GameObject("Next", scene.InstructionsPanel).AddComponent<Button>();
        // Next steps the page by +1 and Previous by -1. Wrapping past either end is left to
        // ChangeIndex.
        scene.NextButton.onClick = () => instructions.ChangeIndex(1);
        scene.PrevButton = new GameObject("Previous", scene.InstructionsPanel).AddComponent<Button>();
        scene.PrevButton.onClick = () => instructions.ChangeIndex(-1);
        return scene;
    }

    /// <summary>
    /// The new text object is parented to parent, so it shows only while parent is active in the
    /// hierarchy. The text starts empty unless one is given.
    /// </summary>
    private TextMeshProUGUI Text(string label, GameObject parent, string text = "")
    {
        var component = new GameObject(label, parent).AddComponent<TextMeshProUGUI>();
        component.text = text;
        Texts.Add((label, component));
        return component;
    }
}
