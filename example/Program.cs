using System;
using System.IO;
using System.Linq;
using DeNA.WebViewPlus.Ui;
using Jalraren.Game.Field.Character.Player;
using Jalraren.Game.UI;
using TeldaRel.Touch;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Focus2.Example
{
    /// <summary>
    /// The host's part that Unity plays for the game: project settings, scenes and resources, then the player's input.
    /// </summary>
    public static class Host
    {
        /// <summary>Project settings, the registries, and the first scene.</summary>
        public static void Start()
        {
            Screen.SetResolution(640, 1136, false);
            // The "wait" command converts seconds to frames at this rate.
            Application.targetFrameRate = 30;
            // The pairs that collide: ship with enemy, ship with enemy shot, enemy with ship shot,
            // enemy with bomb, enemy shot with bomb. Every other pair is ignored, a layer with
            // itself included.
            int[][] collide = { new[] { 12, 13 }, new[] { 12, 15 }, new[] { 13, 14 }, new[] { 13, 16 }, new[] { 15, 16 } };
            // b starts at a because the matrix is symmetric. The diagonal, a layer with itself, is
            // covered too.
            for (int a = 0; a < 32; a++)
                for (int b = a; b < 32; b++)
                    Physics2D.IgnoreLayerCollision(a, b, !collide.Any(p => (p[0] == a && p[1] == b) || (p[0] == b && p[1] == a)));
            Scenes.RegisterMenus();
            Scenes.RegisterGame();
            EngineHost.LoadScene("loading", false);
        }

        /// <summary>Plays one line of input.</summary>
        public static void Do(string line)
        {
            // Blank lines and lines starting with '#' play nothing.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return;
            // A failing command is only logged, so the lines after it still play.
            try { Command(words, line); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Plays a command on the scene as drawn: the Starts that are pending run first, as Unity runs them before a scene is first shown.</summary>
        static void Command(string[] words, string line)
        {
            // This runs before every command, not only the first.
            EngineHost.StartPending();
            switch (words[0])
            {
                // Seconds are rounded to frames: "wait 1.5" gives round(1.5 * 30) = 45 frames.
                case "wait": Frames((int)Math.Round(float.Parse(words[1]) * Application.targetFrameRate)); break;
                case "frames": Frames(int.Parse(words[1])); break;
                case "click": Click(words[1]); break;
                case "tap": Tap(); break;
                case "drag": Drag(float.Parse(words[1]), float.Parse(words[2]), int.Parse(words[3])); break;
                case "background": EngineHost.ApplicationPause(true); break;
                case "foreground": EngineHost.ApplicationPause(false); break;
                case "dismiss": DashboardDialog.DismissAll(); break;
                case "offline": SakashoServer.Offline = true; break;
                case "online": SakashoServer.Offline = false; break;
                case "screen": PrintScreen(); break;
                default: EngineHost.Output.WriteLine("[host] unknown command: " + line); break;
            }
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) EngineHost.Frame();
        }

        static T[] Active<T>() where T : Component
        {
            // FindObjectsOfType returns only active objects.
            return UnityEngine.Object.FindObjectsOfType<T>();
        }

        static void Click(string name)
        {
            // A toggle of the given name is looked for before a button, and clicking it flips its
            // state.
            var toggle = Active<Toggle>().FirstOrDefault(t => t.name == name);
            if (toggle != null) { toggle.isOn = !toggle.isOn; return; }
            var button = Active<Button>().FirstOrDefault(b => b.name == name);
            if (button == null) { EngineHost.Output.WriteLine("[host] no button " + name); return; }
            button.onClick.Invoke();
        }

        static void Tap()
        {
            var area = Active<TapSensor>().FirstOrDefault();
            if (area == null) EngineHost.Output.WriteLine("[host] no tap area");
            else area.Tap();
        }

        /// <summary>A drag on the screen, delivered as the event system does to the handlers of the touch area.</summary>
        static void Drag(float dx, float dy, int steps)
        {
            // First throws when no drag handler is found. Do catches and logs it.
            var area = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().First(b => b is IDragHandler);
            // The drag starts at the centre of the 640x1136 screen.
            var data = new PointerEventData(EventSystem.current) { pointerId = 0, position = new Vector2(320, 568) };
            (area as IPointerDownHandler)?.OnPointerDown(data);
            (area as IBeginDragHandler)?.OnBeginDrag(data);
            for (int i = 0; i < steps; i++)
            {
                // The distance is split evenly: "drag 100 0 4" moves 25 units a step, one frame
                // per step.
                data.delta = new Vector2(dx / steps, dy / steps);
                data.position += data.delta;
                ((IDragHandler)area).OnDrag(data);
                EngineHost.Frame();
            }
            (area as IEndDragHandler)?.OnEndDrag(data);
            (area as IPointerUpHandler)?.OnPointerUp(data);
        }

        /// <summary>Prints the shown objects (active, not scaled to nothing) that show something: texts, digits (flashing or not), buttons, toggles; where the ship is and how many enemies fly.</summary>
        static void PrintScreen()
        {
            EngineHost.Output.WriteLine("[screen] scene " + Application.loadedLevelName);
            foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>())
            {
                // Objects scaled to zero along x are skipped, and so are their shown states.
                if (go.transform.lossyScale.x == 0) continue;
                var digits = go.GetComponent<UIDigitsController>();
                var text = go.GetComponent<Text>();
                // A digits object counts as flashing when any animator on it or below it is in
                // state "Flash" on layer 0.
                var flashing = go.GetComponentsInChildren<Animator>().Any(a => a.GetCurrentAnimatorStateInfo(0).IsName("Flash"));
                // An attached Text takes precedence over the digits' value.
                if (digits != null) EngineHost.Output.WriteLine("[screen] " + go.name + " = " + (text != null ? text.text : digits.Value.ToString()) + (flashing ? " (flashing)" : ""));
                else if (text != null) EngineHost.Output.WriteLine("[screen] " + go.name + " \"" + text.text + "\"");
                else if (go.GetComponent<Button>() != null) EngineHost.Output.WriteLine("[screen] " + go.name + " (button)");
                else if (go.GetComponent<Toggle>() != null) EngineHost.Output.WriteLine("[screen] " + go.name + (go.GetComponent<Toggle>().isOn ? " (toggle on)" : " (toggle off)"));
            }
            var ship = Active<PlayerController>().FirstOrDefault();
            if (ship != null) EngineHost.Output.WriteLine("[screen] ship at (" + ship.transform.localPosition.x + ", " + ship.transform.localPosition.y + ")");
            // Every collider on layer 13 is counted, so the boss with its three cores counts as 4.
            var enemies = UnityEngine.Object.FindObjectsOfType<Collider2D>().Count(c => c.gameObject.layer == 13);
            if (enemies > 0) EngineHost.Output.WriteLine("[screen] enemies " + enemies);
        }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            Host.Start();
            // Input comes from the file named as the first argument, or else from standard input.
            var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            for (var line = input.ReadLine(); line != null; line = input.ReadLine())
            {
                // Each line except '#' comments is echoed before it plays.
                if (!line.TrimStart().StartsWith("#")) EngineHost.Output.WriteLine("> " + line.Trim());
                Host.Do(line);
            }
        }
    }
}
