// The player's input, as commands: click PATH, choose PATH N, slide PATH V, tap X Y, drag PATH X Y,
// wait S and show. PATH is names from a scene root down, joined by '/'; X Y is a square (row, column).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public class Game
    {
        /// <summary>
        /// Every command moves time on in steps of this size, so "wait S" takes S / Frame steps:
        /// "wait 0.9" is 18 steps.
        /// </summary>
        public const float Frame = 0.05f;

        public Game()
        {
            // Numbers the game turns to text, such as the cool-down "0.75" the tests read from the
            // screen, then use a dot on any machine.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Player.Reset();
            // Scene 0 is the menu and 1 the game; the end screens' Menu button loads scene 0 by
            // this number.
            Player.AddScene(0, Scenes.BuildMenu);
            Player.AddScene(1, Scenes.BuildGame);
            SceneManager.LoadScene(0);
        }

        // Runs one command and returns what it prints
        public string Do(string command)
        {
            // Runs of spaces make no empty words, and a blank command prints nothing.
            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return "";
            }
            if (words[0] == "show")
            {
                return Show.Screen();
            }
            // A command short of its words, or a wait or tap whose numbers can't be read
            bool numbers = words[0] != "wait" && words[0] != "tap" || words.Skip(1).All(word => float.TryParse(word, CultureInfo.InvariantCulture, out _));
            if (words.Length < (words[0] == "tap" ? 3 : 2) || !numbers)
            {
                return "can't read " + command + "\n";
            }
            if (words[0] == "wait")
            {
                // The half-frame margin keeps float drift from adding a step: for 0.9 the last
                // step starts at 0.85.
                for (float time = 0; time < Number(words[1]) - Frame / 2; time += Frame)
                {
                    Player.Step(Frame);
                }
                return "";
            }
            if (words[0] == "tap")
            {
                // The press is held for one frame and released in the next.
                Player.SetMouse(Square(words[1], words[2]), true);
                Player.Step(Frame);
                Player.SetMouse(Square(words[1], words[2]), false);
                return "";
            }
            // Inactive objects count as absent, so a hidden panel gives "no ... on the screen".
            GameObject target = Find(words[1]);
            if (target == null)
            {
                return "no " + words[1] + " on the screen\n";
            }
            Action input;
            switch (words[0])
            {
                case "click":
                    Button button = target.GetComponent<Button>();
                    // The tests read this message to see that a paid upgrade's button is no longer
                    // clickable.
                    if (button == null || !button.interactable)
                    {
                        return words[1] + " can't be clicked\n";
                    }
                    input = button.onClick.Invoke;
                    break;
                case "choose":
                    input = () => target.GetComponent<Dropdown>().value = int.Parse(words[2]);
                    break;
                case "slide":
                    input = () => target.GetComponent<Slider>().value = Number(words[2]);
                    break;
                case "drag":
                    input = () => Drag(target, Square(words[2], words[3]));
                    break;
                default:
                    return "unknown command " + words[0] + "\n";
            }
            Player.Step(Frame, input);
            return "";
        }

        // A deploy button pressed, dragged to the square and released
        static void Drag(GameObject button, Vector3 square)
        {
            PointerEventData data = new PointerEventData();
            // One event object goes through down, drag and up. The mouse is held over the square
            // before OnDrag and let go only after OnPointerUp.
            button.GetComponent<IPointerDownHandler>().OnPointerDown(data);
            Player.SetMouse(square, true);
            button.GetComponent<IDragHandler>().OnDrag(data);
            button.GetComponent<IPointerUpHandler>().OnPointerUp(data);
            Player.SetMouse(square, false);
        }

        // An active object by its path from a scene root
        public static GameObject Find(string path)
        {
            // The path splits into at most two parts: the root name, and the rest as one slash
            // path for Transform.Find. "Canvas/HUD/Deploy/Pawn" gives "Canvas" and
            // "HUD/Deploy/Pawn". Among roots with the same name, the first whose target is active
            // wins.
            string[] names = path.Split('/', 2);
            foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && t.name == names[0]))
            {
                Transform found = names.Length == 1 ? root : root.Find(names[1]);
                if (found != null && found.gameObject.activeInHierarchy)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        static float Number(string word)
        {
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        // The camera looks straight down: screen (x, y) is the square's world (x, z)
        static Vector3 Square(string x, string y)
        {
            // "tap 3 4" gives (3, 4, 0), the point over Tile_3_4.
            return new Vector3(Number(x), Number(y), 0);
        }
    }
}
