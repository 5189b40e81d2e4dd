// The start: does the host's part for the scripts in src/. It builds the scenes "game" and
// "game over", runs one frame for each typed command and prints what the screen would show.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using static System.Console;

public static class start
{
    const string usage = "commands: click X Y | drag X1 Y1 X2 Y2 | space | cross NAME | an empty line (a frame with no input)";

    public static void Main()
    {
        begin();
        show();
        for (string line; (line = ReadLine()) != null;)
        {
            if (command(line))
            {
                show();
            }
            else
            {
                WriteLine(usage);
            }
        }
    }

    // the build holds both scenes; "game" is loaded and runs its first frame
    public static void begin()
    {
        Host.build["game"] = game;
        Host.build["game over"] = gameOver;
        Host.load("game");
        Host.frame();
    }

    // runs one frame with the command's input; false for a line that is no command
    public static bool command(string line)
    {
        var words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        var numbers = words.Skip(1).Select(w => float.TryParse(w, CultureInfo.InvariantCulture, out var n) ? n : float.NaN).ToList();
        Vector3 point(int index) => new Vector3(numbers[index * 2], numbers[index * 2 + 1]);
        System.Action input = (words.FirstOrDefault(), numbers.Count, numbers.Any(float.IsNaN)) switch
        {
            (null, _, _) => () => { },
            ("space", 0, _) => () => Host.press(KeyCode.Space),
            ("click", 2, false) => () => Host.mouse(point(0), point(0)),
            ("drag", 4, false) => () => Host.mouse(point(0), point(1)),
            // the scene's UI button, pressed with the name
            ("cross", > 0, _) => () => Object.FindFirstObjectByType<sceneCross>()?.cross(string.Join(" ", words.Skip(1))),
            _ => null,
        };
        if (input != null)
        {
            Host.frame(input);
        }
        return input != null;
    }

    // the scene, its HUD texts, the grid top row first (O a cell whose sprite is hidden, F a flower,
    // H a person), where each flower's line points, people off the grid, and what the frame told
    static void show()
    {
        var flowers = find<flower>();
        var people = find<hooman>();
        var cells = find<gridCell>();
        bool on(Component c, Component cell) => Vector2.Distance(c.transform.position, cell.transform.position) < 0.01f;
        char mark(gridCell cell) => flowers.Any(f => on(f, cell)) ? 'F' : people.Any(p => on(p, cell)) ? 'H' : cell.spriteRenderer.gameObject.activeSelf ? '.' : 'O';

        WriteLine("scene " + Host.sceneName);
        foreach (var text in find<TextMeshProUGUI>())
        {
            WriteLine(text.gameObject.name + " " + text.text);
        }
        foreach (var row in cells.GroupBy(c => c.transform.position.y).OrderByDescending(row => row.Key))
        {
            WriteLine(string.Join(" ", row.OrderBy(c => c.transform.position.x).Select(mark)));
        }
        foreach (var f in flowers)
        {
            WriteLine("flower at " + at(f.transform.position) + ", line to " + at(f.render.positions[1]));
        }
        foreach (var person in people.Where(p => !cells.Any(cell => on(p, cell))))
        {
            WriteLine("person at " + at(person.transform.position));
        }
        Host.told.ForEach(WriteLine);
        WriteLine();
    }

    static T[] find<T>() where T : Object => Object.FindObjectsByType<T>(FindObjectsSortMode.None);

    static string at(Vector3 v) => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", v.x, v.y);

    // a camera, 16 cells 2 units apart, the manager with its HUD texts, the plant prefabs and the
    // clapping plant, and the button that spawns people at its spawn point
    static void game()
    {
        make("main camera", 0, 0, -10).AddComponent<Camera>();
        for (int x = 0; x <= 6; x += 2)
        {
            for (int y = 0; y <= 6; y += 2)
            {
                make("cell", x, y).AddComponent<gridCell>().spriteRenderer = make("sprite", x, y).AddComponent<SpriteRenderer>();
            }
        }
        var manager = make("game manager", 0, 0).AddComponent<gameManager>();
        manager.scoreText = make("score", 0, 0).AddComponent<TextMeshProUGUI>();
        manager.movesLeftText = make("moves", 0, 0).AddComponent<TextMeshProUGUI>();
        manager.plants = new List<flower> { plant("flower"), plant("flytrap") };
        manager.maso = make("maso", 10, 6).AddComponent<masožravka>();
        manager.maso.animator = manager.maso.gameObject.AddComponent<Animator>();
        var spawner = make("button", -4, 6).AddComponent<button>();
        spawner.buttonPrefab = new GameObject("person");
        spawner.buttonPrefab.AddComponent<hooman>();
        spawner.pipl = make("pipl", -4, 2).transform;
    }

    static void gameOver() => make("play again", 0, 0).AddComponent<sceneCross>();

    // a prefab: not in the scene
    static flower plant(string name)
    {
        var plant = new GameObject(name).AddComponent<flower>();
        plant.minch = plant.gameObject.AddComponent<AudioSource>();
        plant.render = plant.gameObject.AddComponent<LineRenderer>();
        return plant;
    }

    static GameObject make(string name, float x, float y, float z = 0)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, y, z);
        Host.scene.Add(gameObject);
        return gameObject;
    }
}
