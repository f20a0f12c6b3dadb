/*
 * Runs one cell of an 8×8 chess-style board. Each slot knows its grid position, its piece power
 * and its side, draws the matching icon and handles the player's taps. A first tap on an own piece
 * stores it as ChessControl.Pointer and asks ChessPieseControl to mark its moves. A second tap on
 * another slot sets Selected and calls ChessControl.MoveChess. The Type setter mirrors the slot's
 * power and side into ChessDataControl.mLastMapFirst, which keeps that array in step with the
 * slots; OtherChange and ChangeChess let an opponent piece take one of the player's pieces with a
 * short animation, and RefShow ends the game when a pawn reaches the far row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
namespace QuaraVan
{
    public class ChessPieseSlot : MonoBehaviour
    {
        //棋子位置
        public DateModelControl.Point JewelPosition;
        //棋子的威力
        private PowerType _JewelPower;
        //棋子类型
        private TypePlay _Type;
        /// <summary>
        /// Setting the power alone does not touch mLastMapFirst; the power is copied there only
        /// when Type is set afterwards.
        /// </summary>
        public PowerType JewelPower
        {
            get { return _JewelPower; }
            set { _JewelPower = value; }
        }
        public TypePlay Type
        {
            get { return _Type; }
            // Writes the side and the current _JewelPower into the mLastMapFirst cell at
            // JewelPosition, so callers set JewelPosition and JewelPower first and Type last, as
            // the spawner and ChangeChess do; in any other order the array gets an old power or
            // the wrong cell.
            set 
            {
            _Type = value;
            GameManager.ChessDataControl.mLastMapFirst[JewelPosition.Point_x, JewelPosition.Point_y].type = _Type;
            GameManager.ChessDataControl.mLastMapFirst[JewelPosition.Point_x, JewelPosition.Point_y].power = _JewelPower;
            }
        }
        //设置棋子图片路径
        string ChessPath = "Textures/ChessPic/";
        void Start()
        {
            // Subscribes OnClick to NGUI click events on this slot's object.
            UIEventListener.Get(gameObject).onClick += OnClick;
        }
        /// <summary>
        /// Selection takes two steps: with no Pointer, a tap picks a piece; with a Pointer and no
        /// Selected, a tap picks the target cell.
        /// </summary>
        void OnClick(GameObject Obj)
        {
            if (GameManager.ChessControl.Pointer == null)
            {
                // A cell whose power is not above zero ignores the first tap.
                if (_JewelPower > 0)
                {

                    if (_Type == TypePlay.My)
                    {
                        GameManager.ChessControl.Pointer = gameObject;
                        SetPathMove();
                        Singleton<MusicManager>.GetInstance().PlayEFF("mus_03");
                        // Child 0 holds the piece icon; a ping-pong tween bobs it up 10 units to
                        // show that it is picked.
                        IconTween = NGUITools.AddMissingComponent<TweenPosition>(gameObject.transform.GetChild(0).gameObject);
                        IconTween.style = UITweener.Style.PingPong;
                        IconTween.to = new Vector3(0,10,0);
                        IconTween.Play();
                    }
                    //棋子选择对方的棋子
                else
                    {
                    GameManager.ChessControl.ShowTitle("无法操作对方棋子");
                    }
                }

            }
            else
            {
                // Tapping the picked piece again does nothing, and so does any tap while Selected
                // is already set.
                if (GameManager.ChessControl.Selected == null && gameObject != GameManager.ChessControl.Pointer)
                {
                    // The bobbing tween leaves the icon offset, so the icon is reset to zero and
                    // the tween removed before the move.
                    IconTween = GameManager.ChessControl.Pointer.transform.GetChild(0).GetComponent<TweenPosition>();
                    if (IconTween != null)
                    {
                        GameManager.ChessControl.Pointer.transform.GetChild(0).transform.localPosition = Vector3.zero;
                        Destroy(GameManager.ChessControl.Pointer.transform.GetChild(0).GetComponent<TweenPosition>());
                    }
                    GameManager.ChessControl.Selected = gameObject;
                    GameManager.ChessControl.MoveChess();
                    // ChessPieseControl's list is cleared only after MoveChess has been called.
                    GameManager.ChessPieseControl.ClearListObj();
                }
            }
        }

        /// <summary>
        /// 刷新显示
        /// </summary>
        public bool RefShow()
        {

            // Places the slot and redraws its icon. Returns false only when an opponent pawn
            // reaches row 0 and true otherwise. Cell centres are (index − 4)·Wide + Wide/2, so
            // with Wide 100 column 0 sits at −350 and column 7 at 350, which centres the board on
            // its parent.
            gameObject.transform.localPosition = new Vector3((JewelPosition.Point_x - 4) * GameManager.ChessControl.Wide + GameManager.ChessControl.Wide / 2f, (JewelPosition.Point_y - 4) * GameManager.ChessControl.Wide + GameManager.ChessControl.Wide / 2f, -332);

            GameObject ObjIcon = gameObject.transform.GetChild(0).gameObject;
            // An empty cell clears its icon. The chain below builds the texture path from side and
            // power; for example, an opponent rook loads Textures/ChessPic/OtherRook.
            if (_JewelPower == PowerType.NONE)
            {
                ObjIcon.GetComponent<UITexture>().mainTexture = null;
            }
            if (_JewelPower == PowerType.KING)
            {

                ObjIcon.GetComponent<UITexture>().mainTexture = Resources.Load(ChessPath + (Type == TypePlay.My ? "My" : "Other") + "King") as Texture;

            }
            else if (_JewelPower == PowerType.QING)
            {
                ObjIcon.GetComponent<UITexture>().mainTexture = Resources.Load(ChessPath + (Type == TypePlay.My ? "My" : "Other") + "Qing") as Texture;
            }
            else if (_JewelPower == PowerType.ROOK)
            {
                ObjIcon.GetComponent<UITexture>().mainTexture = Resources.Load(ChessPath + (Type == TypePlay.My ? "My" : "Other") + "Rook") as Texture;
            }
            else if (_JewelPower == PowerType.BISHOP)
            {
                ObjIcon.GetComponent<UITexture>().mainTexture = Resources.Load(ChessPath + (Type == TypePlay.My ? "My" : "Other") + "Bishop") as Texture;

            }
            else if (_JewelPower == PowerType.KNIGHT)
            {
                ObjIcon.GetComponent<UITexture>().mainTexture = Resources.Load(ChessPath + (Type == TypePlay.My ? "My" : "Other") + "Knight") as Texture;
            }
            else if (_JewelPower == PowerType.PAWN)
            {

                ObjIcon.GetComponent<UITexture>().mainTexture = Resources.Load(ChessPath + (Type == TypePlay.My ? "My" : "Other") + "Pawn") as Texture;

                // A player's pawn on row 7 or beyond wins the level, and an opponent's pawn on row
                // 0 or below loses it.
                if (Type == TypePlay.My)
                {
                    if (JewelPosition.Point_y >= 7)
                    {
                        // The mission log keeps each level as its ID times 10 plus a state digit;
                        // SavedState stays -1 if this level has no entry yet.
                        int SavedState = -1;
                        List<int> ListMissionID = GameLog.GetMissionList();
                        for (int i = 0; i < ListMissionID.Count; i++)
                        {

                            // Matches entries whose value divided by 10 is the current level ID
                            // and that have at least five digits. Example: for level 1002, entry
                            // 10021 gives SavedState 1.
                            if (ListMissionID[i] / 10 == GameManager.ChessDataControl.Act1Base.ID && ListMissionID[i] > 9999)
                            {
                                if (SavedState != 0)
                                    SavedState = ListMissionID[i] % 10;
                                // While State is 0 (no undo since the window or a restart reset
                                // it), the entry is rewritten with digit 0, so 10021 becomes
                                // 10020.
                                if (SavedState != -1 && Singleton<GameManager>.GetInstance().State == 0)
                                {
                                    ListMissionID[i] = GameManager.ChessDataControl.Act1Base.ID * 10;
                                    GameLog.SetMission(ListMissionID);
                                }
                                break;
                            }
                        }
                        if (SavedState == -1)
                        {
                            // On a first win the ID and State are joined as text, so level 1002
                            // with State 1 stores "10021".
                            GameLog.SetMission(GameManager.ChessDataControl.Act1Base.ID.ToString() + Singleton<GameManager>.GetInstance().State.ToString());
                        }
                        Singleton<GameManager>.GetInstance().IsWin = true;
                        Singleton<MusicManager>.GetInstance().PlayEFF("mus_07");
                        ObjIcon.GetComponent<UITexture>().mainTexture = null;

                        // The window's WinEff object is shown at this pawn's position;
                        // PlayinfoSpawner.RefChessChessObj hides it again.
                        GameManager.GUIManager.GetGUI(GUI_ID.GUI_ID_PLAYINFOWIN).GameObject.transform.FindChild("WinEff").gameObject.SetActive(true);
                        GameManager.GUIManager.GetGUI(GUI_ID.GUI_ID_PLAYINFOWIN).GameObject.transform.FindChild("WinEff").localPosition = transform.localPosition;
                        // Coroutines run on GameRoot, not on this slot. The scene changes after
                        // 1.5 s for a win and after 0.2 s for a loss.
                        GameRoot.StartCoroutine(WaitTimeClearn(1.5f));
                        return true;
                    }
                }
                else
                {
                    if (JewelPosition.Point_y <= 0)
                    {
                        Singleton<GameManager>.GetInstance().IsWin = false;
                        Singleton<MusicManager>.GetInstance().PlayEFF("mus_07");
                        GameRoot.StartCoroutine(WaitTimeClearn(0.2f));

                        return false;
                    }
                }

            }
            return true;


        }

        /// <summary>
        /// Waits the given seconds, then opens SCENE_CLEARN as a sub scene.
        /// </summary>
        IEnumerator WaitTimeClearn(float time)
        {
            yield return new WaitForSeconds(time);
            GameManager.SceneManager.ChangeScene(SCENE_ID.SCENE_CLEARN, SCENE_STYLE.SUB);
        }
        /// <summary>
        /// 设置棋子显示的位置
        /// </summary>
        /// <param name="Slot"></param>
        public void SetPosition(GameObject Slot)
        {
            // Makes the given object a child of this slot, centred, tilted −60° about X and scaled
            // by 55.
            Slot.transform.parent = this.transform;
            Slot.transform.localPosition = new Vector3(0, 0, 0);
            Slot.transform.localEulerAngles = new Vector3(-60, 0, 0);
            Slot.transform.localScale = Vector3.one*55;

        }
        TweenPosition IconTween;
        /// <summary>
        /// Runs for an opponent piece. It looks through ListMyChess for the first player piece that
        /// this piece reaches by its own move rule and takes it with ChangeChess, returning false
        /// when none is in reach. The list order decides which piece is taken when several are in
        /// reach.
        /// </summary>
        public bool OtherChange()
        {
            if (JewelPower == PowerType.KING)
            {
                for (int i = 0; i < GameManager.ChessDataControl.ListMyChess.Count; i++)
                {
                    var smSlot = GameManager.ChessDataControl.ListMyChess[i].GetComponent<ChessPieseSlot>();
                    // King: any of the eight neighbouring cells, straight or diagonal.
                    if ((smSlot.JewelPosition.Point_x == JewelPosition.Point_x && Math.Abs(smSlot.JewelPosition.Point_y - JewelPosition.Point_y) == 1) ||
                        (smSlot.JewelPosition.Point_y == JewelPosition.Point_y && Math.Abs(smSlot.JewelPosition.Point_x - JewelPosition.Point_x) == 1) ||
                        (Math.Abs(smSlot.JewelPosition.Point_x - JewelPosition.Point_x) == 1 && Math.Abs(smSlot.JewelPosition.Point_y - JewelPosition.Point_y) == 1))
                    {
                        return ChangeChess(smSlot);

                    }
                }
            }
            else if (JewelPower == PowerType.QING)
            {
                for (int i = 0; i < GameManager.ChessDataControl.ListMyChess.Count; i++)
                {
                    var smSlot = GameManager.ChessDataControl.ListMyChess[i].GetComponent<ChessPieseSlot>();
                    // Queen: same column, same row or same diagonal, and HaveOtherChess must also
                    // pass, with direction code 2 for a column, 1 for a row and 3 for a diagonal.
                    if ((smSlot.JewelPosition.Point_x == JewelPosition.Point_x && Math.Abs(smSlot.JewelPosition.Point_y - JewelPosition.Point_y) >= 1 && GameManager.ChessControl.HaveOtherChess(this, smSlot, 2)) ||
                        (smSlot.JewelPosition.Point_y == JewelPosition.Point_y && Math.Abs(smSlot.JewelPosition.Point_x - JewelPosition.Point_x) >= 1 && GameManager.ChessControl.HaveOtherChess(this, smSlot, 1)) ||
                        (Math.Abs(smSlot.JewelPosition.Point_x - JewelPosition.Point_x) == Math.Abs(smSlot.JewelPosition.Point_y - JewelPosition.Point_y) && GameManager.ChessControl.HaveOtherChess(this, smSlot, 3)))
                    {
                        return ChangeChess(smSlot);

                    }
                }
            }
            else if (JewelPower == PowerType.ROOK)
            {
                for (int i = 0; i < GameManager.ChessDataControl.ListMyChess.Count; i++)
                {
                    var smSlot = GameManager.ChessDataControl.ListMyChess[i].GetComponent<ChessPieseSlot>();
                    // Rook: only the queen's column and row tests.
                    if ((smSlot.JewelPosition.Point_x == JewelPosition.Point_x && Math.Abs(smSlot.JewelPosition.Point_y - JewelPosition.Point_y) >= 1 && GameManager.ChessControl.HaveOtherChess(this, smSlot, 2)) ||
                        (smSlot.JewelPosition.Point_y == JewelPosition.Point_y && Math.Abs(smSlot.JewelPosition.Point_x - JewelPosition.Point_x) >= 1 && GameManager.ChessControl.HaveOtherChess(this, smSlot, 1)))
                    {
                        return ChangeChess(smSlot);

                    }
                }
            }
            else if (JewelPower == PowerType.BISHOP)
            {
                for (int i = 0; i < GameManager.ChessDataControl.ListMyChess.Count; i++)
                {
                    var smSlot = GameManager.ChessDataControl.ListMyChess[i].GetComponent<ChessPieseSlot>();
                    // Bishop: equal x and y distance, plus the diagonal code 3 check.
                    if (Math.Abs(smSlot.JewelPosition.Point_x - JewelPosition.Point_x) == Math.Abs(smSlot.JewelPosition.Point_y - JewelPosition.Point_y) && GameManager.ChessControl.HaveOtherChess(this, smSlot, 3))
                    {
                        return ChangeChess(smSlot);

                    }
                }
            }
            else if (JewelPower == PowerType.KNIGHT)
            {
                for (int i = 0; i < GameManager.ChessDataControl.ListMyChess.Count; i++)
                {
                    var smSlot = GameManager.ChessDataControl.ListMyChess[i].GetComponent<ChessPieseSlot>();
                    // Knight: an L step of 1 by 2 or 2 by 1, with no HaveOtherChess call.
                    if ((Math.Abs(smSlot.JewelPosition.Point_y - JewelPosition.Point_y) == 1 && Math.Abs(smSlot.JewelPosition.Point_x - JewelPosition.Point_x) == 2) ||
                        (Math.Abs(smSlot.JewelPosition.Point_y - JewelPosition.Point_y) == 2 && Math.Abs(smSlot.JewelPosition.Point_x - JewelPosition.Point_x) == 1))
                    {
                        return ChangeChess(smSlot);

                    }
                }
            }
            else if (JewelPower == PowerType.PAWN)
            {
                for (int i = 0; i < GameManager.ChessDataControl.ListMyChess.Count; i++)
                {
                    var smSlot = GameManager.ChessDataControl.ListMyChess[i].GetComponent<ChessPieseSlot>();
                    // Pawn: the target must be one row lower and one column to the side, so
                    // opponent pawns take diagonally toward row 0, which is their winning row.
                    if (smSlot.JewelPosition.Point_y - JewelPosition.Point_y == -1 && Math.Abs(smSlot.JewelPosition.Point_x - JewelPosition.Point_x) == 1)
                    {
                        return ChangeChess(smSlot);
                    }
                }

            }

            return false;


        }
        /// <summary>
        /// Moves this slot's piece onto slotTag, replacing whatever was there, animates the move
        /// and always returns true.
        /// </summary>
        public bool ChangeChess(ChessPieseSlot slotTag)
        {

            GameManager.ChessControl.ShowCover();
            // Power is copied before Type so the Type setter writes the moved piece's power into
            // slotTag's mLastMapFirst cell; the same order then clears this cell to NONE and None.
            slotTag.GetComponent<ChessPieseSlot>().JewelPower = JewelPower;
            slotTag.GetComponent<ChessPieseSlot>().Type = Type;
            JewelPower = PowerType.NONE;
            Type = TypePlay.None;
            // The copy is made before RefShow clears this icon, so it still shows the moving piece
            // and serves as the sprite that flies across.
            GameObject copyObj = GameObject.Instantiate<GameObject>(this.gameObject);
            RefShow();
            // The target is redrawn only after the flight. With MoveChessTime 0.5, the copy flies
            // for 0.7 s, slotTag redraws at 0.75 s and the copy is destroyed at 0.8 s.
            GameRoot.StartCoroutine(WaitTime(slotTag.GetComponent<ChessPieseSlot>(), GameManager.ChessControl.MoveChessTime + 0.25f));
            copyObj.transform.parent = this.gameObject.transform.parent;
            copyObj.transform.localPosition = this.gameObject.transform.localPosition;
            copyObj.transform.localScale = Vector3.one;
            iTween.MoveTo(copyObj, iTween.Hash("position", slotTag.transform.position, "time", GameManager.ChessControl.MoveChessTime + 0.25f - 0.05f, "easetype", iTween.EaseType.easeOutBack));
            // Destroyed 0.05 s after the target redraws, so the copy is gone only after the piece
            // shows in its new cell.
            Destroy(copyObj, GameManager.ChessControl.MoveChessTime + 0.25f + 0.05f);
            return true;
        }
        IEnumerator WaitTime(ChessPieseSlot tag,float time)
        {
            yield return new WaitForSeconds(time);
            // Redrawing the target also runs RefShow's pawn row checks, so an opponent pawn
            // landing on row 0 ends the game here; ChessDataControl.GetMyChess is called
            // afterwards.
            tag.RefShow();
            GameManager.ChessDataControl.GetMyChess();
        }

        bool CanMove(int x, int y)
        {
            // True only when both coordinates are in 0–7.
            if (x > 7 || x < 0 || y > 7 || y < 0)
                return false;
            else
                return true;
        }
        void SetPosPic(GameObject Obj,int x,int y)
        {
            // Uses the same centring formula as RefShow, but leaves z at 0.
            Obj.gameObject.transform.localPosition = new Vector3((x - 4) * GameManager.ChessControl.Wide + GameManager.ChessControl.Wide / 2f, (y - 4) * GameManager.ChessControl.Wide + GameManager.ChessControl.Wide / 2f);
        }
        /// <summary>
        /// Picks the ChessPieseControl helper for the piece's move pattern, with a reach in cells.
        /// King and queen both use MiCodePos, with reach 1 and 8. Rook, bishop and pawn use
        /// ShiCodePos, XCodePos and ColCodePos, and the knight call takes no reach.
        /// </summary>
        void SetPathMove()
        {
            if (JewelPower == PowerType.KING)
            {
                int End = 1;
                GameManager.ChessPieseControl.MiCodePos(End, JewelPosition.Point_x, JewelPosition.Point_y);


            }
            else if (JewelPower == PowerType.QING)
            {
                int End = 8;
                GameManager.ChessPieseControl.MiCodePos(End, JewelPosition.Point_x, JewelPosition.Point_y);
            }
            else if (JewelPower == PowerType.ROOK)
            {
                int End = 8;
                GameManager.ChessPieseControl.ShiCodePos(End, JewelPosition.Point_x, JewelPosition.Point_y);

            }
            else if (JewelPower == PowerType.BISHOP)
            {
                int End = 8;
                GameManager.ChessPieseControl.XCodePos(End, JewelPosition.Point_x, JewelPosition.Point_y);
            }
            else if (JewelPower == PowerType.KNIGHT)
            {
                GameManager.ChessPieseControl.RiCodePos(JewelPosition.Point_x, JewelPosition.Point_y);

            }
            else if (JewelPower == PowerType.PAWN)
            {
                int End = 1;
                GameManager.ChessPieseControl.ColCodePos(End, JewelPosition.Point_x, JewelPosition.Point_y);
            }


        }
    }
}
