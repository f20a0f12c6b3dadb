/*
 * Checks a player's move on the 8x8 board, carries it out, and runs the hand-off that follows.
 * Pointer holds the piece being moved and Selected the square chosen as its target. MoveChess
 * tests the pair against the moving piece's power. For a legal move, ChangeChess copies the piece
 * into the target slot, animates a clone and starts a timed coroutine. When the wait ends,
 * ClearnObjTag drops both references; if the target slot's RefShow returned true, it asks
 * ChessDataControl to check the player's pawns and then run the other side's turn. Path blocking
 * for sliding pieces is read from the slot grid mLastMapThird through HaveOtherChess and TagFor.
 */
using UnityEngine;
using System.Collections;
using static QuaraVan.DateModelControl;
namespace QuaraVan
{
    public class ChessControl
    {
        /// <summary>
        /// Backing field for Pointer; it is written only through the property, so the selection
        /// marker follows it.
        /// </summary>
        GameObject _Pointer;
        public GameObject Selected;   //选择当前步子对象
        public float MoveChessTime = 0.5f;    //移动棋子速度
        /// <summary>
        /// Board cell size in UI units, exposed as Wide so ChessPieseControl places its markers on
        /// the same grid.
        /// </summary>
        float wide = 78;
        /// <summary>
        /// Assigning Pointer also moves or hides the SelectSpr marker through PlayInfoSelectTag, so
        /// setting it to null, as ClearnObjTag does, hides the marker.
        /// </summary>
        public GameObject Pointer { get{ return _Pointer;} set{ _Pointer=value;PlayInfoSelectTag(value);} }
        public float Wide { get{ return wide; } }
        /// <summary>
        /// tag1 is the moving piece and tag2 the target, so Pointer and Selected must both be set
        /// before the call. A target of the same side, or a move the piece's rule rejects, only
        /// clears the selection and does not end the turn.
        /// </summary>
        public void MoveChess()
        {
            ChessPieseSlot tag1 = Pointer.GetComponent<ChessPieseSlot>();
            ChessPieseSlot tag2 = Selected.GetComponent<ChessPieseSlot>();
            // An empty target has Type None and so passes this test; only a square holding a piece
            // of the mover's own side stops here.
            if (tag1.Type == tag2.Type)   //选中棋子是 自己的
            {
                ClearnObjTag(false);
                return;
            }
            if (tag1.JewelPower == PowerType.KING)
            {
                // Because && binds tighter than ||, the three clauses read as: one step along a
                // column, one step along a row, or one step diagonally.
                if (tag2.JewelPosition.Point_x == tag1.JewelPosition.Point_x && Mathf.Abs(tag2.JewelPosition.Point_y - tag1.JewelPosition.Point_y) ==1
                    || (tag2.JewelPosition.Point_y == tag1.JewelPosition.Point_y) && Mathf.Abs(tag2.JewelPosition.Point_x - tag1.JewelPosition.Point_x) == 1
                     || (Mathf.Abs(tag2.JewelPosition.Point_x - tag1.JewelPosition.Point_x) == 1 && Mathf.Abs(tag2.JewelPosition.Point_y - tag1.JewelPosition.Point_y)==1))
                {
                    ChangeChess();
                }
            }
            else if(tag1.JewelPower == PowerType.QING)
            {
                // A queen move is a straight or diagonal line whose in-between squares are empty;
                // HaveOtherChess checks a column with mode 2, a row with mode 1 and a diagonal
                // with mode 3.
                if (tag2.JewelPosition.Point_x == tag1.JewelPosition.Point_x && Mathf.Abs(tag2.JewelPosition.Point_y - tag1.JewelPosition.Point_y) >= 1 && HaveOtherChess(tag1, tag2,2)
                     || (tag2.JewelPosition.Point_y == tag1.JewelPosition.Point_y) && Mathf.Abs(tag2.JewelPosition.Point_x - tag1.JewelPosition.Point_x) >= 1 && HaveOtherChess(tag1, tag2, 1)
                     || (Mathf.Abs(tag2.JewelPosition.Point_x - tag1.JewelPosition.Point_x) == Mathf.Abs(tag2.JewelPosition.Point_y - tag1.JewelPosition.Point_y) && HaveOtherChess(tag1, tag2, 3)))
                {
                    ChangeChess();
                }
            }
            else if(tag1.JewelPower == PowerType.ROOK)
            {
                if (tag2.JewelPosition.Point_x == tag1.JewelPosition.Point_x && Mathf.Abs(tag2.JewelPosition.Point_y - tag1.JewelPosition.Point_y) >= 1 && HaveOtherChess(tag1, tag2, 2)
                     || (tag2.JewelPosition.Point_y == tag1.JewelPosition.Point_y) && Mathf.Abs(tag2.JewelPosition.Point_x - tag1.JewelPosition.Point_x) >= 1 && HaveOtherChess(tag1, tag2, 1))
                {
                    ChangeChess();
                }
            }
            else if (tag1.JewelPower == PowerType.BISHOP)
            {

                // Equal |dx| and |dy| means a diagonal. For example, (2,1) to (5,4) gives 3 and 3,
                // so the squares (3,2) and (4,3) must be empty.
                if (Mathf.Abs(tag2.JewelPosition.Point_x - tag1.JewelPosition.Point_x) == Mathf.Abs(tag2.JewelPosition.Point_y - tag1.JewelPosition.Point_y) && HaveOtherChess(tag1, tag2, 3))
                {
                    ChangeChess();
                }
            }
            else if (tag1.JewelPower == PowerType.KNIGHT)
            {
                // Knight targets get no path check, so pieces standing between are jumped.
                if (Mathf.Abs(tag2.JewelPosition.Point_y - tag1.JewelPosition.Point_y) == 1 && Mathf.Abs(tag2.JewelPosition.Point_x - tag1.JewelPosition.Point_x) == 2 
                    || Mathf.Abs(tag2.JewelPosition.Point_y - tag1.JewelPosition.Point_y) == 2 && Mathf.Abs(tag2.JewelPosition.Point_x - tag1.JewelPosition.Point_x) == 1)
                {
                    ChangeChess();
                }
            }
            else if (tag1.JewelPower == PowerType.PAWN)
            {
                // Pawns only advance toward higher y: straight one square onto an empty target, or
                // one square diagonally forward onto an occupied one.
                if (tag2.JewelPower == PowerType.NONE)   //对象没有棋子
                {
                    if (tag2.JewelPosition.Point_x == tag1.JewelPosition.Point_x && tag2.JewelPosition.Point_y - tag1.JewelPosition.Point_y == 1)
                    {
                        ChangeChess();
                    }
                }
                else
                {
                    if (tag2.JewelPosition.Point_y - tag1.JewelPosition.Point_y == 1 && Mathf.Abs(tag2.JewelPosition.Point_x - tag1.JewelPosition.Point_x) == 1)
                    {
                        ChangeChess();
                    }
                }
            }
           
            // Only ChangeChess sets IsChange. When no rule accepted the move, the selection is
            // dropped at once without the end-of-turn checks. On a legal move the clear waits for
            // the coroutine instead, so Pointer and Selected stay set until then.
            if(!IsChange)
            {
                ClearnObjTag(false);
            }
            // Reset so the next MoveChess call starts from false.
            IsChange = false;
        }
        /// <summary>
        /// 进行多棋子处理
        /// </summary>
        public  bool HaveOtherChess(ChessPieseSlot tag1,ChessPieseSlot tag2,int Type)
        {
            // Returns true when every square strictly between the two slots is empty and false
            // otherwise. Type 1 checks a row, 2 a column and 3 a diagonal; any other value returns
            // true without checking.
            Point p_1 = tag1.JewelPosition;
            Point p_2 = tag2.JewelPosition;
            bool ret=true;
            switch(Type)
            {
                case 1:
                    // Endpoints are ordered by x for rows and by y for columns, so TagFor can
                    // always count upward from its first point to its second.
                    if (p_1.Point_x < p_2.Point_x)
                    {
                        ret=TagFor(p_1, p_2, Type);
                    }
                    else
                    {
                       ret= TagFor(p_2, p_1, Type);
                    }
                    break;
                case 2:
                    if (p_1.Point_y < p_2.Point_y)
                    {
                        ret= TagFor(p_1, p_2, Type);
                    }
                    else
                    {
                        ret=TagFor(p_2, p_1, Type);
                    }
                    break;
                case 3:
                    // Diagonals are passed in their given order, and TagFor works out the step
                    // direction itself.
                    ret= TagFor(p_1, p_2, Type);
                    break;
            }
            return ret;
        }
        /// <summary>
        /// Scans the live slot grid between t1 and t2, excluding both ends, and returns false at
        /// the first square whose Type is not None. Adjacent endpoints leave the loop empty and
        /// give true. For example, mode 1 from (1,3) to (4,3) checks x = 2 and x = 3.
        /// </summary>
        public bool TagFor(Point t1,Point t2,int Type)
        {
            if(Type==1)
            {
                for (int i = t1.Point_x + 1; i < t2.Point_x; i++) 
                {
                    ChessPieseSlot tag = Singleton<PlayInfoData>.GetInstance().mLastMapThird[i, t1.Point_y].GetComponent<ChessPieseSlot>();
                    if (tag.Type != TypePlay.None)
                    {
                        return false;
                    }
                }
            }
            else if( Type==2)
            {
                for (int i = t1.Point_y + 1; i < t2.Point_y;i++)
                {
                    ChessPieseSlot tag = Singleton<PlayInfoData>.GetInstance().mLastMapThird[t1.Point_x, i].GetComponent<ChessPieseSlot>();
                    if (tag.Type != TypePlay.None)
                    {
                        return false;
                    }
                }
            }
            else if(Type==3)
            {
                // Mode 3 steps one square at a time toward t2, and the loop runs |dy| - 1 times.
                // For example, (5,2) to (2,5) sets move_x = -1 and move_y = 1 and checks (4,3) and
                // (3,4).
                int move_x = 1;
                int move_y = 1;
                if(t1.Point_x>t2.Point_x)
                {
                    move_x = -1;
                }
                if (t1.Point_y > t2.Point_y)
                {
                    move_y = -1;
                }
                Point tag = t1;
                int min = t1.Point_y -t2.Point_y >= 0 ? t2.Point_y : t1.Point_y;
                for (int i = 1; i < Mathf.Abs(t1.Point_y - t2.Point_y); i++)
                {
                    // The compound assignments advance tag before indexing, so the first square
                    // read is one step from t1 and t2 itself is never read.
                    ChessPieseSlot tag1 = Singleton<PlayInfoData>.GetInstance().mLastMapThird[tag.Point_x+=move_x, tag.Point_y+=move_y].GetComponent<ChessPieseSlot>();
                    if (tag1.Type != TypePlay.None)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Set by ChangeChess inside a MoveChess call and reset at its end; it tells MoveChess
        /// whether to clear the selection at once.
        /// </summary>
        bool IsChange;
        /// <summary>
        /// 交换两个棋子
        /// </summary>
        public  void ChangeChess()
        {
            // The moving piece's power and side are written into the target slot, overwriting any
            // piece captured there, and then the source slot is emptied.
            IsChange = true;
            ChessPieseSlot tag = Selected.GetComponent<ChessPieseSlot>();
            tag.JewelPower = Pointer.GetComponent<ChessPieseSlot>().JewelPower;
            tag.Type = Pointer.GetComponent<ChessPieseSlot>().Type;

            Pointer.GetComponent<ChessPieseSlot>().JewelPower = PowerType.NONE;
            Pointer.GetComponent<ChessPieseSlot>().Type = TypePlay.None;

            // The clone is made before RefShow runs on the source. It is placed at the source's
            // local position under the same parent, ready to be tweened to the target.
            GameObject MoveObj = GameObject.Instantiate(Pointer);
            Pointer.GetComponent<ChessPieseSlot>().RefShow();
            MoveObj.transform.parent = Pointer.transform.parent;
            MoveObj.transform.localPosition = Pointer.transform.localPosition;
            MoveObj.transform.localScale = Vector3.one;
            // With the default MoveChessTime of 0.5, the tween runs for 0.45 s and the clone is
            // destroyed at 0.55 s, so it finishes moving before it disappears.
            iTween.MoveTo(MoveObj, iTween.Hash("position", Selected.transform.position, "time",MoveChessTime-0.05f, "easetype", iTween.EaseType.easeOutBack));
			Object.Destroy(MoveObj,MoveChessTime+0.05f);
            // ChessControl is not a MonoBehaviour, so the delayed clean-up is started on GameRoot;
            // it fires after MoveChessTime, the same span as the animation.
            GameRoot.StartCoroutine(WaitTime(Pointer.GetComponent<ChessPieseSlot>(), Selected.GetComponent<ChessPieseSlot>(), MoveChessTime));
			// Called on the instance held by GameManager, not necessarily on this object.
			GameManager.ChessControl.ShowCover ();
        }
        IEnumerator WaitTime(ChessPieseSlot tag, ChessPieseSlot tag1,float time)
        {
            yield return new WaitForSeconds(time);
            // The bool returned by the target slot's RefShow becomes ClearnObjTag's flag, which
            // decides whether the pawn check and the other side's turn run.
            ClearnObjTag(tag1.RefShow());
            Singleton<MusicManager>.GetInstance().PlayEFF("mus_04");
        }
        /// <summary>
        /// 清除数据
        /// </summary>
        public void ClearnObjTag(bool IsChange=true)
        {
            // Clearing Pointer through the property also hides the selection marker.
            Pointer = null;
            Selected = null;
            // This parameter shadows the IsChange field of the same name.
            if (IsChange)
            {
                GameManager.ChessDataControl.GetMyChess();
                // If GameManager reports IsWin after GetMyChess, the other side's turn is skipped.
                if (Singleton<GameManager>.GetInstance().IsWin)
                    return;
                GameManager.ChessDataControl.GetOtherChess();  
            }
        }
		public void ShowTitle(string Str)
		{
			// Shows Str on a panel under the GUI root, and the panel destroys itself after 2
			// seconds.
			GameObject obj= GameObject.Instantiate(Resources.Load<GameObject> ("Windows/Prefab/ShowTitlePanel"));
			obj.transform.SetParent(Singleton<GUIManager>.GetInstance().GetRoot().transform);
			obj.transform.localScale = Vector3.one;
			obj.transform.FindChild("ShowTitle").GetComponent<UILabel>().text = Str;
			Object.Destroy(obj, 2);
		}
       /// <summary>
       /// 捕获棋子效果
       /// </summary>
        public void ShowCover()
        {
            // The overlay lasts MoveChessTime, the same span the move animation and the delayed
            // clear use.
            GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("Windows/Prefab/ConverPanel"));
			obj.transform.SetParent(GameManager.GUIManager.GetGUI(GUI_ID.GUI_ID_PLAYINFOWIN).GameObject.transform);
			obj.transform.localScale = Vector3.one;
			Object.Destroy (obj, MoveChessTime);
        }
		/// <summary>
		/// 选择下方箭头
		/// </summary>
		/// <param name="Obj">Object.</param>
		public void PlayInfoSelectTag(GameObject Obj)
		{
			// A Unity object tests false when it is null or destroyed, so a cleared Pointer takes
			// the else branch and hides the marker.
			if (Obj) 
			{
				Point tag = Obj.GetComponent<ChessPieseSlot> ().JewelPosition;
				// Centres a square at (index - 4) * wide + wide / 2: x = 0 gives -4*78+39 = -273
				// and x = 7 gives 273, so the board sits centred on the panel origin.
				GameManager.GUIManager.GetGUI (GUI_ID.GUI_ID_PLAYINFOWIN).GameObject.transform.FindChild("SelectSpr").gameObject.transform.localPosition=new Vector3 ((tag.Point_x - 4) * wide+wide/2, (tag.Point_y - 4) * wide+wide/2);
				GameManager.GUIManager.GetGUI (GUI_ID.GUI_ID_PLAYINFOWIN).GameObject.transform.FindChild("SelectSpr").gameObject.SetActive (true);
			}
			else
			{
				GameManager.GUIManager.GetGUI (GUI_ID.GUI_ID_PLAYINFOWIN).GameObject.transform.FindChild("SelectSpr").gameObject.SetActive (false);
				return;
			}
		}
    }  
}
