using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;

// The engine stand-in is one per process: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test boots the game as the example does, on a save and a cloud store of its own, and reads
// what the game printed.
public abstract class GameTest : IDisposable {
    protected readonly StringWriter printed = new StringWriter();
    protected string couponUrl = "http://127.0.0.1:9/";
    private readonly TextWriter console = Console.Out;
    private readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest() {
        Directory.CreateDirectory(folder);
        PlayerPrefs.path = Path.Combine(folder, "save.txt");
        CloudServices.folder = Path.Combine(folder, "cloud");
        Console.SetOut(printed);
    }

    public virtual void Dispose() {
        Console.SetOut(console);
        Directory.Delete(folder, true);
    }

    // A device whose save holds these key=value lines, then the game's start.
    protected void boot(params string[] _save) {
        File.WriteAllLines(PlayerPrefs.path, _save);
        Host.reset();
        Scene.load(couponUrl);
        Host.run(0.5f);
    }

    // A button pressed, then half a second of game time.
    protected static void press(Action _button) {
        _button();
        Host.run(0.5f);
    }

    protected static string text(int _index) {
        return Language_11_Japanese.strings[_index];
    }

    protected static bool shown(string _name) {
        return Host.find(_name).activeSelf;
    }

    // The text that the object shows, or null while it is hidden.
    protected static string showing(string _name) {
        return shown(_name) ? Host.find(_name).GetComponent<Text>().text : null;
    }

    protected static void type(string _field, string _text) {
        Host.find(_field).GetComponent<InputField>().text = _text;
    }

    protected static string saved() {
        return File.ReadAllText(PlayerPrefs.path);
    }
}
