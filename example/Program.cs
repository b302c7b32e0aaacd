// The start: does the engine's part for the car selection screen. It builds the scene as the editor
// would have set it, loads it, then reads a line of standard input for each frame in which keys are
// released (RightArrow, LeftArrow, UpArrow, Return, O; an empty line releases none), runs one second
// of frames after it and prints what the screen shows.
using System;
using System.Linq;
using UnityEngine;

public class Program
{
    public static SelectCarToDrive1 Load()
    {
        var camera = new GameObject();
        camera.transform.position = new Vector3(0, 1.8f, -5);
        camera.AddComponent<Rigidbody>();
        camera.AddComponent<OrbitCamController>();
        camera.AddComponent<SelectCarToDrive2>().enabled = false;
        var select = camera.AddComponent<SelectCarToDrive1>();
        select.LookObjects = new Transform[9];
        select.FlatCylinders = new GameObject[9];
        for (var car = 0; car < 9; car++)
        {
            select.LookObjects[car] = new GameObject().transform;
            select.LookObjects[car].position = new Vector3(10 * car, 0, 0);
            select.FlatCylinders[car] = Add<MirrorReflection>(true).gameObject;
        }
        select.rogueBody = Add<CarColorRogueV6>(true).gameObject;
        select.viperBody = Add<CarColorViper>(true).gameObject;
        select.diabloBody = Add<CarColorDiablo>(true).gameObject;
        select.selectMenuGUI = Add<SelectMenuGUI>(false);
        select.sceneSelect = Add<SceneSelect>(false);
        select.raceOptions = Add<RaceOptions>(false);
        select.eliminationOptions = Add<EliminationOptions>(false);
        select.enterToSelect = Add<GUIText>(true);
        select.OnEnable();
        select.StartCoroutine(select.Start());
        return select;
    }

    private static T Add<T>(bool enabled) where T : Behaviour, new()
    {
        var component = new GameObject().AddComponent<T>();
        component.enabled = enabled;
        return component;
    }

    private static bool On<T>(GameObject holder)
    {
        return ((Behaviour) holder.GetComponent(typeof(T))).enabled;
    }

    // Runs frames as the engine does, the keys released in the first, and tells what the screen shows.
    public static string Run(SelectCarToDrive1 select, int frames, params KeyCode[] released)
    {
        for (var frame = 0; frame < frames; frame++)
        {
            Frames.Run(() =>
            {
                if (select.enabled)
                {
                    select.LateUpdate();
                }
            }, frame == 0 ? released : new KeyCode[0]);
        }
        return Status(select);
    }

    private static string Status(SelectCarToDrive1 select)
    {
        var paint = new[] {On<CarColorDiablo>(select.diabloBody) ? "Diablo" : "", On<CarColorViper>(select.viperBody) ? "Viper" : "",
            On<CarColorRogueV6>(select.rogueBody) ? "RogueV6" : ""};
        return "camera " + select.transform.position + " " + select.transform.rotation
            + " reflections " + string.Concat(select.FlatCylinders.Select(flat => On<MirrorReflection>(flat) ? 1 : 0))
            + " paint [" + string.Join(" ", paint.Where(name => name != "")) + "] row " + (select.enabled ? 1 : On<SelectCarToDrive2>(select.gameObject) ? 2 : 0)
            + " menu " + (select.selectMenuGUI.enabled ? "on" : "off") + " prompt " + (select.enterToSelect.gameObject.activeSelf ? "on" : "off")
            + " saved " + PlayerPrefs.GetInt("selectedCarPref", 0);
    }

    public static void Main()
    {
        var select = Load();
        Console.WriteLine(Run(select, 60));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(select, 60, line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(key => Enum.Parse<KeyCode>(key, true)).ToArray()));
        }
    }
}
