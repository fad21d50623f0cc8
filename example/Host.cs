// The host example: the engine's part for the game scripts. It builds the game scene, loads the
// saved PlayerPrefs, plays the commands of standard input one a line, and saves the prefs at the end.
using System;
using System.Globalization;
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;

public class Host
{
    readonly string prefsFile;

    /// <summary>
    /// Mission mode, or free mode with the argument "free".
    /// </summary>
    public static void Main(string[] args)
    {
        var host = new Host("prefs.txt", args.Length > 0 && args[0] == "free");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            host.Do(line);
        }
        host.Exit();
    }

    public Host(string prefsFile, bool freeMode)
    {
        this.prefsFile = prefsFile;
        Engine.Reset();
        PlayerPrefs.Load(prefsFile);
        Application.loadedLevel = 1;
        Scene.Build(!freeMode);
        // The first frame starts the scripts, as the engine does before any input comes.
        Engine.Run(Engine.Step);
    }

    public void Exit()
    {
        PlayerPrefs.Save(prefsFile);
    }

    public void Do(string line)
    {
        var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "wait":
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                Console.WriteLine(Status());
                break;
            case "axis":
                Input.SetAxis("Horizontal", float.Parse(words[1], CultureInfo.InvariantCulture));
                Input.SetAxis("Vertical", float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "click":
                Click(words[1]);
                break;
            case "send":
                var target = GameObject.Find(words[1]);
                if (target == null)
                    Console.WriteLine("No object " + words[1]);
                else
                    target.SendMessage(words[2], words.Length > 3 ? words[3] : null);
                break;
            case "touch":
                Trigger(words[1], "OnTriggerEnter");
                break;
            case "leave":
                Trigger(words[1], "OnTriggerExit");
                break;
            default:
                Console.WriteLine("Unknown command: " + line);
                break;
        }
    }

    /// <summary>
    /// Presses a HUD button when it is shown and interactable.
    /// </summary>
    static void Click(string name)
    {
        var found = GameObject.Find("HUD/" + name);
        var button = found == null ? null : found.GetComponent<Button>();
        if (button == null || !button.gameObject.activeInHierarchy)
            Console.WriteLine(name + " is not shown");
        else if (!button.interactable)
            Console.WriteLine(name + " is not interactable");
        else
            button.onClick.Invoke();
    }

    /// <summary>
    /// The object comes into or leaves the player's reach, and the player its reach.
    /// </summary>
    static void Trigger(string name, string message)
    {
        var other = GameObject.Find(name);
        if (other == null)
        {
            Console.WriteLine("No object " + name);
            return;
        }
        var player = Player.Instance.gameObject;
        player.GetComponentInChildren<PlayerTriggerCollider>(true).gameObject.SendMessage(message, other.GetComponent<Collider>());
        var trigger = other.GetComponentInChildren<PlayerTriggerCollider>(true);
        if (trigger != null)
            trigger.gameObject.SendMessage(message, player.GetComponent<Collider>());
    }

    public static string Status()
    {
        var player = Player.Instance;
        var forward = player.transform.rotation * Vector3.forward;
        return string.Format(CultureInfo.InvariantCulture,
            "pos={0} yaw={1:F0} health={2:F1} endurance={3:F1} sleepiness={4:F1} money={5} stage={6} skin={7} allies={8} children={9} info={10}",
            player.transform.position, Math.Atan2(forward.x, forward.z) * 180 / Math.PI,
            player.GetAbility<Health>().Value, player.GetAbility<Endurance>().Value, player.GetAbility<Sleepinness>().Value,
            GameManager.Instance.money, player.GetAbility<RiseAbillity>().selected, player.GetAbility<CustomizeAbillity>().selected,
            player.GetAbility<GetAllysAbility>().allies.Count, player.GetAbility<MakeChildAbility>().childsCount,
            GameManager.Instance.infoText.text);
    }
}
