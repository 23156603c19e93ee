// The two Unity scenes and their prefabs, built in code: names, tags, components, field values and
// button wiring, as the scenes would hold them. Art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using Managers;
using Map;
using Pieces.Black;
using Pieces.White;
using UI;
using UIPanel;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Static builders that Game registers as scene 0 (BuildMenu) and scene 1 (BuildGame). Beyond
    /// the two read-only tables they keep no state, so each build makes fresh objects, and the
    /// tests reach every object here by its name path. Inactive objects stay hidden from Game.Find
    /// until the game turns them on.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Entry i becomes menu item Item{i}. Its name is the text before the first ':' and its
        /// description the text after ": ", so "First Blood: 1 kill" gives name "First Blood" and
        /// description "1 kill". The tests' achievement numbers line up with these positions: 1 is
        /// First Blood and 10 is Royal Plate.
        /// </summary>
        static readonly string[] achievements =
        {
            "Castle: upgrade a rook", "First Blood: 1 kill", "Hunter: 10 kills", "Slayer: 17 kills",
            "Legend: 100 kills", "Broke: spend all money", "Quick Start: start a wave with 35 s left",
            "Sacrifice: lose one piece and the game", "Flawless: win without a loss", "Unused: not awarded",
            "Royal Plate: upgrade a queen", "Two Dimensions: rook's second upgrade", "Mengma: bishop's third upgrade"
        };

        /// <summary>
        /// Black uses a kind's position among these keys as its level, so the listing order, Pawn
        /// (0) through King (5), sets every black piece's stats and reward.
        /// </summary>
        static readonly Dictionary<string, Func<GameObject, BlackPiece>> blacks = new Dictionary<string, Func<GameObject, BlackPiece>>
        {
            ["Pawn"] = o => o.AddComponent<BlackPawn>(), ["Knight"] = o => o.AddComponent<BlackKnight>(),
            ["Bishop"] = o => o.AddComponent<BlackBishop>(), ["Rook"] = o => o.AddComponent<BlackRook>(),
            ["Queen"] = o => o.AddComponent<BlackQueen>(), ["King"] = o => o.AddComponent<BlackKing>(),
        };

        /// <summary>
        /// Every object in both scenes comes from here. A null parent leaves it a scene root, which
        /// is how Game.Find starts its path, and active false keeps it out of Find's results until
        /// something activates it.
        /// </summary>
        static GameObject Make(string name, Transform parent = null, bool active = true)
        {
            GameObject gameObject = new GameObject(name);
            gameObject.transform.SetParent(parent);
            gameObject.SetActive(active);
            return gameObject;
        }

        static Text Label(string name, Transform parent, string text, bool active = true)
        {
            Text label = Make(name, parent, active).AddComponent<Text>();
            label.text = text;
            return label;
        }

        /// <summary>
        /// The caption is a Text on the button's own object, so show lists it under the button's
        /// path. Buttons built without a listener get none here; the menu buttons are handed to the
        /// panel components as fields instead.
        /// </summary>
        static Button MakeButton(string name, Transform parent, string text, Action onClick = null)
        {
            Button button = Make(name, parent).AddComponent<Button>();
            button.gameObject.AddComponent<Text>().text = text;
            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }
            return button;
        }

        /// <summary>
        /// Board x becomes world x, board y becomes world z, and height becomes world y, so
        /// Square(3, 4, 0.5f) is (3, 0.5, 4). The move test reads a piece's square back this way.
        /// </summary>
        static Vector3 Square(int x, int y, float height)
        {
            return new Vector3(x, height, y);
        }

        // Scene 0: the main menu
        public static void BuildMenu()
        {
            Make("AchievementManager").AddComponent<AchievementManager>();
            // The settings test finds this source by the root path Music and expects the music
            // slider's value on its volume.
            Make("Music").AddComponent<AudioSource>();
            Transform canvas = Make("Canvas").transform;

            // The panel starts inactive, so Find reports it absent until the Achievements button
            // opens it; the menu test relies on that.
            UIAchievementsPanel achievementsPanel = Make("Achievements", canvas, false).AddComponent<UIAchievementsPanel>();
            achievementsPanel.thisPanel = achievementsPanel.transform;
            achievementsPanel.btn_Back = MakeButton("Back", achievementsPanel.transform, "Back");
            achievementsPanel.content = Make("Content", achievementsPanel.transform).transform;
            // Items are numbered from 0 in table order. Each has a "???" mask that is active and a
            // name that is not, and the achievements test expects a won item to lose its mask and
            // show its name.
            for (int i = 0; i < achievements.Length; i++)
            {
                AchievementItem item = Make("Item" + i, achievementsPanel.content).AddComponent<AchievementItem>();
                item.mask = Label("Mask", item.transform, "???").gameObject;
                // Split(':') takes only the text before the first colon.
                item.achievementName = Label("Name", item.transform, achievements[i].Split(':')[0], false);
                // Element 1 is the text between the first and second ": ", so each description
                // must not hold ": " itself.
                item.achieveDescription = Label("Description", item.transform, achievements[i].Split(": ")[1]);
            }

            UIMainMenuPanel menu = Make("Menu", canvas).AddComponent<UIMainMenuPanel>();
            menu.btn_Start = MakeButton("Start", menu.transform, "Start");
            menu.btn_Achievements = MakeButton("Achievements", menu.transform, "Achievements");
            menu.btn_Setting = MakeButton("Settings", menu.transform, "Settings");
            menu.btn_Exit = MakeButton("Exit", menu.transform, "Exit");
            // The same builder makes the in-game settings panel, so both scenes share the
            // Canvas/Settings paths.
            menu.SettingPanel = SettingPanel(canvas);
            menu.AchievementsPanel = achievementsPanel.transform;
        }

        /// <summary>
        /// Built inactive, with options added in order, so option indices 0 to 3 are what the
        /// choose command selects. The settings test expects 3 to give 1280 x 720 windowed and 0 to
        /// give 1920 x 1080 full screen.
        /// </summary>
        static Transform SettingPanel(Transform canvas)
        {
            UISettingPanel panel = Make("Settings", canvas, false).AddComponent<UISettingPanel>();
            panel.thisPanel = panel.transform;
            panel.dropdown_ScreenSet = Make("Resolution", panel.transform).AddComponent<Dropdown>();
            foreach (string option in new[] { "1920 X 1080 (全屏)", "1920 X 1080", "1600 X 900", "1280 X 720" })
            {
                panel.dropdown_ScreenSet.options.Add(new Dropdown.OptionData(option));
            }
            // The names Music and Effects are the slide paths; the tests expect the first to reach
            // the menu's Music source and the second the AudioManager's source.
            panel.volumeMusicSlider = Make("Music", panel.transform).AddComponent<Slider>();
            panel.volumeFxSlider = Make("Effects", panel.transform).AddComponent<Slider>();
            panel.btn_Back = MakeButton("Back", panel.transform, "Back");
            return panel.transform;
        }

        // Scene 1: the board, the pieces, the waves, the CGs and the in-game UI
        public static void BuildGame()
        {
            // The MainCamera tag is what Unity's Camera.main looks up.
            Make("Main Camera").AddComponent<Camera>().gameObject.tag = "MainCamera";
            GameManager gameManager = Make("GameManager").AddComponent<GameManager>();
            gameManager.gameObject.AddComponent<MouseManager>();
            // The in-game settings test reads the effects volume from the AudioSource on this same
            // object.
            Make("AudioManager").AddComponent<AudioManager>().gameObject.AddComponent<AudioSource>();

            // These clips are blank, but their names are kept because the show output names them;
            // the fight test looks for "walk" there.
            Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
            foreach (string clip in new[] { "walk", "attack", "die_1", "die_2" })
            {
                clips[clip] = new AudioClip { name = clip };
            }
            // Each effect is passed through Player.Asset before it is stored, as are the white
            // prefabs, deploy ghosts and end screens below, which the pieces and managers then use
            // as prefab references.
            Dictionary<string, GameObject> effects = new Dictionary<string, GameObject>();
            foreach (string effect in new[] { "Eff_Attack", "Eff_Hit", "Eff_Die_1", "Eff_Die_2" })
            {
                effects[effect] = Player.Asset(Make(effect));
            }
            // One shared material, compared by its name "Default" in the selection test after a
            // piece is deselected.
            Material defMaterial = new Material { name = "Default" };

            // 8 x 8 tiles make the 64 entries the start test expects in TileMap. Each tile is
            // named Tile_x_y, which is the name PieceSpawner placement and Black look up.
            Transform board = Make("Board").transform;
            for (int x = 1; x <= 8; x++)
            {
                for (int y = 1; y <= 8; y++)
                {
                    Tile tile = Make("Tile_" + x + "_" + y, board).AddComponent<Tile>();
                    // x is the row, with white on rows 1 and 2 and black coming from row 8,
                    // because EnemyMovement walks a piece to x - 1.
                    tile.coordination = new Vector2Int(x, y);
                    tile.gameObject.tag = "Tile";
                    tile.gameObject.AddComponent<Collider>();
                    tile.transform.localPosition = Square(x, y, 0);
                }
            }

            // The white piece prefabs: child 1 holds the range markers, the Eff_* children the highlights
            Dictionary<string, WhitePiece> whites = new Dictionary<string, WhitePiece>
            {
                ["Pawn"] = White<WhitePawn>("Pawn", "Pawn", 30, 3, 1f, 1, 3, new[] { new[] { 1, -1 }, new[] { 1, 0 }, new[] { 1, 1 } }),
                ["Knight"] = White<WhiteKnight>("Knight", "Knight", 20, 4, 1.2f, 2, 5, Knight(false), Knight(true)),
                ["Bishop"] = White<WhiteBishop>("Bishop", "Bishop", 20, 4, 1.2f, 2, 5, Lines(1, 2, false, true), Lines(3, 3, false, true)),
                ["Rook"] = White<WhiteRook>("Rook", "Rock", 25, 5, 1.5f, 2, 6, Lines(1, 3, true, false), Lines(4, 5, true, false)),
                ["Queen"] = White<WhiteQueen>("Queen", "Queen", 40, 6, 1f, 2, 8, Lines(1, 1, true, true).Concat(Lines(2, 2, true, false)), Lines(2, 2, false, true).Concat(Lines(3, 3, true, false))),
                ["King"] = White<WhiteKing>("King", "King", 40, 5, 1f, 1, 10, Lines(1, 1, true, true)),
            };
            // Every white prefab gets a MeshRenderer using the shared default material, which the
            // selection test expects to switch to "Select" and back.
            foreach (WhitePiece white in whites.Values)
            {
                white.gameObject.AddComponent<MeshRenderer>().material = defMaterial;
                white.walkFX = clips["walk"];
                white.attackFX = clips["attack"];
                Effects(white, effects, clips);
            }
            // Set after White has tagged every piece "White Piece", so only the king carries this
            // tag.
            whites["King"].gameObject.tag = "White King";

            (string, int, int)[] army = { ("Rook", 1, 1), ("Bishop", 1, 3), ("Queen", 1, 4), ("King", 1, 5), ("Pawn", 2, 4), ("Pawn", 2, 5) };
            // Six spawners, so the opening and win tests expect six white pieces. The tests tap
            // these squares as row and column: 1 1 is the rook, 1 4 the queen, 2 4 and 2 5 the
            // pawns.
            foreach ((string kind, int x, int y) in army)
            {
                board.Find("Tile_" + x + "_" + y).gameObject.AddComponent<PieceSpawner>().piecePrefeb = whites[kind].gameObject;
            }

            // Six inactive waves of black pieces, each on its square of the last rows
            string[][] waves =
            {
                new[] { "Pawn 8 4", "Pawn 8 5" },
                new[] { "Pawn 8 3", "Pawn 8 4", "Pawn 8 5" },
                new[] { "Knight 8 3", "Pawn 8 4", "Pawn 8 5" },
                new[] { "Bishop 8 3", "Rook 8 4", "Pawn 7 5", "Pawn 7 6" },
                new[] { "Rook 8 3", "Queen 8 6", "Pawn 7 4", "Pawn 7 5" },
                new[] { "Queen 8 3", "King 8 4", "Pawn 7 4", "Pawn 7 5", "Pawn 7 6" },
            };
            // Each wave is an inactive WaveN object that holds its black pieces. UIManager
            // receives the array, and the wave tests expect wave 1's two pawns as the two enemies
            // on the board.
            Transform wavesRoot = Make("Waves").transform;
            GameObject[] waveObjects = new GameObject[waves.Length];
            for (int i = 0; i < waves.Length; i++)
            {
                waveObjects[i] = Make("Wave" + (i + 1), wavesRoot, false);
                foreach (string spawn in waves[i])
                {
                    string[] words = spawn.Split(' ');
                    // Each entry reads "Kind x y". Wave pieces step once every 1 s.
                    Black(words[0], int.Parse(words[1]), int.Parse(words[2]), waveObjects[i].transform, board, 1f, effects, clips);
                }
            }

            // The first CG, with its black and white pieces; the second CG clears them
            GameObject cg1 = Make("CG1");
            // The start test expects this director still mid-play after 0.9 s, short of its 5 s
            // duration.
            cg1.AddComponent<PlayableDirector>().duration = 5;
            cg1.AddComponent<StartCG>();
            GameObject cg2 = Make("CG2", null, false);
            // The opening test waits this 3 s duration after Rules/Start before it expects the
            // tutorial.
            cg2.AddComponent<PlayableDirector>().duration = 3;
            GameObject blackInCG1 = Make("BlackInCG1");
            // A 1000 s move interval keeps these two pieces from stepping during the CG, and the
            // opening test counts them in blackInGame until the rules are dismissed.
            Black("King", 8, 5, blackInCG1.transform, board, 1000f, effects, clips);
            Black("Queen", 8, 4, blackInCG1.transform, board, 1000f, effects, clips);
            GameObject whiteInCG1 = Make("WhiteInCG1");
            // Only a model with no piece component, placed on the white king's square (1, 5).
            Make("White_King_Model", whiteInCG1.transform).transform.localPosition = Square(1, 5, 0.5f);

            Transform canvas = Make("Canvas").transform;
            gameManager.dialogueContent = Make("Dialogue", canvas).transform;
            // The sets are kept inactive under DialogueSets; the start test expects copies named
            // Line1(Clone) under Canvas/Dialogue once the CG reaches them.
            gameManager.example = Make("DialogueSets", canvas, false).transform;
            string[][] dialogues =
            {
                new[] { "Black King: Your kingdom ends tonight.", "White King: Not while my army stands.", "Black King: Then watch it fall, wave by wave." },
                new[] { "White King: Hold the line!" }, new[] { "Black Queen: Forward!" }, new[] { "White Queen: For the king!" },
                new[] { "Black Rook: Break their walls." }, new[] { "White Rook: The walls hold." },
                new[] { "Black King: Enough!" }, new[] { "White King: It is over." },
            };
            // Set numbers start at 1 and line numbers start at 1 within each set.
            for (int i = 0; i < dialogues.Length; i++)
            {
                Transform set = Make("Set" + (i + 1), gameManager.example).transform;
                for (int j = 0; j < dialogues[i].Length; j++)
                {
                    Label("Line" + (j + 1), set, dialogues[i][j]);
                }
            }

            GameObject rules = Make("Rules", canvas);
            Label("Text", rules.transform, "Rules: deploy white pieces on rows 1-2, move them while no enemy is on the board, and keep your king alive through six waves.");
            // The rules page is the only active page at start, and its Start button hands over to
            // CG2.
            MakeButton("Start", rules.transform, "Start", gameManager.StartCG2);
            GameObject tutorial = Make("Tutorial", canvas, false);
            Label("Text", tutorial.transform, "Tutorial: drag a deploy button onto the board, click a piece to select and upgrade it, click a square to move it, then start the next wave.");
            // Initialize runs before the tutorial hides itself. The opening test expects the HUD's
            // health bar found and the tutorial gone after OK.
            MakeButton("OK", tutorial.transform, "OK", () =>
            {
                gameManager.Initialize();
                tutorial.SetActive(false);
            });
            // Shown only in the prepare phase; the prepare test expects it gone once a wave
            // starts.
            GameObject timer = Make("Timer", canvas, false);
            Label("Text", timer.transform, "Prepare phase");

            Transform settingPanel = SettingPanel(canvas);
            // The HUD starts inactive, and its labels hold starting text that UIManager
            // overwrites. The wave test expects Wave "1", TotalEnemy "2" and Remaining "02" once
            // the first wave starts.
            GameObject hud = Make("HUD", canvas, false);
            UIManager uiManager = hud.AddComponent<UIManager>();
            uiManager.piaceText = Label("MovePoints", hud.transform, "10");
            uiManager.moneyText = Label("Money", hud.transform, "20");
            uiManager.nowLevel = Label("Wave", hud.transform, "0");
            uiManager.totalEnemy = Label("TotalEnemy", hud.transform, "0");
            uiManager.remainings = Label("Remaining", hud.transform, "00");
            uiManager.destoryEnemyText = Label("Destroyed", hud.transform, "Amount: 0");
            uiManager.enemyCreat = waveObjects;
            uiManager.Btn = MakeButton("Settings", hud.transform, "Settings");
            uiManager.SettingPanel = settingPanel;
            // The in-game settings test expects two clicks here to show "Amount: 10".
            MakeButton("DestroyEnemy", hud.transform, "Destroy enemy", uiManager.DestoryEnemy);
            MakeButton("NextWave", hud.transform, "Next wave", gameManager.NextWave);
            MakeButton("BuyMovePoint", hud.transform, "Move point (3)", gameManager.AddPice);
            Transform deploy = Make("Deploy", hud.transform).transform;
            // Cost is both shown in the caption and stored in PurchaseInfo, so dragging a pawn
            // drops money from 20 to 17 in the deploy test. Kind names must match keys of the
            // white prefab table.
            foreach ((string kind, int cost) in new[] { ("Pawn", 3), ("Knight", 5), ("Bishop", 5), ("Rook", 6), ("Queen", 9) })
            {
                DeployButton button = Make(kind, deploy).AddComponent<DeployButton>();
                button.gameObject.AddComponent<Text>().text = kind + " (" + cost + ")";
                button.addEffect = Make("Glow", button.transform, false);
                button.PurchaseInfo = new PurchaseInfo { followMouse = Player.Asset(Make("Ghost_" + kind)), piecePrefeb = whites[kind].gameObject, cost = cost };
            }
            // The opening test checks the path mine/Hp_1/Hp_2 to see that the HUD is up.
            Transform hp = Make("mine", hud.transform).transform;
            Make("Hp_2", Make("Hp_1", hp).transform).AddComponent<Image>();

            // Rows follow the kinds order below, one caption per upgrade button.
            string[][] upgrades =
            {
                new[] { "Side step", "+3 attack", "Faster attack" }, new[] { "Wider range", "Faster attack", "+4 attack" },
                new[] { "Wider range", "+4 attack", "Faster attack" }, new[] { "Longer range", "+4 attack", "Faster attack" },
                new[] { "Longer range", "+5 attack", "Faster attack" }, new[] { "+9999 attack, slower", "+50 health", "+5 defence" },
            };
            string[] kinds = { "Pawn", "Knight", "Bishop", "Rook", "Queen", "King" };
            GameObject[] panels = new GameObject[kinds.Length];
            // Panels are named {Kind}UI and start inactive; selecting a piece shows its panel, as
            // in Canvas/RookUI.
            for (int i = 0; i < kinds.Length; i++)
            {
                panels[i] = Make(kinds[i] + "UI", canvas, false);
                panels[i].AddComponent<UpgradeUI>();
                Label("Name", panels[i].transform, kinds[i]);
                Make("Icon", panels[i].transform);
                Property property = Make("Property", panels[i].transform).AddComponent<Property>();
                property.attackText = Label("Attack", property.transform, "");
                property.coolDownText = Label("CoolDown", property.transform, "");
                property.healthText = Label("Health", property.transform, "");
                property.defenceText = Label("Defence", property.transform, "");
                for (int j = 0; j < 3; j++)
                {
                    // The caption adds the prefab's cost for that upgrade. The pawn's costs {3, 2,
                    // 2} give "Side step (3)", "+3 attack (2)" and "Faster attack (2)", which is
                    // why three pawn upgrades take money from 20 to 13.
                    MakeButton("Upgrade" + (j + 1), panels[i].transform, upgrades[i][j] + " (" + whites[kinds[i]].upgradeCost[j] + ")").gameObject.AddComponent<Image>();
                }
            }

            // Starting move points and money. The tests count from these: 10 - 1 = 9 after a move,
            // 11 and 17 after buying a point.
            gameManager.moveCost = 10;
            gameManager.currentMoney = 20;
            gameManager.selectMaterial = new Material { name = "Select" };
            gameManager.defMaterial = defMaterial;
            gameManager.waves = wavesRoot.gameObject;
            // The panel order must match kinds: 0 Pawn through 5 King.
            gameManager.pawnUI = panels[0];
            gameManager.knightUI = panels[1];
            gameManager.bishopUI = panels[2];
            gameManager.rookUI = panels[3];
            gameManager.queenUI = panels[4];
            gameManager.kingUI = panels[5];
            gameManager.timeUI = timer;
            gameManager.ui2 = hud;
            gameManager.startCg2 = cg2;
            // Both end screens are root assets; the tests find them as GameOver(Clone) and
            // Win(Clone).
            gameManager.overUI = EndScreen("GameOver", "Your king has fallen.");
            gameManager.winUI = EndScreen("Win", "Victory: all six waves are beaten.");
            gameManager.tutorial1 = tutorial;
            gameManager.GuiZeUI = rules;
            gameManager.blackInCG1 = blackInCG1;
            gameManager.whiteInCG1 = whiteInCG1;
        }

        /// <summary>
        /// Built inactive as a root. Its Menu button reloads scene 0, which the achievements test
        /// uses to get back to the menu.
        /// </summary>
        static GameObject EndScreen(string name, string text)
        {
            GameObject screen = Player.Asset(Make(name, null, false));
            Label("Text", screen.transform, text);
            MakeButton("Menu", screen.transform, "Back to menu", () => SceneManager.LoadScene(0));
            return screen;
        }

        /// <summary>
        /// Builds one white prefab. Every offset of ranges[0] becomes an active Marker and every
        /// later range an inactive one. For the rook, Lines(1, 3) gives 12 active straight markers
        /// and Lines(4, 5) gives 8 inactive ones. effectName goes into the Eff_* child names,
        /// giving Eff_Rock_AtkRange_1 for the rook as its test expects.
        /// </summary>
        static T White<T>(string kind, string effectName, int health, int attack, float coolDown, int defence, int upgradeCost, params IEnumerable<int[]>[] ranges) where T : WhitePiece, new()
        {
            T piece = Player.Asset(Make("White_" + kind)).AddComponent<T>();
            piece.gameObject.tag = "White Piece";
            piece.gameObject.AddComponent<Collider>();
            Stats(piece, health, attack, coolDown, defence);
            // The first upgrade costs the given amount and the other two one less each: queen 8
            // gives {8, 7, 7} and rook 6 gives {6, 5, 5}.
            piece.upgradeCost = new[] { upgradeCost, upgradeCost - 1, upgradeCost - 1 };
            Make("Model", piece.transform);
            Transform range = Make("Range", piece.transform).transform;
            for (int i = 0; i < ranges.Length; i++)
            {
                foreach (int[] offset in ranges[i])
                {
                    // Offsets map to (dx, 0, dy), the same x and z layout as the board squares.
                    Make("Marker", range, i == 0).transform.localPosition = new Vector3(offset[0], 0, offset[1]);
                }
            }
            piece.effectPoint = Make("EffectPoint", piece.transform).transform;
            // The attack-range and move-range highlights and their children all start inactive;
            // the selection test expects the two Eff_* objects to appear on select and go on
            // deselect.
            Transform attackRange = Make("Eff_" + effectName + "_AtkRange_1", piece.transform, false).transform;
            Make("SkillRange", attackRange, false);
            Transform moveRange = Make("Eff_" + effectName + "_MoveRange_1", piece.transform, false).transform;
            foreach (string child in new[] { "MoveSkill", "OutsideRange", "InsideRange" })
            {
                Make(child, moveRange, false);
            }
            return piece;
        }

        /// <summary>
        /// Stats come from the kind's level in the blacks table: health 8 + 4·level, attack 3 +
        /// level/2, defence level/2 (integer halves), cooldown 1.5 s, reward 2 + level. A pawn
        /// (level 0) has 8, 3, 0 and earns 2; a king (level 5) has 28, 5, 2 and earns 7. Two wave-1
        /// pawns therefore lift money from 20 to 24 in the fight test.
        /// </summary>
        static void Black(string kind, int x, int y, Transform parent, Transform board, float moveInterval, Dictionary<string, GameObject> effects, Dictionary<string, AudioClip> clips)
        {
            GameObject gameObject = Make("Black_" + kind, parent);
            BlackPiece piece = blacks[kind](gameObject);
            int level = blacks.Keys.ToList().IndexOf(kind);
            Stats(piece, 8 + 4 * level, 3 + level / 2, 1.5f, level / 2);
            piece.costToEarn = 2 + level;
            // The tile must already exist under the board; EnemyMovement.Start then writes this
            // piece into the tile.
            piece.currentTile = board.Find("Tile_" + x + "_" + y).GetComponent<Tile>();
            piece.walkFX = clips["walk"];
            piece.attackFX = clips["attack"];
            gameObject.AddComponent<EnemyMovement>().moveInterval = moveInterval;
            Make("Model", gameObject.transform);
            Transform range = Make("Range", gameObject.transform).transform;
            // Three markers at x - 1, covering the row the piece walks toward and its two
            // diagonals.
            for (int i = -1; i <= 1; i++)
            {
                Make("Marker", range).transform.localPosition = new Vector3(-1, 0, i);
            }
            piece.effectPoint = Make("EffectPoint", gameObject.transform).transform;
            Effects(piece, effects, clips);
            // Placed once its children are made, so that they move with it
            gameObject.transform.position = Square(x, y, 0.5f);
        }

        /// <summary>
        /// Sets maxHealth only; the tests read currentHealth against it.
        /// </summary>
        static void Stats(Piece piece, int health, int attack, float coolDown, int defence)
        {
            piece.maxHealth = health;
            piece.attackDamage = attack;
            piece.attackCoolDown = coolDown;
            piece.defence = defence;
        }

        /// <summary>
        /// Both death effects and both death clips are stored as arrays of two.
        /// </summary>
        static void Effects(Piece piece, Dictionary<string, GameObject> effects, Dictionary<string, AudioClip> clips)
        {
            piece.attackEffectPrefeb = effects["Eff_Attack"];
            piece.hitEffectPrefeb = effects["Eff_Hit"];
            piece.dieEffect = new[] { effects["Eff_Die_1"], effects["Eff_Die_2"] };
            piece.dieFX = new[] { clips["die_1"], clips["die_2"] };
        }

        // The knight's 5 x 5 square less its centre, corners apart
        static IEnumerable<int[]> Knight(bool corners)
        {
            // i walks the 5 x 5 grid: dx = i / 5 - 2 and dy = i % 5 - 2, so i = 0 is (-2, -2) and
            // i = 12 is the centre (0, 0).
            for (int i = 0; i < 25; i++)
            {
                int dx = i / 5 - 2, dy = i % 5 - 2;
                // With corners false this keeps 25 - 1 - 4 = 20 offsets; with corners true it
                // keeps only the 4 (±2, ±2) corners.
                if ((Math.Abs(dx) == 2 && Math.Abs(dy) == 2) == corners && (dx != 0 || dy != 0))
                {
                    yield return new[] { dx, dy };
                }
            }
        }

        // Squares from distance `from` to `to` along the straight and/or diagonal lines
        static IEnumerable<int[]> Lines(int from, int to, bool straight, bool diagonal)
        {
            // Each distance adds 4 offsets for straight or diagonal lines alone, or 8 for both.
            // Lines(1, 1, true, true) gives the king's 8 neighbours, and the queen's first range
            // is 8 + 4 = 12 offsets.
            for (int distance = from; distance <= to; distance++)
            {
                for (int dx = -1; dx <= 1; dx++)
                {
                    for (int dy = -1; dy <= 1; dy++)
                    {
                        bool isDiagonal = dx != 0 && dy != 0;
                        // The (0, 0) direction is skipped, so a piece's own square is never in
                        // range.
                        if ((dx != 0 || dy != 0) && (isDiagonal ? diagonal : straight))
                        {
                            yield return new[] { dx * distance, dy * distance };
                        }
                    }
                }
            }
        }
    }
}
