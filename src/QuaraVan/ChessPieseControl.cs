/*
 * Marks the squares a selected piece can reach by cloning marker objects onto the board. Each
 * public method covers one piece type and combines direction walkers. The eight single-direction
 * helpers scan up to step squares, while the knight uses RiPosFunc. Reachability is read from
 * ChessDataControl.mLastMapFirst through CanMove, and SetPosPic places a TitleBoard clone on enemy
 * squares and a PathBoard clone on the others. Every marker is kept in ListObjPos so ClearListObj
 * can remove them all.
 */
using UnityEngine;
using System.Collections.Generic;
namespace QuaraVan
{
    public class ChessPieseControl
    {
        /// <summary>
        /// Parent for the markers, looked up lazily on the first SetPosPic call.
        /// </summary>
        Transform PosParantObj;
		public List<GameObject> ListObjPos=new List<GameObject>();
        string TexturePath = "Textures/";
        
        /// <summary>
        /// 后
        /// </summary>
        public void MiCodePos(int step, int _x, int _y)
        {
            // All eight directions; each walk stops on its own at a board edge, an own piece or
            // the first enemy.
            SetPosMinus_x(step, _x, _y);
            SetPosMinus_y(step, _x, _y);
            SetPos_x(step, _x, _y);
            SetPos_y(step, _x, _y);
            SetPosMinus_x_Minus_y(step, _x, _y);
            SetPos_x_Minus_y(step, _x, _y);
            SetPos_x_y(step, _x, _y);
            SetPosMinus_x_y(step, _x, _y);
        }
        /// <summary>
        /// 车
        /// </summary>
        public void ShiCodePos(int step, int _x, int _y)
        {
            // Only the four straight lines.
            SetPosMinus_x(step, _x, _y);
            SetPosMinus_y(step, _x, _y); 
            SetPos_x(step, _x, _y);
            SetPos_y(step, _x, _y);
        }
        /// <summary>
        /// 相
        /// </summary>
        public void XCodePos(int step, int _x, int _y)
        {
            // Only the four diagonals.
            SetPosMinus_x_Minus_y(step, _x, _y);
            SetPos_x_Minus_y(step, _x, _y);
            SetPos_x_y(step, _x, _y);
            SetPosMinus_x_y(step, _x, _y);
        }
        /// <summary>
        /// 兵
        /// </summary>
        public void ColCodePos(int step, int _x, int _y)
        {
            // Only the +y direction in pawn mode, matching MoveChess, where pawns advance toward
            // higher y.
            SetPos_y(step, _x, _y,true);
        }
        /// <summary>
        /// 马
        /// </summary>
        public void RiCodePos(int _x,int _y)
        {
            ///四个方向 上 下 左 右
            RiPosFunc(_x, _y, -1, 1);
            RiPosFunc(_x, _y, -1, -1);
            RiPosFunc(_x, _y, 1, 1);
            RiPosFunc(_x, _y, 1, -1);
        }
        void RiPosFunc(int _x, int _y, int step_x,int step_y)
        {
            // (x0,y0) is the diagonal neighbour in the given quadrant, and one more step along x
            // or along y from it gives the two knight squares. From (3,3) with (1,1), (4,4) leads
            // to (5,4) and (4,5), so the four calls cover all eight squares. The neighbour itself
            // is never checked, so pieces standing there are jumped.
            int x0 = _x + step_x;
            int y0 = _y + step_y;
            int x1 = x0 + step_x;
            int y1 = y0;
            if (CanMove(x1, y1))
            {
                SetPosPic(x1, y1);
            }
            x1 = x0;
            y1 = y0 + step_y;
            if (CanMove(x1, y1))
            {
                SetPosPic(x1, y1);
            }
        }
        /// <summary>
        /// 判断是否可以移动
        /// </summary>
        /// <returns></returns>
        bool CanMove(int x,int y)
        {
            // Bounds are tested first, and || short-circuits, so off-board coordinates never index
            // the array. Empty and enemy squares are reachable; squares holding own pieces are
            // not.
            if (x > 7 || x < 0 || y > 7 || y < 0
                || GameManager.ChessDataControl.mLastMapFirst[x, y].type == TypePlay.My)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 设置图片位置
        /// </summary>
        void SetPosPic(int x,int y)
        {
            if(PosParantObj==null)
            {
                PosParantObj = GameManager.GUIManager.GetGUI(GUI_ID.GUI_ID_PLAYINFOWIN).GameObject.transform.FindChild("ParantObjPos").gameObject.transform;
            }
            GameObject picObj=null;
            // Squares holding an enemy piece get a clone of TitleBoard, and all other squares get
            // a clone of PathBoard.
            if(GameManager.ChessDataControl.mLastMapFirst[x,y].type ==TypePlay.Other)
            {
                picObj = GameObject.Instantiate(GameManager.GUIManager.GetGUI(GUI_ID.GUI_ID_PLAYINFOWIN).GameObject.transform.FindChild("TitleBoard").gameObject);
            }
            else
            {
                picObj=GameObject.Instantiate(GameManager.GUIManager.GetGUI(GUI_ID.GUI_ID_PLAYINFOWIN).GameObject.transform.FindChild("PathBoard").gameObject);
            }
			// Tracked so ClearListObj can destroy it.
			ListObjPos.Add (picObj);
            picObj.transform.parent = PosParantObj;
            picObj.transform.localScale = Vector3.one;
            // Uses the same centring formula as the selection marker in ChessControl, so markers
            // line up with the squares.
            picObj.transform.localPosition=new Vector3((x-4)*GameManager.ChessControl.Wide+GameManager.ChessControl.Wide/2,(y-4)*GameManager.ChessControl.Wide+GameManager.ChessControl.Wide/2);
			// Activates the clone whatever the active state of the template it was copied from.
			picObj.SetActive (true);
        }
        /// <summary>
        /// 设置位置信息
        /// </summary>
        /// <param name="step"></param>
        /// <param name="_x"></param>
        /// <param name="_y"></param>
        
        #region Set the x,y
        void SetPosMinus_x(int step, int _x, int _y)
        {
            // Each straight walker follows one pattern. A square CanMove rejects ends the walk
            // unmarked, an enemy square is marked and then ends it, and an empty square is marked
            // and the walk goes on. For example, from (5,0) with step 7 and an enemy at (2,0), the
            // walk marks (4,0), (3,0) and (2,0).
            for (int i = 1; i <= step; i++)
            {
                int x = _x - i;
                int y = _y;
                if (CanMove(x, y))
                {
                    SetPosPic(x, y);
                    if (GameManager.ChessDataControl.mLastMapFirst[x, y].type == TypePlay.Other)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
        }
        void SetPosMinus_y(int step, int _x, int _y)
        {
            for (int i = 1; i <= step; i++)
            {
                int x = _x;
                int y = _y - i;
                if (CanMove(x, y))
                {
                    SetPosPic(x, y);
                    if (GameManager.ChessDataControl.mLastMapFirst[x, y].type == TypePlay.Other)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

        }
        void SetPos_x(int step, int _x, int _y)
        {
            for (int i = 1; i <= step; i++)
            {
                int x = _x + i;
                int y = _y;
                if (CanMove(x, y))
                {
                    SetPosPic(x, y);
                    if (GameManager.ChessDataControl.mLastMapFirst[x, y].type == TypePlay.Other)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
        }
        /// <summary>
        /// With IsPAWN set, the enemy squares diagonally ahead of the first step are marked as captures,
        /// also when a piece of either side stands straight ahead. A pawn stops before any piece straight
        /// ahead, so the return comes before that square is marked.
        /// </summary>
        void SetPos_y(int step, int _x, int _y, bool IsPAWN = false)
        {
            for (int i = 1; i <= step; i++)
            {
                int x = _x;
                int y = _y + i;
                // y < 8 keeps the upper bound that CanMove would otherwise check, since pawn mode
                // can enter the block with CanMove false.
                if (CanMove(x, y) || (IsPAWN && y < 8))
                {
                    if (IsPAWN)
                    {
                        // The x + 1 < 8 and x - 1 >= 0 tests run before indexing, so a pawn on an
                        // edge file checks only its one inner side.
                        if (i == 1 && x + 1 < 8 && GameManager.ChessDataControl.mLastMapFirst[x + 1, y].type == TypePlay.Other)
                        {
                            SetPosPic(x + 1, y);
                        }
                        if (i == 1 && x - 1 >= 0 && GameManager.ChessDataControl.mLastMapFirst[x - 1, y].type == TypePlay.Other)
                        {
                            SetPosPic(x - 1, y);
                        }
                        if (GameManager.ChessDataControl.mLastMapFirst[x, y].type != TypePlay.None)
                        {
                            return;
                        }
                    }
                    // In pawn mode this is reached only for an empty square, so the Other test
                    // below matters only for the walk outside pawn mode.
                    SetPosPic(x, y);
                    if (GameManager.ChessDataControl.mLastMapFirst[x, y].type == TypePlay.Other)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
        }
        #endregion

        #region Set the  x_y
        /// <summary>
        /// The diagonal walkers move x and y together by one square per i and stop by the same
        /// rules as the straight ones.
        /// </summary>
        void SetPosMinus_x_Minus_y(int step, int _x, int _y)
        {
            for (int i = 1; i <= step; i++)
            {
                int x = _x - i;
                int y = _y - i;
                if (CanMove(x, y))
                {
                    SetPosPic(x,y);
                    if (GameManager.ChessDataControl.mLastMapFirst[x, y].type == TypePlay.Other)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
        }
        void SetPos_x_Minus_y(int step, int _x, int _y)
        {
            for (int i = 1; i <= step; i++)
            {
                int x = _x + i;
                int y = _y - i;
                if (CanMove(x, y))
                {
                    SetPosPic(x, y);
                    if (GameManager.ChessDataControl.mLastMapFirst[x, y].type == TypePlay.Other)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

        }
        void SetPos_x_y(int step, int _x, int _y)
        {
            for (int i = 1; i <= step; i++)
            {
                int x = _x + i;
                int y = _y + i;
                if (CanMove(x, y))
                {
                    SetPosPic(x, y);
                    if (GameManager.ChessDataControl.mLastMapFirst[x, y].type == TypePlay.Other)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
        }
        void SetPosMinus_x_y(int step, int _x, int _y)
        {
            for (int i = 1; i <= step; i++)
            {
                int x = _x - i;
                int y = _y + i;
                if (CanMove(x, y))
                {
                    SetPosPic(x, y);
                    if (GameManager.ChessDataControl.mLastMapFirst[x, y].type == TypePlay.Other)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
        }
        #endregion
        /// <summary>
        /// 销毁提示棋子
        /// </summary>
        public void ClearListObj()
        {
            for (int i = 0; i < ListObjPos.Count; i++) 
            {
				// DestroyImmediate removes each marker at once rather than at the end of the
				// frame.
				GameObject.DestroyImmediate (ListObjPos[i]);
            }
			// Clearing drops the destroyed references, so the next set of markers starts from an
			// empty list.
			ListObjPos.Clear ();
        }
    }
}
