/*
 * Builds and refreshes the 64 board slots from ChessDataControl.mLastMapFirst and keeps them in
 * PlayInfoData.mLastMapThird by [x, y].
 */
using UnityEngine;
namespace QuaraVan
{
    public class PlayinfoSpawner : Singleton<PlayinfoSpawner> 
    {   
        /// <summary>
        /// 生成棋子
        /// </summary>
        /// <param name="Obj"></param>
        public  void InitChessChessObj(Transform Obj)
        {
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    // One prefab instance per cell, parented under the given board object with
                    // unit scale.
                    GameObject SlotObj = GameObject.Instantiate(Resources.Load<GameObject>("Windows/Prefab/pt_ChessSlot"));
                    SlotObj.transform.SetParent(Obj);
                    SlotObj.transform.localScale = Vector3.one;
                    ChessPieseSlot Slot = SlotObj.GetComponent<ChessPieseSlot>();
                    // Power and position are set before Type because the Type setter writes the
                    // power into mLastMapFirst at JewelPosition; RefShow then places the slot and
                    // loads its icon.
                    Slot.JewelPower = GameManager.ChessDataControl.mLastMapFirst[i, j].power;
                    Slot.JewelPosition.Point_x = i;
                    Slot.JewelPosition.Point_y = j;
                    Slot.Type = GameManager.ChessDataControl.mLastMapFirst[i, j].type;
                    Slot.RefShow();
                    Singleton<PlayInfoData>.GetInstance().mLastMapThird[i, j] = SlotObj;
                }
            }
        }
        public void RefChessChessObj()
        {
            
            // Expects InitChessChessObj to have filled mLastMapThird. It hides the WinEff marker
            // that a winning pawn's RefShow shows, then re-syncs every slot from mLastMapFirst in
            // the same order as creation.
            GameManager.GUIManager.GetGUI(GUI_ID.GUI_ID_PLAYINFOWIN).GameObject.transform.FindChild("WinEff").gameObject.SetActive(false);
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    ChessPieseSlot Slot = Singleton<PlayInfoData>.GetInstance().mLastMapThird[i, j].GetComponent<ChessPieseSlot>();
                    Slot.JewelPower = GameManager.ChessDataControl.mLastMapFirst[i, j].power;
                    Slot.JewelPosition.Point_x = i;
                    Slot.JewelPosition.Point_y = j;
                    Slot.Type = GameManager.ChessDataControl.mLastMapFirst[i, j].type;
                    Slot.RefShow();
                }
            }


        }
    }
}
