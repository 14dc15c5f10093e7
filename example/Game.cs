// The hand and eyes of a player on the phone: launch, tap, hold, wait, show and the typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives a built scene from outside, as a player would. Start loads the scene through EngineHost
/// with a seed and a storage file, and the other methods act on that scene. Every lookup walks the
/// active hierarchy afresh through Active and Collect, so an object deactivated since the last call
/// is never found. A button matches either by its GameObject name or, for a shop item's select
/// button, by its item id through TapName. Command parses one text line and dispatches to Tap,
/// Hold, Wait, Show or EngineHost. Show reads back the game's state and a depth-indented tree of
/// the objects that show something.
/// </summary>
public static class Game
{
    /// <summary>
    /// A fresh launch of the scene; prefsFile is the phone's storage (null: in memory).
    /// </summary>
    public static void Start(int seed, string prefsFile = null)
    {
        // Set before Load, so the storage choice is already in place while loading runs.
        EngineHost.prefsFile = prefsFile;
        EngineHost.Load(Scene.Build, seed);
    }

    /// <summary>
    /// The n-th active button, in the order of the scene, named name; a shop item's button also
    /// answers to the id of its item.
    /// </summary>
    public static Button FindButton(string name, int n = 1)
    {
        // Matches are counted in depth-first scene order, so n = 2 skips the first matching button
        // and returns the second.
        foreach (GameObject gameObject in Active())
        {
            Button button = gameObject.GetComponent<Button>();
            // Because && short-circuits, n is decremented only when the name test passes, so
            // non-matching buttons never use up n. An n of 0 or less never reaches 0 and ends in
            // null.
            if (button != null && (gameObject.name == name || TapName(button) == name) && --n == 0)
            {
                return button;
            }
        }
        return null;
    }

