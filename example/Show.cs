// What `show` prints: the scene, screen and volumes; the board and its pieces; every UI element shown,
// with its text or value; the sounds played since the last show.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Managers;
using Pieces.White;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

namespace Example
{
    public static class Show
    {
        /// <summary>
        /// Sections come in a fixed order and each depends on what exists: with no
        /// AchievementManager instance the achievements line is dropped, and with no GameManager
        /// instance the money line, the board and the piece list are dropped.
        /// </summary>
        public static string Screen()
        {
            StringBuilder text = new StringBuilder();
            // Each active AudioSource adds its volume, separated by spaces, so one source at full
            // volume and one at half give "sources 1 0.5".
            text.AppendLine("scene " + Player.scene + ", screen " + UnityEngine.Screen.width + " x " + UnityEngine.Screen.height
                + (UnityEngine.Screen.fullScreen ? " full screen" : " windowed") + ", volume: music " + UISettingPanel.volumeMusic
                + ", effects " + UISettingPanel.volumeFx + ", sources " + string.Join(" ", Object.FindObjectsOfType<AudioSource>().Select(s => s.volume)));
            if (AchievementManager.Instance != null)
            {
                text.AppendLine("achievements won: " + string.Join(", ", AchievementManager.Instance.achievementList));
            }
            GameManager game = GameManager.Instance;
            if (game != null)
            {
                // The timer shows only while timeUI is active, with one decimal, so 12.34 seconds
                // prints as "timer 12.3".
                text.AppendLine("money " + game.currentMoney + ", move points " + game.moveCost + ", wave " + game.boci
                    + (game.isPreparePhase ? ", prepare phase" : "") + (game.timeUI.activeSelf ? ", timer " + game.timer.ToString("0.0") : "")
                    + (game.kingIsDead ? ", the king is dead" : ""));
                // Rows run from x = 8 down to 1 and columns from y = 1 to 8, so TileMap is read as
                // (row, column) and row 8 is printed first.
                for (int x = 8; x >= 1; x--)
                {
                    text.Append(x + " ");
                    for (int y = 1; y <= 8; y++)
                    {
                        Piece piece = game.TileMap[new Vector2Int(x, y)].currentPiece;
                        string letter = piece == null ? "." : Letter(piece);
                        // Each cell is three characters wide: " K ", or "[K]" for the selected
                        // white piece. This puts every letter under its column number in the
                        // footer line.
                        text.Append(piece != null && piece == game.currentSelectedWhitePiece ? "[" + letter + "]" : " " + letter + " ");
                    }
                    text.AppendLine();
                }
                text.AppendLine("   1  2  3  4  5  6  7  8");
                // White pieces are listed before black ones, and null entries and pieces with no
                // currentTile are left out.
                foreach (Piece piece in game.whitesInGame.Cast<Piece>().Concat(game.blackInGame).Where(p => p != null && p.currentTile != null))
                {
                    text.AppendLine(Letter(piece) + " " + piece.name + " at " + piece.currentTile.coordination.x + "," + piece.currentTile.coordination.y
                        + ": health " + piece.currentHealth + "/" + piece.maxHealth + ", attack " + piece.attackDamage
                        + ", cool-down " + piece.attackCoolDown.ToString("0.##") + ", defence " + piece.defence + Selected(piece, game));
                }
            }
            // Only objects for which Element finds something are listed, each after its full path
            // from the root.
            foreach (Transform shown in Object.FindObjectsOfType<Transform>())
            {
                string element = Element(shown.gameObject);
                if (element != "")
                {
                    text.AppendLine(Path(shown) + element);
                }
            }
            text.AppendLine("sounds: " + string.Join(", ", Player.sounds.Select(s => s == null ? "none" : s.name)));
            // The list is emptied after it is printed, so a second call right away shows "sounds:
            // " with nothing after it.
            Player.sounds.Clear();
            return text.ToString();
        }

        /// <summary>
        /// Drops the first five characters of the type name and keeps the initial, so a type named
        /// WhiteRook gives "Rook" and then R. Knight maps to N so it differs from King, and any
        /// piece that is not a WhitePiece gets lower case.
        /// </summary>
        static string Letter(Piece piece)
        {
            string kind = piece.GetType().Name.Substring(5);
            string letter = kind == "Knight" ? "N" : kind.Substring(0, 1);
            return piece is WhitePiece ? letter : letter.ToLower();
        }

        // The selected piece: its material and the highlights and ranges it shows
        static string Selected(Piece piece, GameManager game)
        {
            if (piece != game.currentSelectedWhitePiece)
            {
                return "";
            }
            List<string> shown = new List<string>();
            for (int i = 0; i < piece.transform.childCount; i++)
            {
                Transform child = piece.transform.GetChild(i);
                // Only active direct children whose names start with Eff_ are listed, each
                // followed by its own active children as "parent/child". Deeper levels are not
                // read.
                if (child.name.StartsWith("Eff_") && child.gameObject.activeSelf)
                {
                    shown.Add(child.name);
                    shown.AddRange(Enumerable.Range(0, child.childCount).Select(child.GetChild).Where(c => c.gameObject.activeSelf).Select(c => child.name + "/" + c.name));
                }
            }
            return ", selected (" + piece.GetComponent<MeshRenderer>().material.name + "), showing " + string.Join(", ", shown);
        }

        /// <summary>
        /// Appends one tag for each UI component found on the object, and an empty result tells
        /// Screen to skip the object.
        /// </summary>
        static string Element(GameObject shown)
        {
            string element = "";
            Button button = shown.GetComponent<Button>();
            if (button != null)
            {
                element += " [button" + (button.interactable ? "" : ", disabled") + "]";
            }
            if (shown.GetComponent<Text>() is Text label)
            {
                element += " \"" + label.text + "\"";
            }
            if (shown.GetComponent<Dropdown>() is Dropdown dropdown)
            {
                element += " [list] " + dropdown.options[dropdown.value].text;
            }
            if (shown.GetComponent<Slider>() is Slider slider)
            {
                element += " [slider] " + slider.value;
            }
            // An object with a Button shows only the button tag, not the fill of its Image.
            if (shown.GetComponent<Image>() is Image image && button == null)
            {
                element += " [image] fill " + image.fillAmount.ToString("0.##");
            }
            // A director appears only while its time is below its duration, so time 0.5 of 2 gives
            // "[playing] 0.5 of 2 s", and it drops out once it reaches the end.
            if (shown.GetComponent<PlayableDirector>() is PlayableDirector director && director.time < director.duration)
            {
                element += " [playing] " + director.time.ToString("0.0") + " of " + director.duration + " s";
            }
            return element;
        }

        static string Path(Transform shown)
        {
            // Joins names from the root down with slashes, giving for example Canvas/Panel/Title.
            return shown.parent == null ? shown.name : Path(shown.parent) + "/" + shown.name;
        }
    }
}
