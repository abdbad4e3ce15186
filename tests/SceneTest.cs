using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its objects, time and prefs in static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from the scene that example/ builds, as the program does, and drives it with its commands.
public abstract class SceneTest
{
    protected Scene scene;
    protected GameController game => scene.Controller;

    protected SceneTest() => Start();

    protected void Start()
    {
        scene = Scene.Load();
        Engine.Frame();
    }

    // Runs the commands, split at ';', and returns what the program printed for the last one.
    protected string Do(string commands) => commands.Split(';').Select(command => Program.Run(scene, command)).ToList().Last();

    protected string At(int space) => game.boardCounters[game.Getx(space)][space - game.GetValueOfX(game.Getx(space))];

    protected bool[] HintsShown() => game.InstructionsGameObject.Select(hint => hint.activeSelf).ToArray();
}
