/*
 * Holds the level's board data and the end-of-turn checks. InitData fills mLastMapFirst, an 8x8
 * grid of side and power per square, from a level record's two piece lists. It also starts
 * mLastMapList with a copy of that grid. AgainPlay and NextLevelPlay call InitData before the
 * spawner rebuilds the pieces. After a player's move, GetMyChess switches to the clear scene when
 * the player has no pawn left, and GetOtherChess lets the other side's pieces act and then appends
 * a fresh copy of the grid to the history.
 */
using UnityEngine;
using System.Collections.Generic;
namespace QuaraVan
{
    public class ChessDataControl
    {
        /// <summary>
        /// 记录上一次操作数据
        /// </summary>
        public DateModelControl.DateType[,] mLastMapFirst;
        /// <summary>
        /// History of board snapshots: one is added at setup and one after each turn of the other
        /// side.
        /// </summary>
        public List<DateModelControl.DateType[,]> mLastMapList;
        public  List<GameObject> ListMyChess=new List<GameObject>();
        Act1Base _Actbase;
        public Act1Base Act1Base { get { return _Actbase; } }
        public void InitData(Act1Base actbase)
        {
            _Actbase = actbase;
            // A fresh array each time, so squares the level does not name keep default values
            // rather than those of a previous level.
            mLastMapFirst = new DateModelControl.DateType[8, 8];
            if(mLastMapList==null)   
            {
                mLastMapList = new List<DateModelControl.DateType[,]>();
            }
            // Cleared so a restart or a new level begins with only its starting snapshot.
            mLastMapList.Clear();
            //计算生成棋子数据
            foreach( DateModelControl.ChessDate tag in _Actbase.MyChessData)
            {
                mLastMapFirst[tag.point.Point_x, tag.point.Point_y].power = tag.datetype.power;
                mLastMapFirst[tag.point.Point_x, tag.point.Point_y].type = tag.datetype.type;
            }
            foreach (DateModelControl.ChessDate tag in _Actbase.OtherChessData)
            {
                // Written after the player's list, so if both lists name the same square, the
                // other side's entry is the one kept.
                mLastMapFirst[tag.point.Point_x, tag.point.Point_y].power = tag.datetype.power;
                mLastMapFirst[tag.point.Point_x, tag.point.Point_y].type = tag.datetype.type;
            }
            //添加记录
            DateModelControl.DateType[,] tempdate = new DateModelControl.DateType[8, 8];
            // Copies cell by cell into a new array, so the history entry is a grid separate from
            // mLastMapFirst.
            for (int i = 0; i < 8;i++ )
            {
                for(int j=0;j<8;j++)
                {
                    tempdate[i, j].type = mLastMapFirst[i, j].type;
                    tempdate[i, j].power = mLastMapFirst[i, j].power;
                }
            }
            mLastMapList.Add(tempdate);
        }
        /// <summary>
        /// 重新开始游戏
        /// </summary>
        public void AgainPlay()
        {
            ///读取数据
            InitData(Act1Base);
            ///刷新棋子
            Singleton<PlayinfoSpawner>.GetInstance().RefChessChessObj();
        }
        /// <summary>
        /// 进入下一关卡
        /// </summary>
        public void NextLevelPlay()
        {
            int CurID = Act1Base.ID;
            // The next level is the table entry whose ID is one above the current one.
            Act1Base act = TableManager.GetInstance().GetAct1Table().Find((ushort)(CurID + 1));
            ///读取数据
            GameManager.ChessDataControl.InitData(act);
            ///刷新棋子
            Singleton<PlayinfoSpawner>.GetInstance().RefChessChessObj();
        }
		/// <summary>
		/// 获得玩家当前棋子信息
		/// </summary>
		public void GetMyChess()
		{
			ListMyChess.Clear ();
			for(int i=0;i<8;i++)
			{
				for(int j=0;j<8;j++)
				{
					GameObject root = (GameManager.GUIManager.GetGUI(GUI_ID.GUI_ID_PLAYINFOWIN)as PlayInfoWin).Panel.transform.FindChild("PlayDataObj/ChessPiecesObj").gameObject;
					for (int k = 0; k < root.transform.GetChildCount (); k++) 
					{
						if (root.transform.GetChild (k).GetComponent<ChessPieseSlot> ().Type == TypePlay.My) {
							ListMyChess.Add (root.transform.GetChild (k).gameObject);
						}
					}
				}
			}
			// Returns at the first player pawn found; play goes to the clear scene only when none
			// remains.
			for(int i=0;i<ListMyChess.Count;i++)
			{
				if (ListMyChess [i].transform.GetComponent<ChessPieseSlot> ().Type == TypePlay.My) {
					if (ListMyChess [i].GetComponent<ChessPieseSlot> ().JewelPower == PowerType.PAWN) 
					{
						return;
					}
				}
			}
			///进入下一关卡
			GameManager.SceneManager.ChangeScene(SCENE_ID.SCENE_CLEARN,SCENE_STYLE.SUB);
			return;
		}
		/// <summary>
		/// 查看敌方当前棋子状态
		/// </summary>
		public void GetOtherChess()
		{
			bool IsPawn = false;
			List<ChessPieseSlot> ListPawn = new List<ChessPieseSlot>();
			GameObject root = (GameManager.GUIManager.GetGUI(GUI_ID.GUI_ID_PLAYINFOWIN)as PlayInfoWin).Panel.transform.FindChild("PlayDataObj/ChessPiecesObj").gameObject;
			for (int k = 0; k < root.transform.GetChildCount (); k++) 
			{
				if (root.transform.GetChild (k).GetComponent<ChessPieseSlot> ().Type == TypePlay.Other) {
					ListPawn.Add (root.transform.GetChild (k).GetComponent<ChessPieseSlot> ());
				}
			}
			// OtherChange is called on each enemy piece in child order until one returns true, and
			// the rest are not called. For example, with three pieces and the second returning
			// true, the third is skipped.
			for(int i=0;i<ListPawn.Count;i++)
			{
				if (IsPawn == false) {
					IsPawn = ListPawn [i].OtherChange ();
				}
			}
			//添加记录
			DateModelControl.DateType[,] tempdate = new DateModelControl.DateType[8, 8];
			// The snapshot is taken after the enemy pieces have acted.
			for (int i = 0; i < 8;i++ )
			{
				for(int j=0;j<8;j++)
				{
					tempdate[i, j].type = mLastMapFirst[i, j].type;
					tempdate[i, j].power = mLastMapFirst[i, j].power;
				}
			}
			mLastMapList.Add(tempdate);
		}
    }
}
