// The start: the host's part of the engine. It registers the scenes, loads scene 0, runs the frame
// loop at 60 frames a second, and reads the device's part from standard input, one command a line:
//   tap X Y | down X Y | move X Y | up     a touch (finger 0), in screen pixels
//   click PATH                            the event system's pointer click on a UI object
//   key Escape                            a key press
//   pause | resume                        the app goes to the background and comes back
//   wait SECONDS                          lets the game run
//   show PATH                             prints the object's active state and position
// PATH is "Root/child/...". What the game prints with Debug.Log goes to standard output. The
// player ends at the end of input or when the game quits.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        const float Frame = 1f / 60f;

        public static int Main(string[] args)
        {
            Screen.SetResolution(1920, 1080, true);
            Application.persistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH")
                ?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "hospital");
            Scenes.Register();
            SceneManager.Load(0);
            Run(0.1f);

            string line;
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                string[] p = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (p.Length == 0 || p[0].StartsWith("#")) continue;
                try
                {
                    Execute(p);
                }
                catch (Exception e)
                {
                    Console.WriteLine("! " + line + ": " + e);
                }
            }
            return 0;
        }

        /// <summary>A path is the rest of the line (names may hold spaces).</summary>
        static string Path(string[] p) { return string.Join(" ", p, 1, p.Length - 1); }

        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        static void Run(float seconds)
        {
            for (float t = 0f; t < seconds && !Application.quitRequested; t += Frame) Engine.RunFrame(Frame);
        }

        static GameObject Named(string path)
        {
            GameObject go = Make.Find(path);
            if (go == null) throw new ArgumentException("no object at " + path);
            return go;
        }

        static void Execute(string[] p)
        {
            switch (p[0])
            {
                case "tap":
                    Input.SetTouch(0, new Vector2(F(p[1]), F(p[2])));
                    Run(Frame);
                    Input.ReleaseTouch(0);
                    Run(Frame * 2);
                    break;
                case "down":
                case "move":
                    Input.SetTouch(0, new Vector2(F(p[1]), F(p[2])));
                    Run(Frame);
                    break;
                case "up":
                    Input.ReleaseTouch(0);
                    Run(Frame * 2);
                    break;
                case "click":
                    EventSystem.Click(Named(Path(p)));
                    Run(Frame);
                    break;
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), p[1]));
                    Run(Frame);
                    break;
                case "pause":
                case "resume":
                    Engine.SendApplicationPause(p[0] == "pause");
                    Run(Frame);
                    break;
                case "wait":
                    Run(F(p[1]));
                    break;
                case "show":
                    GameObject go = Named(Path(p));
                    Vector3 pos = go.transform.position;
                    Text text = go.GetComponentInChildren<Text>(true);
                    Console.WriteLine(Path(p) + ": " + (go.activeInHierarchy ? "active" : "inactive") + " at " + pos
                        + (text != null ? " \"" + text.text + "\"" : ""));
                    break;
                default:
                    throw new ArgumentException("unknown command");
            }
        }
    }
}
