// The example: loads the scene, runs the frames, and reads commands from standard input, one a
// line, printing the screen after each:
//   Script.method [argument]   a public method of a script, as a button or another script calls it
//   type FIELD TEXT            types TEXT into the input field FIELD
//   escape                     presses Escape for one frame
//   wait SECONDS               lets that much game time pass
// Each command is followed by half a second of game time.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

    private const float SECONDS_AFTER_COMMAND = 0.5f;

    // Example [COUPON_URL]
    public static void Main(string[] _args) {
        Scene.load(_args.Length > 0 ? _args[0] : "http://127.0.0.1:8765/");
        Host.run(SECONDS_AFTER_COMMAND);
        show();

        string line;
        while (!Host.hasQuit && (line = Console.ReadLine()) != null) {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) {
                continue;
            }
            Console.WriteLine("> " + line);
            try {
                execute(line);
            } catch (Exception e) {
                Console.WriteLine("! " + e.GetBaseException().Message);
            }
            if (Host.hasQuit) {
                Console.WriteLine("(the game quit)");
            } else {
                show();
            }
        }
        PlayerPrefs.Save();
    }

    private static void execute(string _line) {
        string[] words = _line.Split(new char[] { ' ' }, 2);
        string argument = words.Length > 1 ? words[1].Trim() : null;
        if (words[0] == "wait") {
            Host.run(float.Parse(argument, CultureInfo.InvariantCulture));
            return;
        }

        if (words[0] == "escape") {
            Host.press(KeyCode.Escape);
        } else if (words[0] == "type") {
            string[] field = argument.Split(new char[] { ' ' }, 2);
            Host.find(field[0]).GetComponent<InputField>().text = field.Length > 1 ? field[1] : string.Empty;
        } else {
            call(words[0], argument);
        }
        Host.run(SECONDS_AFTER_COMMAND);
    }

    // Script.method: the method of the script's instance, with its one argument if it takes one.
    private static void call(string _name, string _argument) {
        string[] names = _name.Split('.');
        Type type = typeof(GameManager).Assembly.GetType(names[0], true);
        object script = type.GetField("instance").GetValue(null);
        foreach (MethodInfo method in type.GetMethods()) {
            ParameterInfo[] parameters = method.GetParameters();
            if (method.Name == names[1] && parameters.Length == (_argument == null ? 0 : 1)) {
                object[] arguments = _argument == null ? null : new object[] { convert(_argument, parameters[0].ParameterType) };
                object result = method.Invoke(script, arguments);
                if (method.ReturnType != typeof(void)) {
                    Console.WriteLine("= " + result);
                }
                return;
            }
        }
        throw new MissingMethodException(names[0], names[1]);
    }

    private static object convert(string _argument, Type _type) {
        if (_type.IsEnum) {
            return Enum.Parse(_type, _argument);
        }
        return Convert.ChangeType(_argument, _type, CultureInfo.InvariantCulture);
    }

    private static void show() {
        GameManager gm = GameManager.instance;
        Console.WriteLine("-- " + Host.time.ToString("0.00", CultureInfo.InvariantCulture) + " s | state " + gm.state + " | focus " + gm.getFocusedUI()
            + (gm.isPaused ? " | paused" : "") + " | gold " + gm.numString(gm.gold) + " | gems " + gm.numString(Player.instance.dia)
            + " | hearts " + Player.instance.heart);
        Console.Write(Host.screen());
    }
}
