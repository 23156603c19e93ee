/*
 * Holds the central state of the board scene. At Awake it indexes every Tile by coordinate, and it
 * tracks the live white and black pieces in two lists, along with money and the move budget for
 * each wave. Update switches between a prepare phase, which counts down from 90 seconds while
 * enemyClear is set and the king lives, and the combat phase; NextWave turns on the next wave
 * object and resets the countdown. During the prepare phase, BeginDeploy, OnDeployDrag and EndDrag
 * are called in that order to drag a bought piece onto a tile, paying through CheckCost.
 * SelectPiece and DeselectPiece show and hide range effects and UI on the chosen white piece,
 * telling its type from its instance name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Map;
using Pieces.Black;
using Pieces.White;
using Tools;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Managers
{
    public class GameManager : Singleton<GameManager>
    {

        /// <summary>
        /// White pieces now on the board: AddWhitePiece and RegisterWhitePiece add to it, and the
        /// Remove methods take from it.
        /// </summary>
        public List<WhitePiece> whitesInGame;

        public List<BlackPiece> blackInGame;

        /// <summary>
        /// Every Tile in the scene, keyed by its coordination and built once in InitializeMap; two
        /// tiles with the same coordinate make Dictionary.Add throw during Awake.
        /// </summary>
        public Dictionary<Vector2Int, Tile> TileMap;

        /// <summary>
        /// The piece whose ranges and UI are shown, or null when nothing is selected; MouseManager
        /// moves this piece when a tile is clicked.
        /// </summary>
        public WhitePiece currentSelectedWhitePiece;

        public WhitePiece selectedWhitePiece;
        public Material selectMaterial;
        public Material defMaterial;

        /// <summary>
        /// Movement points for the current wave: NextWave resets it to 10, AddPice buys one more
        /// for 3 money, and DrainMovementCost spends it.
        /// </summary>
        public int moveCost;

        /// <summary>
        /// Set from BeginDeploy until EndDrag; MouseManager ignores clicks while it is set, so a
        /// drag cannot also select or move a piece.
        /// </summary>
        public bool deployFlag;

        /// <summary>
        /// True only while the drag preview is snapped onto a tile whose coordination.x is 1 or 2;
        /// EndDrag places a piece only in that case.
        /// </summary>
        public bool lockedOnFlag;

        /// <summary>
        /// Together these pick the phase in Update: the prepare phase holds only while enemyClear
        /// is true and kingIsDead is false, and RemoveWhitePiece sets kingIsDead.
        /// </summary>
        public bool enemyClear;
        public bool kingIsDead;

        /// <summary>
        /// While this is false, its default, the Rook, Bishop and Queen In and Out methods keep
        /// scheduling each other.
        /// </summary>
        private bool currentTargetChange;

        public Tile tileToDeploy;

        public GameObject followMouse;

        public PurchaseInfo pieceToDeploy;

        /// <summary>
        /// Gold on hand: GetCost adds to it up to 99, and CheckCost takes from it.
        /// </summary>
        public int currentMoney;

        [Header("States Flag")]
        public bool isPreparePhase;

        [Header("Timer")]
        public float timer;

        public GameObject waves;
        public GameObject pawnUI;
        public GameObject bishopUI;
        public GameObject rookUI;
        public GameObject knightUI;
        public GameObject queenUI;
        public GameObject kingUI;
        public GameObject timeUI;
        public GameObject ui2;
        public GameObject startCg2;
        public GameObject overUI;
        public GameObject winUI;
        public GameObject tutorial1;
        public GameObject GuiZeUI;
        public GameObject blackInCG1;
        public GameObject whiteInCG1;
        
        /// <summary>
        /// Index of the next child of waves to turn on; NextWave raises it after each activation.
        /// </summary>
        public int boci;

        /// <summary>
        /// Start hooks these to AchievementManager when it exists; OnMoneyChange fires only when
        /// money falls to exactly 0.
        /// </summary>
        public Action<int> OnMoneyChange;
        public Action<float> OnWaveStart;
        public Action OnGameOver;

        /// <summary>
        /// While this is true, Update returns at once and phase logic is frozen; StartCG clears it
        /// when its timeline stops.
        /// </summary>
        public bool startCgFlag = true;

        #region 对话框
        /// <summary>
        /// example holds eight template groups, one per dialogue, and each child of the chosen
        /// group is copied under dialogueContent.
        /// </summary>
        public Transform dialogueContent;
        public Transform example;
        Transform dialoguePieces1;
        Transform dialoguePieces2;
        Transform dialoguePieces3;
        Transform dialoguePieces4;
        Transform dialoguePieces5;
        Transform dialoguePieces6;
        Transform dialoguePieces7;
        Transform dialoguePieces8;
        Transform dialoguePiece;
        #endregion

        /// <summary>
        /// The collections are created before InitializeMap fills TileMap, and the dialogue
        /// templates are cached here because Start already uses them.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            timer = 90;
            whitesInGame = new List<WhitePiece>();
            blackInGame = new List<BlackPiece>();
            TileMap = new Dictionary<Vector2Int, Tile>();
            InitializeMap();
            GetDialoguePiece();
        }
        private void Start()
        {
            // With no AchievementManager in the scene, achievements are skipped and the events
            // stay empty.
            if (AchievementManager.Instance != null) {
                OnMoneyChange += AchievementManager.Instance.MoneyCheck;
                OnWaveStart += AchievementManager.Instance.CountDownCheck;
                OnGameOver += AchievementManager.Instance.OverCheck;
            }
            // Dialogue group 1 begins playing as soon as the scene starts.
            AddDialoguePiece(1);
        }
        private void OnDisable() {
            // Detaches the money and wave handlers that Start added.
            if (OnMoneyChange != null && AchievementManager.Instance != null) {
                OnMoneyChange -= AchievementManager.Instance.MoneyCheck;
            }
            if (OnWaveStart != null && AchievementManager.Instance != null) {
                OnWaveStart -= AchievementManager.Instance.CountDownCheck;
            }
        }
        /// <summary>
        /// Example: with enemyClear true and the king alive, each frame shows the timer and
        /// subtracts deltaTime, so 90 drops to about 89.98 at 60 fps; in any other state the timer
        /// hides, resets to 90 and the prepare phase ends.
        /// </summary>
        private void Update() {
            if (startCgFlag) {return;}
            if (enemyClear && !kingIsDead) {
                timeUI.SetActive(true);
                isPreparePhase = true;
                timer -= Time.deltaTime;
                return;
            } else {
                timeUI.SetActive(false);
                timer = 90;
            }
            isPreparePhase = false;
        }
        public void NextWave() {
            // A wave child that is already active is not restarted, and GetChild needs boci below
            // the child count of waves.
            if (!waves.transform.GetChild(boci).gameObject.activeSelf) {
                moveCost = 10;
                // The remaining time goes to OnWaveStart before the reset, so listeners see how
                // many seconds were left unused.
                OnWaveStart?.Invoke(timer);
                // Deselecting before the prepare phase ends hides move ranges, which are only
                // valid in that phase.
                DeselectPiece();
                isPreparePhase = false;
                timer = 90;
                timeUI.SetActive(false);
                waves.transform.GetChild(boci).gameObject.SetActive(true);
                boci++;
                Invoke("CloseTimer", 0.2f);
            }
        }
        void CloseTimer() {
        }
        #region 拖拽脚本
        public void BeginDeploy(PurchaseInfo purchaseInfo)
        {
            // Ignored outside the prepare phase; otherwise it spawns the drag preview with the
            // same fixed angle that AddWhitePiece uses.
            if (!isPreparePhase) { return; }
            pieceToDeploy = purchaseInfo;
            followMouse = Instantiate(purchaseInfo.followMouse);
            Quaternion rotationQuaternion = Quaternion.Euler(new Vector3(35f, -45f, -31f));
            followMouse.transform.rotation = rotationQuaternion;
            // Starts at the raw screen position until the first OnDeployDrag moves it into the
            // world.
            followMouse.transform.position = Input.mousePosition;
            deployFlag = true;
            // Game time runs at a tenth of its speed until EndDrag sets it back to 1.
            Time.timeScale = 0.1f;
        }
        public void OnDeployDrag()
        {
            if (!isPreparePhase) { return; }
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Snaps the preview half a unit above a tile in column x 1 or 2, the only columns that
            // accept a deployment; anywhere else it follows the ray hit point and unlocks.
            if (Physics.Raycast(ray, out hit) && hit.collider.CompareTag("Tile"))
            {
                tileToDeploy = hit.collider.GetComponent<Tile>();
                if(tileToDeploy.coordination.x == 1 || tileToDeploy.coordination.x == 2)
                {
                    Vector3 _followMousePosition = hit.collider.transform.position;
                    _followMousePosition.y += 0.5f;
                    followMouse.transform.position = _followMousePosition;
                    lockedOnFlag = true;
                    return;
                }
            }
            followMouse.transform.position = hit.point;
            lockedOnFlag = false;
        }
        public void AddPice()
        {
            // Trades 3 money for one extra move point; with less than 3 money nothing changes.
            if (CheckCost(3))
            {
               moveCost++;
            }
        }
        public void EndDrag()
        {
            if (!isPreparePhase) { return; }
            if (lockedOnFlag)
            {
                // The empty-tile check runs before CheckCost, so no money is taken when the tile
                // is occupied.
                if (tileToDeploy.currentPiece == null && CheckCost(pieceToDeploy.cost))
                {
                    AddWhitePiece(pieceToDeploy.piecePrefeb, tileToDeploy);
                }
                lockedOnFlag = false;
            }
            // After the placement attempt, the drag state is cleared and the preview is destroyed.
            deployFlag = false;
            Destroy(followMouse);
            followMouse = null;
            pieceToDeploy = null;
            tileToDeploy = null;
            Time.timeScale = 1;
        }
        /// <summary>
        /// 检查金币是否足够
        /// </summary>
        public bool CheckCost(int cost)
        {
            // The cost is taken during the check, so a true result means it is already paid.
            // Example: with 5 money, a cost of 3 returns true and leaves 2; a cost of 6 returns
            // false and leaves 5.
            if (currentMoney >= cost) 
            {
                currentMoney -= cost;
                if (currentMoney == 0) {
                    OnMoneyChange?.Invoke(currentMoney);
                }
                return true;
            }
            return false;
        }
        public void GetCost(int amount)
        {
            currentMoney += amount;
            // Income is capped: 95 plus 10 gives 99.
            if (currentMoney >= 99)
            {
                currentMoney = 99;
            }
        }
        #endregion

        private void InitializeMap()
        {
            // Scans the scene once, so tiles created later never enter TileMap.
            Tile[] tiles = FindObjectsOfType<Tile>();
            foreach (Tile tile in tiles)
            {
                TileMap.Add(tile.coordination, tile);
            }
        }
        public bool DrainMovementCost(int cost)
        {
            // Spends points only if enough remain. Example: with moveCost 10, a cost of 3 returns
            // true and leaves 7; a cost of 11 returns false and leaves 10.
            if (moveCost >= cost)
            {
                moveCost -= cost;
                return true;
            }
            else
            {
                return false;
            }
        }

        public void Initialize()
        {
            ShowUI2();
        }
        /// <summary>
        /// Plays the second cutscene and clears every piece at once; the rules UI and the first
        /// cutscene's pieces are hidden 0.1 s later, and tutorial1 opens once the timeline's
        /// duration has passed.
        /// </summary>
        public void StartCG2() {
            startCg2.SetActive(true);
            double times = startCg2.GetComponent<UnityEngine.Playables.PlayableDirector>().duration;
            Invoke("ActiveTutorial1", (float)times);
            Invoke("GuiZeSetFalse", 0.1f);
            RemoveAllPieces();
        }
        public void ActiveTutorial1() {
            tutorial1.SetActive(true);
            // Refills the board through every PieceSpawner after StartCG2 has emptied it with
            // RemoveAllPieces.
            PieceSpawner[] pieceSpawner = FindObjectsOfType<PieceSpawner>();
            foreach (PieceSpawner piece in pieceSpawner) {
                piece.InstantiatePiece();
            }
        }
        public void GuiZeSetFalse() {
            GuiZeUI.SetActive(false);
            blackInCG1.SetActive(false);
            whiteInCG1.SetActive(false);
        }
        private void ShowUI2()
        {
            ui2.SetActive(true);
        }

        public Transform GetHpTransform()
        {
            // The path is relative to ui2, and Find returns null if that hierarchy is renamed.
            return ui2.transform.Find("mine/Hp_1/Hp_2");
        }

        public void PurchasePiece()
        {
        }

        public void RegisterWhitePiece(WhitePiece whitePiece)
        {
            // For pieces created elsewhere: it sets movementCost to 1 and does not link a tile,
            // unlike AddWhitePiece.
            whitePiece.movementCost = 1;
            whitesInGame.Add(whitePiece);
        }
        public void RegisterBlackPiece(BlackPiece blackPiece)
        {
            blackInGame.Add(blackPiece);
        }


        /// <summary>
        /// 添加棋子
        /// </summary>
        /// <param name="piecePrefeb">棋子预制体</param>
        /// <param name="location">生成位置</param>
        public void AddWhitePiece(GameObject piecePrefeb, Tile location)
        {
            // The piece is parented to the tile and linked both ways, through currentTile and
            // currentPiece, so a later removal can clear the tile; it is then raised 0.5 and
            // turned to the fixed board angle.
            WhitePiece newWhitePiece = Instantiate(piecePrefeb, location.transform).GetComponent<WhitePiece>();

            newWhitePiece.currentTile = location;
            location.currentPiece = newWhitePiece;
            whitesInGame.Add(newWhitePiece);
            Vector3 newVector = newWhitePiece.transform.position;
            newVector.y += 0.5f;
            Quaternion rotationQuaternion = Quaternion.Euler(new Vector3(35f, -45f, -31f));
            newWhitePiece.transform.position = newVector;
            newWhitePiece.transform.rotation = rotationQuaternion;
        }
        public void AddBlackPiece(GameObject piecePrefeb, Tile location)
        {
            // Mirrors AddWhitePiece for the black list.
            BlackPiece newBlackPiece = Instantiate(piecePrefeb, location.transform).GetComponent<BlackPiece>();
            newBlackPiece.currentTile = location;
            location.currentPiece = newBlackPiece;
            blackInGame.Add(newBlackPiece);
            Vector3 newVector = newBlackPiece.transform.position;
            newVector.y += 0.5f;
            Quaternion rotationQuaternion = Quaternion.Euler(new Vector3(35f, -45f, -31f));
            newBlackPiece.transform.position = newVector;
            newBlackPiece.transform.rotation = rotationQuaternion;
        }

        /// <summary>
        /// 停止工作
        /// </summary>
        public void DisableAllPieces()
        {
            // Stops attacks on both sides; loss and win both call this so the board freezes behind
            // the result UI.
            foreach (BlackPiece blackPiece in blackInGame)
            {
                blackPiece.canAttack = false;
            }
            foreach(WhitePiece whitePiece in whitesInGame)
            {
                whitePiece.canAttack = false;
            }
        }

        /// <summary>
        /// 移除棋子
        /// </summary>
        /// <param name="pieceToRemove">要移除的棋子</param>
        public void RemoveWhitePiece(WhitePiece pieceToRemove)
        {
            // A piece not in the list is ignored, so removing the same piece twice does nothing
            // the second time.
            if (whitesInGame.Contains(pieceToRemove))
            {
                // Removing the piece tagged White King ends the game: the loss UI appears and
                // every piece stops before this piece is cleaned up.
                if (pieceToRemove.gameObject.CompareTag("White King"))
                {
                    kingIsDead = true;
                    OnGameOver?.Invoke();
                    GameObject overUi = Instantiate(overUI);
                    overUi.SetActive(true);
                    DisableAllPieces();
                }
                // The tile is cleared before the object is destroyed so it reads as empty for
                // deployment and movement.
                pieceToRemove.currentTile.currentPiece = null;
                whitesInGame.Remove(pieceToRemove);
                EffectOnDeath(pieceToRemove);
                Destroy(pieceToRemove.gameObject);
            }
        }
        public void WinThisGame() {
            GameObject winUi = Instantiate(winUI);
            winUi.SetActive(true);
            DisableAllPieces();
            if (AchievementManager.Instance != null) { AchievementManager.Instance.OnVictory(); }
        }
        public void RemoveBlackPiece(BlackPiece pieceToRemove)
        {
            // A piece not in the list is ignored; the death effect plays before the object is
            // destroyed.
            if (blackInGame.Contains(pieceToRemove))
            {
                blackInGame.Remove(pieceToRemove);
                EffectOnDeath(pieceToRemove);
                Destroy(pieceToRemove.gameObject);
            }
        }
        /// <summary>
        /// 棋子死亡
        /// </summary>
        public void EffectOnDeath(Piece piece)
        {
            Vector3 pos = piece.transform.position;
            // The int Range upper bound is exclusive, so each index is 0 or 1 and every piece
            // needs at least two entries in dieEffect and dieFX.
            int effectIndex = UnityEngine.Random.Range(0, 2);
            int soundIndex = UnityEngine.Random.Range(0, 2);
            GameObject effectObject = piece.dieEffect[effectIndex];
            AudioClip audioClip = piece.dieFX[soundIndex];
            // Sound plays only when an AudioManager exists, but the visual effect always spawns at
            // the piece's last position.
            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.PlayTargetFX(audioClip);
            }
            Instantiate(effectObject, pos, Unity.Mathematics.quaternion.identity);
        }

        /// <summary>
        /// 移除所有棋子
        /// </summary>
        public void RemoveAllPieces()
        {
            RemoveAllWhitePieces();
            RemoveAllBlackPieces();
        }
        private void RemoveAllBlackPieces()
        {
            // Loops over a copy, because removing from the list while enumerating it directly
            // would throw; no death effects play.
            while(blackInGame.Count > 0)
            {
                foreach (BlackPiece blackPiece in blackInGame.ToArray())
                {
                    blackPiece.currentTile.currentPiece = null;
                    blackInGame.Remove(blackPiece);
                    Destroy(blackPiece.gameObject);
                }
            }
        }
        private void RemoveAllWhitePieces()
        {
            while (whitesInGame.Count > 0)
            {
                foreach (WhitePiece whitePiece in whitesInGame.ToArray())
                {
                    whitePiece.currentTile.currentPiece = null;
                    whitesInGame.Remove(whitePiece);
                    Destroy(whitePiece.gameObject);
                }
            }
        }
        /// <summary>
        /// 选中棋子
        /// </summary>
        /// <param name="pieceSelected">选中的棋子</param>
        public void SelectPiece(WhitePiece pieceSelected)
        {
            // A null piece is ignored and the current selection stays. Otherwise the old selection
            // is cleared first, and the type is matched by the name Unity gives a cloned prefab,
            // such as White_Pawn(Clone); a renamed instance matches no branch and only gets the
            // highlight material.
            if (pieceSelected != null)
            {
                DeselectPiece();
                currentSelectedWhitePiece = pieceSelected;
                currentSelectedWhitePiece.GetComponentInParent<MeshRenderer>().material = selectMaterial;
                if (currentSelectedWhitePiece.name == "White_Pawn(Clone)") {
                    pawnUI.SetActive(true);
                    currentSelectedWhitePiece.transform.Find("Eff_Pawn_AtkRange_1").gameObject.SetActive(true);
                    // Attack ranges always show, but move ranges only show in the prepare phase,
                    // when moving is allowed.
                    if (isPreparePhase) {
                        currentSelectedWhitePiece.transform.Find("Eff_Pawn_MoveRange_1").gameObject.SetActive(true);
                        // The first upgrade flag adds the skill overlay inside the range.
                        if(currentSelectedWhitePiece.isUpgraded[0] == true) {
                            currentSelectedWhitePiece.transform.Find("Eff_Pawn_MoveRange_1/MoveSkill").gameObject.SetActive(true);
                        }
                    }
                }
                else if (currentSelectedWhitePiece.name == "White_Bishop(Clone)")
                {
                    bishopUI.SetActive(true);
                    currentSelectedWhitePiece.transform.Find("Eff_Bishop_AtkRange_1").gameObject.SetActive(true);
                    if (currentSelectedWhitePiece.isUpgraded[0] == true)
                    {
                        currentSelectedWhitePiece.transform.Find("Eff_Bishop_AtkRange_1/SkillRange").gameObject.SetActive(true);
                    }
                    if (isPreparePhase)
                    {
                        currentSelectedWhitePiece.transform.Find("Eff_Bishop_MoveRange_1").gameObject.SetActive(true);
                        // Starts the 0.5 s blink loop between the inside and outside move ranges.
                        BishopMoveRangeIn();
                    }
                }
                else if (currentSelectedWhitePiece.name == "White_Rook(Clone)")
                {
                    rookUI.SetActive(true);
                    currentSelectedWhitePiece.transform.Find("Eff_Rock_AtkRange_1").gameObject.SetActive(true);
                    if (isPreparePhase)
                    {
                        currentSelectedWhitePiece.transform.Find("Eff_Rock_MoveRange_1").gameObject.SetActive(true);
                        RookMoveRangeIn();
                    }
                }
                else if (currentSelectedWhitePiece.name == "White_Knight(Clone)")
                {
                    knightUI.SetActive(true);
                    currentSelectedWhitePiece.transform.Find("Eff_Knight_AtkRange_1").gameObject.SetActive(true);
                    if (currentSelectedWhitePiece.isUpgraded[0] == true)
                    {
                        currentSelectedWhitePiece.transform.Find("Eff_Knight_AtkRange_1/SkillRange").gameObject.SetActive(true);
                    }
                    if (isPreparePhase)
                    {
                        currentSelectedWhitePiece.transform.Find("Eff_Knight_MoveRange_1").gameObject.SetActive(true);
                    }
                }
                else if (currentSelectedWhitePiece.name == "White_King(Clone)")
                {
                    kingUI.SetActive(true);
                    currentSelectedWhitePiece.transform.Find("Eff_King_AtkRange_1").gameObject.SetActive(true);
                    if (isPreparePhase)
                    {
                        currentSelectedWhitePiece.transform.Find("Eff_King_MoveRange_1").gameObject.SetActive(true);
                    }
                }
                else if (currentSelectedWhitePiece.name == "White_Queen(Clone)")
                {
                    queenUI.SetActive(true);
                    currentSelectedWhitePiece.transform.Find("Eff_Queen_AtkRange_1").gameObject.SetActive(true);
                    if (currentSelectedWhitePiece.isUpgraded[0] == true)
                    {
                        currentSelectedWhitePiece.transform.Find("Eff_Queen_AtkRange_1/SkillRange").gameObject.SetActive(true);
                    }
                    if (isPreparePhase)
                    {
                        currentSelectedWhitePiece.transform.Find("Eff_Queen_MoveRange_1").gameObject.SetActive(true);
                        QueenMoveRangeIn();
                    }
                }
            }
            
        }
        /// <summary>
        /// In and Out schedule each other every 0.5 s, so the range keeps alternating until
        /// CancelInvoke in DeselectPiece stops it; the rook's children are named with Rock.
        /// </summary>
        public void RookMoveRangeIn() {
            currentSelectedWhitePiece.transform.Find("Eff_Rock_MoveRange_1/OutsideRange").gameObject.SetActive(false);
            currentSelectedWhitePiece.transform.Find("Eff_Rock_MoveRange_1/InsideRange").gameObject.SetActive(true);
            if (!currentTargetChange) {
                Invoke("RookMoveRangeOut", 0.5f);
            }
        }
        public void RookMoveRangeOut() {
            currentSelectedWhitePiece.transform.Find("Eff_Rock_MoveRange_1/InsideRange").gameObject.SetActive(false);
            currentSelectedWhitePiece.transform.Find("Eff_Rock_MoveRange_1/OutsideRange").gameObject.SetActive(true);
            if (!currentTargetChange) {
                Invoke("RookMoveRangeIn", 0.5f);
            }
        }
        /// <summary>
        /// The same blink loop as the rook's, using the Bishop children.
        /// </summary>
        public void BishopMoveRangeIn()
        {
            currentSelectedWhitePiece.transform.Find("Eff_Bishop_MoveRange_1/OutsideRange").gameObject.SetActive(false);
            currentSelectedWhitePiece.transform.Find("Eff_Bishop_MoveRange_1/InsideRange").gameObject.SetActive(true);
            if (!currentTargetChange)
            {
                Invoke("BishopMoveRangeOut", 0.5f);
            }
        }
        public void BishopMoveRangeOut()
        {
            currentSelectedWhitePiece.transform.Find("Eff_Bishop_MoveRange_1/InsideRange").gameObject.SetActive(false);
            currentSelectedWhitePiece.transform.Find("Eff_Bishop_MoveRange_1/OutsideRange").gameObject.SetActive(true);
            if (!currentTargetChange)
            {
                Invoke("BishopMoveRangeIn", 0.5f);
            }
        }

        /// <summary>
        /// The same blink loop again, using the Queen children.
        /// </summary>
        public void QueenMoveRangeIn()
        {
            currentSelectedWhitePiece.transform.Find("Eff_Queen_MoveRange_1/OutsideRange").gameObject.SetActive(false);
            currentSelectedWhitePiece.transform.Find("Eff_Queen_MoveRange_1/InsideRange").gameObject.SetActive(true);
            if (!currentTargetChange)
            {
                Invoke("QueenMoveRangeOut", 0.5f);
            }
        }
        public void QueenMoveRangeOut()
        {
            currentSelectedWhitePiece.transform.Find("Eff_Queen_MoveRange_1/InsideRange").gameObject.SetActive(false);
            currentSelectedWhitePiece.transform.Find("Eff_Queen_MoveRange_1/OutsideRange").gameObject.SetActive(true);
            if (!currentTargetChange)
            {
                Invoke("QueenMoveRangeIn", 0.5f);
            }
        }

        /// <summary>
        /// 取消选中
        /// </summary>
        public void DeselectPiece()
        {
            if(currentSelectedWhitePiece != null)
            {
                // CancelInvoke stops every pending Invoke on this component: the blink loop, and
                // also any pending GuiZeSetFalse or ActiveTutorial1 call.
                CancelInvoke();
                currentSelectedWhitePiece.GetComponentInParent<MeshRenderer>().material = defMaterial;
                // Hides both ranges using the same name match as SelectPiece; the skill overlays
                // are children of these range objects, so they hide too.
                if (currentSelectedWhitePiece.name == "White_Pawn(Clone)") {
                    pawnUI.SetActive(false);
                    currentSelectedWhitePiece.transform.Find("Eff_Pawn_MoveRange_1").gameObject.SetActive(false);
                    currentSelectedWhitePiece.transform.Find("Eff_Pawn_AtkRange_1").gameObject.SetActive(false);
                }
                else if (currentSelectedWhitePiece.name == "White_Bishop(Clone)")
                {
                    bishopUI.SetActive(false);
                    currentSelectedWhitePiece.transform.Find("Eff_Bishop_MoveRange_1").gameObject.SetActive(false);
                    currentSelectedWhitePiece.transform.Find("Eff_Bishop_AtkRange_1").gameObject.SetActive(false);
                }
                else if (currentSelectedWhitePiece.name == "White_Rook(Clone)")
                {
                    rookUI.SetActive(false);
                    currentSelectedWhitePiece.transform.Find("Eff_Rock_MoveRange_1").gameObject.SetActive(false);
                    currentSelectedWhitePiece.transform.Find("Eff_Rock_AtkRange_1").gameObject.SetActive(false);
                }
                else if (currentSelectedWhitePiece.name == "White_Knight(Clone)")
                {
                    knightUI.SetActive(false);
                    currentSelectedWhitePiece.transform.Find("Eff_Knight_MoveRange_1").gameObject.SetActive(false);
                    currentSelectedWhitePiece.transform.Find("Eff_Knight_AtkRange_1").gameObject.SetActive(false);
                }
                else if (currentSelectedWhitePiece.name == "White_King(Clone)")
                {
                    kingUI.SetActive(false);
                    currentSelectedWhitePiece.transform.Find("Eff_King_MoveRange_1").gameObject.SetActive(false);
                    currentSelectedWhitePiece.transform.Find("Eff_King_AtkRange_1").gameObject.SetActive(false);
                }
                else if (currentSelectedWhitePiece.name == "White_Queen(Clone)")
                {
                    queenUI.SetActive(false);
                    currentSelectedWhitePiece.transform.Find("Eff_Queen_MoveRange_1").gameObject.SetActive(false);
                    currentSelectedWhitePiece.transform.Find("Eff_Queen_AtkRange_1").gameObject.SetActive(false);
                }
                currentSelectedWhitePiece = null;
            }
            
        }

        public void GetDialoguePiece() {
            // example needs at least eight children, one for each dialogue group.
            dialoguePieces1 = example.GetChild(0);
            dialoguePieces2 = example.GetChild(1);
            dialoguePieces3 = example.GetChild(2);
            dialoguePieces4 = example.GetChild(3);
            dialoguePieces5 = example.GetChild(4);
            dialoguePieces6 = example.GetChild(5);
            dialoguePieces7 = example.GetChild(6);
            dialoguePieces8 = example.GetChild(7);
        }
        public void AddDialoguePiece(int num) {
            // num 1 to 8 picks a group, and any other value leaves dialoguePiece as it was.
            switch (num) {
                case 1:
                    dialoguePiece = dialoguePieces1;
                    break;
                case 2:
                    dialoguePiece = dialoguePieces2;
                    break;
                case 3:
                    dialoguePiece = dialoguePieces3;
                    break;
                case 4:
                    dialoguePiece = dialoguePieces4;
                    break;
                case 5:
                    dialoguePiece = dialoguePieces5;
                    break;
                case 6:
                    dialoguePiece = dialoguePieces6;
                    break;
                case 7:
                    dialoguePiece = dialoguePieces7;
                    break;
                case 8:
                    dialoguePiece = dialoguePieces8;
                    break;
            }
            StartCoroutine(OnWaitTime());
        }
       
        IEnumerator OnWaitTime() {
            // Copies one line per second into dialogueContent, so with three children the last one
            // appears after 3 s; WaitForSeconds follows timeScale, so lines come ten times slower
            // during a deploy drag.
            for (int i = 0; i < dialoguePiece.childCount; i++) {
                yield return new WaitForSeconds(1);
                Instantiate(dialoguePiece.GetChild(i).gameObject, dialogueContent);
            }
        }
    }
}