    /// <summary>
    /// Taps the n-th matching button. It prints the reason and returns false when there is no such
    /// active button or EngineHost refuses the tap, and returns true otherwise.
    /// </summary>
    public static bool Tap(string name, int n = 1)
    {
        Button button = FindButton(name, n);
        if (button == null)
        {
            // The index is printed only above 1, for example "There is no button Play 2 on the
            // screen".
            Console.WriteLine("There is no button " + name + (n > 1 ? " " + n : string.Empty) + " on the screen");
            return false;
        }
        if (!EngineHost.Tap(button))
        {
            Console.WriteLine("Button " + name + " is not tappable");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Touches the game area for that many seconds, then lifts the finger.
    /// </summary>
    public static void Hold(float seconds)
    {
        // The pointer goes down, time runs with it held, and then it lifts. One more frame runs
        // after the lift before Hold returns.
        EngineHost.SetPointer(true, false);
        EngineHost.Run(seconds);
        EngineHost.SetPointer(false, false);
        EngineHost.Frame();
    }

    public static void Wait(float seconds)
    {
        EngineHost.Run(seconds);
    }

    /// <summary>
    /// The active GameObject of that name, or null.
    /// </summary>
    public static GameObject Find(string name)
    {
        // Returns the first match in depth-first order, so a name shared by several active objects
        // gives the one found first.
        return Active().Find(item => item.name == name);
    }

    /// <summary>
    /// The screen as text: the game's state, then every active object that shows something, indented
    /// under its parents.
    /// </summary>
    public static string Show()
    {
        StringBuilder text = new StringBuilder();
        GameController controller = UnityEngine.Object.FindObjectOfType<GameController>();
        // The state line is written only when a GameController exists and has player data.
        // Otherwise Show returns just the object tree.
        if (controller != null && controller.playerData != null)
        {
            Enemy enemy = controller.enemySpawner.enemy;
            // A null enemy is printed as "none".
            text.AppendFormat("state {0}, score {1}, coins {2}, high score {3}, theme {4}, enemy {5}\n", controller.CurrentState, controller.CurrentScore,
                controller.playerData.Coins, controller.playerData.HighScore, controller.CurrentTheme, enemy == null ? "none" : enemy.name);
        }
        // Only active roots are drawn, so an inactive root, such as the prefab holder Scene
        // builds, is skipped with everything under it.
        foreach (GameObject root in EngineHost.Roots())
        {
            if (root.activeSelf)
            {
                Append(text, root, 0);
            }
        }
        return text.ToString();
    }

    /// <summary>
    /// Runs one typed command; false once the game should end.
    /// </summary>
    public static bool Command(string line)
    {
        // A null separator array splits on any whitespace, and RemoveEmptyEntries drops the gaps,
        // so "  tap   Play 2 " gives [tap, Play, 2].
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines whose first word starts with # are skipped silently, and the game
        // goes on.
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return true;
        }
        // The echo re-joins the split words, so runs of spaces in the typed line show as single
        // spaces.
        Console.WriteLine("> " + string.Join(" ", words));
        try
        {
            switch (words[0])
            {
                case "tap":
                    // N defaults to 1. Tap prints its own failures, and its result is not passed
                    // on, so a failed tap still lets the game continue.
                    Tap(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
                    break;
                case "hold":
                    // Invariant culture makes "0.5" parse the same way whatever the machine's
                    // locale.
                    Hold(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "wait":
                    Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Console.Write(Show());
                    break;
                case "send":
                    // For example, "send Enemy Hit 3 x" targets the first active Enemy object and
                    // calls Hit with the arguments [3, x].
                    GameObject target = Find(words[1]);
                    if (target == null)
                    {
                        Console.WriteLine("There is no active object " + words[1]);
                    }
                    else
                    {
                        // Words from the fourth one on become the arguments, so "send Enemy Hit"
                        // passes an empty array.
                        string[] args = new string[words.Length - 3];
                        Array.Copy(words, 3, args, 0, args.Length);
                        EngineHost.Send(target, words[2], args);
                    }
                    break;
                case "pause":
                case "resume":
                    // pause and resume share one call, and the flag is true only for pause.
                    EngineHost.ApplicationPause(words[0] == "pause");
                    break;
                case "key":
                    EngineHost.PressKey(words[1]);
                    // A frame runs after the key press so the game reacts to it before the next
                    // command.
                    EngineHost.Frame();
                    break;
                case "quit":
                    // quit is the only command that returns false, and that return is what ends
                    // the caller's read loop.
                    EngineHost.Quit();
                    return false;
                default:
                    Console.WriteLine("Commands: tap NAME [N], hold SECONDS, wait SECONDS, show, send OBJECT METHOD [ARG...], pause, resume, key NAME, quit");
                    break;
            }
        }
        catch (Exception e)
        {
            // Only a missing word (IndexOutOfRange), an unreadable number (Format) or a bad cast
            // is reported as an unreadable line. Any other exception type is rethrown unchanged.
            if (!(e is IndexOutOfRangeException || e is FormatException || e is InvalidCastException))
            {
                throw;
            }
            Console.WriteLine("Cannot read: " + line.Trim());
        }
        return true;
    }

    /// <summary>
    /// Every active object in depth-first pre-order, rebuilt on each call so that it matches the
    /// current hierarchy.
    /// </summary>
    private static List<GameObject> Active()
    {
        List<GameObject> found = new List<GameObject>();
        foreach (GameObject root in EngineHost.Roots())
        {
            Collect(root, found);
        }
        return found;
    }

    private static void Collect(GameObject gameObject, List<GameObject> found)
    {
        // An inactive object hides its whole subtree, so the recursion stops here and its children
        // are skipped even when their own activeSelf is true.
        if (!gameObject.activeSelf)
        {
            return;
        }
        found.Add(gameObject);
        foreach (Transform child in gameObject.transform)
        {
            Collect(child.gameObject, found);
        }
    }

    /// <summary>
    /// A button answers to an item id only when it is the selectButton of a CharacterShopItem or
    /// SpellShopItem on its parent and that item has a gameItem. Any other button answers to its
    /// own name, which is what Scene's "Item" buttons would otherwise all share.
    /// </summary>
    private static string TapName(Button button)
    {
        Transform parent = button.transform.parent;
        CharacterShopItem character = parent == null ? null : parent.GetComponent<CharacterShopItem>();
        SpellShopItem spell = parent == null ? null : parent.GetComponent<SpellShopItem>();
        if (character != null && character.selectButton == button && character.gameItem != null)
        {
            return character.gameItem.id;
        }
        if (spell != null && spell.selectButton == button && spell.gameItem != null)
        {
            return spell.gameItem.id;
        }
        return button.name;
    }

    private static void Append(StringBuilder text, GameObject gameObject, int depth)
    {
        // Children are rendered into their own buffer first, so a parent that shows nothing is
        // still printed when something below it does.
        StringBuilder children = new StringBuilder();
        foreach (Transform child in gameObject.transform)
        {
            if (child.gameObject.activeSelf)
            {
                Append(children, child.gameObject, depth + 1);
            }
        }
        string what = Describe(gameObject);
        // An object that has nothing to describe and no shown descendant is left out entirely. The
        // indent is two spaces per depth level.
        if (what.Length > 0 || children.Length > 0)
        {
            text.Append(' ', depth * 2).Append(gameObject.name).Append(what.Length > 0 ? ": " + what : string.Empty).Append('\n');
            text.Append(children);
        }
    }

    /// <summary>
    /// What an object shows: texts, sprites, buttons, animators, playing sounds, particles, and
    /// where it stands in the world.
    /// </summary>
    private static string Describe(GameObject gameObject)
    {
        List<string> items = new List<string>();
        bool placed = false;
        foreach (Component component in gameObject.GetComponents<Component>())
        {
            // A disabled Behaviour contributes nothing. Components that are not Behaviours are
            // never skipped by this test.
            Behaviour behaviour = component as Behaviour;
            if (behaviour != null && !behaviour.enabled)
            {
                continue;
            }
            // The branches are exclusive, so each component adds at most one item, and the first
            // type test that matches wins.
            if (component is Text)
            {
                // Trailing newlines are dropped and inner ones become " / ", keeping each text on
                // one line: "A\nB\n" shows as "A / B" in quotes.
                items.Add("\"" + ((Text)component).text.TrimEnd('\n').Replace("\n", " / ") + "\"");
            }
            else if (component is Image && ((Image)component).overrideSprite != null)
            {
                items.Add("image " + ((Image)component).overrideSprite.name);
            }
            else if (component is SpriteRenderer)
            {
                Sprite sprite = ((SpriteRenderer)component).sprite;
                if (sprite != null)
                {
                    items.Add("sprite " + sprite.name);
                    // placed marks objects that sit in the world (a sprite, particles or a
                    // collider), whose position is then printed.
                    placed = true;
                }
            }
            else if (component is Button)
            {
                Button button = (Button)component;
                string name = TapName(button);
                // The item id is shown only when it differs from the object name. A button that
                // EngineHost would refuse is marked "(not tappable)".
                items.Add((name != button.name ? "button " + name : "button") + (EngineHost.IsTappable(button) ? string.Empty : " (not tappable)"));
            }
            else if (component is Animator)
            {
                Animator animator = (Animator)component;
                List<string> parameters = new List<string>();
                foreach (KeyValuePair<string, object> pair in animator.parameters)
                {
                    parameters.Add(pair.Key + "=" + pair.Value);
                }
                // An animator with no state and no parameters adds nothing. With parameters but no
                // state it prints "-", for example "animator - {aim=True}".
                if (!string.IsNullOrEmpty(animator.state) || parameters.Count > 0)
                {
                    items.Add("animator " + (string.IsNullOrEmpty(animator.state) ? "-" : animator.state) + (parameters.Count > 0 ? " {" + string.Join(", ", parameters) + "}" : string.Empty));
                }
            }
            else if (component is AudioSource && ((AudioSource)component).isPlaying)
            {
                AudioSource source = (AudioSource)component;
                // Only sounds that are playing right now are listed, and their volume is formatted
                // in invariant culture.
                items.Add("plays " + source.clip.name + " at volume " + source.volume.ToString(CultureInfo.InvariantCulture));
            }
            else if (component is ParticleSystem)
            {
                items.Add("particles");
                placed = true;
            }
            else if (component is Collider2D)
            {
                placed = true;
            }
        }
        // Objects with a RectTransform (UI) never get a position, even when a sprite or collider
        // marked them as placed.
        if (placed && !(gameObject.transform is RectTransform))
        {
            Vector3 position = gameObject.transform.position;
            // Two decimals, so a world position of x 5 and y -2.3 prints as "at (5.00, -2.30)".
            items.Add(string.Format(CultureInfo.InvariantCulture, "at ({0:0.00}, {1:0.00})", position.x, position.y));
        }
        return string.Join(", ", items);
    }
}
