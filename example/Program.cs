/*
 * Drives the game scripts without Unity. Build resets the engine stub, creates each named object
 * with a tag and a Collider, links the scripts' public fields to one another, and records every
 * object in a dictionary keyed by name. Main then passes each line of standard input to Run. Run
 * can change the held keys, advance frames of 0.1 seconds, send trigger or collision messages to
 * both objects of a pair, set a script field by reflection, or print an object's state. Any
 * exception a command throws is caught and only its message is printed, so one bad line never ends
 * the loop. Build must run before Run, because Run looks objects up in the dictionary that Build
 * fills.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Plays Unity's part for the scripts: builds the scene, runs frames and hands on keys, trigger and
/// collision messages, one command a line from standard input.
/// </summary>
public static class Program
{
    /// <summary>
    /// Keeps every object Build made under its name, even after a script destroys it; Show relies
    /// on this to report destroyed objects.
    /// </summary>
    private static readonly Dictionary<string, GameObject> scene = new Dictionary<string, GameObject>();

    /// <summary>
    /// The last level name the run command reported. It starts as null, which matches the engine's
    /// state after Clear, so nothing is printed until a script loads a level.
    /// </summary>
    private static string level;

    public static void Main()
    {
        // Invariant culture makes Convert.ChangeType in the set command read a point as the
        // decimal separator, and makes printed vectors use points, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Build()
    {
        // Clearing the engine first drops the objects, pending invokes, held keys, time and level
        // left by any previous play, so tests can call Build again for a fresh scene.
        Engine.Clear();
        scene.Clear();
        level = null;
        // Each of these objects is named after its own tag, so a command such as enter player
        // Pared2 finds it by name and the script sees that tag.
        foreach (var tag in "Pared1 Pared2 Pared3 Pared4 Pared5 Pared6 Pared7 Pared8 Pared9 Piso Caja piso coso Fuego Encaja".Split(' '))
        {
            Make(tag, tag);
        }

        var camara = Make("camara");
        camara.transform.position = new Vector3(-31.1f, 1.0f, -10.0f);
        var topo = Make("topo", "topo");
        topo.transform.position = new Vector3(45.0f, -2.0f, 0);
        topo.AddComponent<Animator>();
        topo.AddComponent<Topo>();

        var player = Make("player", "Personaje");
        player.transform.position = new Vector3(-31.1f, 4.0f, -1.372343f);
        player.transform.localScale = new Vector3(0.1812714f, 0.1812714f, 0.1812714f);
        player.AddComponent<Rigidbody>().useGravity = false;
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>();
        var character = player.AddComponent<Character>();
        character.camra = camara;
        character.Koso = Make("koso");
        character.Koso.AddComponent<Rigidbody>();
        character.velocidad = 4;

        // The second character gets its Rigidbody through a field and is given no position, so it
        // starts at the origin.
        var personaje = Make("personaje", "Personaje").AddComponent<Personaje>();
        personaje.rb = personaje.gameObject.AddComponent<Rigidbody>();
        personaje.Koso = Make("koso2");
        personaje.velocidad = 4;

        var pollo = Make("pollo", "pollo");
        pollo.AddComponent<Animator>();
        var filete = Make("filete");
        filete.AddComponent<SpriteRenderer>();
        var meat = filete.AddComponent<Filete>();
        meat.re2 = Blank("re2");
        meat.pollo = pollo;

        var roca = Make("roca");
        roca.AddComponent<SpriteRenderer>();
        var rock = roca.AddComponent<Roca>();
        rock.e1 = Blank("e1");
        rock.e2 = Blank("e2");
        rock.e3 = Blank("e3");
        rock.e4 = Blank("e4");

        var stage = Make("stage");
        stage.AddComponent<SpriteRenderer>();
        var cubo = Make("cubo");
        cubo.AddComponent<SpriteRenderer>();
        var cube = cubo.AddComponent<Cubo>();
        cube.segundo = Blank("segundo");
        cube.stage2 = Blank("stage2");
        cube.stage1 = stage;

        var manager = Make("manager").AddComponent<GameManager>();
        manager.rocas = Layer("rocas1", 18.0f);
        manager.rocas2 = Layer("rocas2", -5.0f);
        manager.rocas3 = Layer("rocas3", 25.0f);
        manager.rocas4 = Layer("rocas4", -11.0f);
        Make("creditos").AddComponent<Creditos>();
    }

    /// <summary>
    /// Commands: keys sets the held keys (with no names it releases them all), run N advances N
    /// frames, enter, stay and exit send trigger messages, hit sends a collision, set writes a
    /// script field and show prints an object. A blank line does nothing.
    /// </summary>
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "keys":
                    // An unknown key name makes Enum.Parse throw before Hold is called, so the
                    // catch below prints the message and the held keys stay as they were.
                    Input.Hold(words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray());
                    break;
                case "run":
                    // Each frame lasts 0.1 seconds, so run 5 advances Time.time by 0.5. A missing
                    // count throws, and the catch reports it.
                    for (var frames = int.Parse(words[1]); frames > 0; frames--)
                    {
                        Engine.Frame(0.1f);
                        // This check runs after every frame, so a level loaded during a run is
                        // printed once, on the frame where the name changes.
                        if (Application.loadedLevelName != level)
                        {
                            level = Application.loadedLevelName;
                            Console.WriteLine("level loaded: " + level);
                        }
                    }
                    break;
                case "enter":
                    Send(words, "OnTriggerEnter", o => o.GetComponent<Collider>());
                    break;
                case "stay":
                    Send(words, "OnTriggerStay", o => o.GetComponent<Collider>());
                    break;
                case "exit":
                    Send(words, "OnTriggerExit", o => o.GetComponent<Collider>());
                    break;
                case "hit":
                    // A collision carries a new Collision naming the other object, while trigger
                    // messages carry the other object's Collider, which Make gives to every
                    // object.
                    Send(words, "OnCollisionEnter", o => new Collision { gameObject = o });
                    break;
                case "set":
                    // Only the first script on the object is set. A field name the script lacks
                    // gives null, so SetValue throws and the catch reports it. For example, set
                    // topo conta1 1 converts the text 1 to the field's type before storing it.
                    var script = Get(words[1]).GetComponent<MonoBehaviour>();
                    var field = script.GetType().GetField(words[2]);
                    field.SetValue(script, Convert.ChangeType(words[3], field.FieldType));
                    break;
                case "show":
                    Show(Get(words[1]));
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }

    /// <summary>
    /// Registers the object under its name, replacing any earlier entry with the same name, and
    /// gives it a Collider so trigger messages have one to pass.
    /// </summary>
    private static GameObject Make(string name, string tag = "Untagged")
    {
        var made = scene[name] = new GameObject(name) { tag = tag };
        made.AddComponent<Collider>();
        return made;
    }

    private static GameObject Layer(string name, float y)
    {
        var layer = Make(name);
        layer.transform.position = new Vector3(-30.9f, y, -0.19f);
        return layer;
    }

    private static Sprite Blank(string name) => new Sprite { name = name };

    private static GameObject Get(string name) =>
        scene.TryGetValue(name, out var found) ? found : throw new ArgumentException("unknown object: " + name);

    // Sends the message to each of the two objects about the other, as the physics engine would.
    private static void Send(string[] words, string message, Func<GameObject, object> about)
    {
        // Both objects are looked up before any message goes out, so an unknown name means neither
        // object is sent anything.
        GameObject a = Get(words[1]), b = Get(words[2]);
        a.SendMessage(message, about(b));
        b.SendMessage(message, about(a));
    }

    private static void Show(GameObject shown)
    {
        // Destroy removes the object from the engine's list but not from the scene dictionary, so
        // a failed search by name marks the object as destroyed.
        if (GameObject.Find(shown.name) == null)
        {
            Console.WriteLine(shown.name + " is destroyed");
            return;
        }
        var t = shown.transform;
        Console.WriteLine($"{shown.name}: position {t.position} scale {t.localScale} parent {Name(t.parent)}");
        foreach (var component in shown.GetComponents<Component>())
        {
            // Renderers, animators and bodies print their own state; any other component, such as
            // a script, prints the public instance fields its own class declares.
            var state = component switch
            {
                SpriteRenderer r => $"sprite {Name(r.sprite)} flipX {r.flipX} enabled {r.enabled}",
                Animator a => string.Join(" ", a.bools.Select(b => $"{b.Key} {b.Value}")),
                Rigidbody b => $"useGravity {b.useGravity} velocity {b.velocity}",
                _ => string.Join(" ", component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Select(f => $"{f.Name} {Name(f.GetValue(component))}"))
            };
            Console.WriteLine($"  {component.GetType().Name}: {state}");
        }
    }

    /// <summary>
    /// A component prints as its object's name, any other engine object as its own name, null as
    /// none, and any other value as itself.
    /// </summary>
    private static object Name(object value) =>
        value is Component component ? component.gameObject.name : (value as UnityEngine.Object)?.name ?? value ?? "none";
}
