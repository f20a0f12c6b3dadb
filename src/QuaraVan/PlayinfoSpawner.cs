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
                    GameObject GreadDate = GameObject.Instantiate(Resources.Load<GameObject>("Windows/Prefab/pt_ChessSlot"));
                    GreadDate.transform.SetParent(Obj);
                    GreadDate.transform.localScale = Vector3.one;
                    ChessPieseSlot Date = GreadDate.GetComponent<ChessPieseSlot>();
                    // Power is set before Type because Type's setter writes both into
                    // mLastMapFirst.
                    Date.JewelPower = GameManager.ChessDataControl.mLastMapFirst[i, j].power;
                    Date.JewelPosition.Point_x = i;
                    Date.JewelPosition.Point_y = j;
                    Date.Type = GameManager.ChessDataControl.mLastMapFirst[i, j].type;
                    Date.RefShow();
                    Singleton<PlayInfoData>.GetInstance().mLastMapThird[i, j] = GreadDate;
                }
            }
        }
        /// <summary>
        /// Reuses the existing cells and redraws them from mLastMapFirst, hiding any win effect
        /// left from a previous round.
        /// </summary>
        public void RefChessChessObj()
        {
            
            GameManager.GUIManager.GetGUI(GUI_ID.GUI_ID_PLAYINFOWIN).GameObject.transform.FindChild("WinEff").gameObject.SetActive(false);
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    ChessPieseSlot Date = Singleton<PlayInfoData>.GetInstance().mLastMapThird[i, j].GetComponent<ChessPieseSlot>();
                    Date.JewelPower = GameManager.ChessDataControl.mLastMapFirst[i, j].power;
                    Date.JewelPosition.Point_x = i;
                    Date.JewelPosition.Point_y = j;
                    Date.Type = GameManager.ChessDataControl.mLastMapFirst[i, j].type;
                    Date.RefShow();
                }
            }


        }
    }
}
