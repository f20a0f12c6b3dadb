/*
 * Game board window. The constructor registers it as a panel-layer GUI loaded from its prefab
 * path, and OnCreate builds the board and wires its four buttons. Board data lives in
 * ChessDataControl.mLastMapFirst and its snapshot list mLastMapList, while the slot objects sit in
 * PlayInfoData.mLastMapThird; undo copies a snapshot into both. GameManager.State records whether
 * undo was used: Ref and restart set it to 0, undo sets it to 1, and ChessPieseSlot.RefShow reads
 * it when it logs a win.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuaraVan
{
    public class PlayInfoWin : GUIBase
    {
        private GameObject mChessPiecesObj;
        private GameObject mPanel;
        public GameObject ChessPiecesObj
        {
            get
            {
                return mChessPiecesObj;
            }
        }
        public GameObject Panel
        {
            get
            {
                return mPanel;
            }
        }
        public PlayInfoWin(GUIManager gMrg) : base(gMrg)
        {
            _layer = GUILAYER.PANEL;
            _id = GUI_ID.GUI_ID_PLAYINFOWIN;
            _path = "Windows/PlayInfoWin/PlayInfoWin";
        }
        protected override void OnCreate()
        {

            base.OnCreate();
            Singleton<GameManager>.GetInstance().State = 0;
            // mPanel must be found before Ref, which reads it.
            mPanel = mGUIObject.transform.FindChild("parant").gameObject;
            // The Title object is shown only for level IDs below 1003.
            mGUIObject.transform.FindChild("Title").gameObject.SetActive(GameManager.ChessDataControl.Act1Base.ID < 1003);
            Ref();
            mChessPiecesObj = mPanel.transform.FindChild("PlayDataObj/ChessPiecesObj").gameObject;
            // Spawns the 64 slots under ChessPiecesObj from the current mLastMapFirst.
            Singleton<PlayinfoSpawner>.GetInstance().InitChessChessObj(mChessPiecesObj.transform);
            UIEventListener.Get(mPanel.transform.FindChild("BtnClose").gameObject).onClick = OnClose;
            UIEventListener.Get(mPanel.transform.FindChild("BtnBackStep").gameObject).onClick = BackStepChess;
            UIEventListener.Get(mPanel.transform.FindChild("BtnMusic").gameObject).onClick = OnMusic;
            UIEventListener.Get(mPanel.transform.FindChild("BtnRestart").gameObject).onClick = OnRestart;
            Singleton<MusicManager>.GetInstance().PlayBG("mus_05");

            Refresh();
        }
        public void Ref()
        {
            Singleton<GameManager>.GetInstance().State = 0;
            // State0/State1 shows after an undo (State 1), and jinpai_light01 shows while State is
            // 0.
            mPanel.transform.FindChild("BtnBackStep").transform.parent.transform.FindChild("State0/State1").gameObject.SetActive(Singleton<GameManager>.GetInstance().State == 1);
            mPanel.transform.FindChild("BtnBackStep").transform.parent.transform.FindChild("State0/jinpai_light01").gameObject.SetActive(Singleton<GameManager>.GetInstance().State == 0);
            string Text = ConfigManager.String(GameManager.ChessDataControl.Act1Base.namekey).Desc;
            // [b] and [-] are NGUI label markup around the level name looked up by namekey.
            mGUIObject.transform.FindChild("TitleTop").GetComponent<UILabel>().text = "[b]" + Text + "[-]";
        }
        private void OnPlay(GameObject Obj)
        {
         
        }
        private void OnClose(GameObject Obj)
        {
            Singleton<MusicManager>.GetInstance().PlayEFF("mus_06");
            GameManager.SceneManager.ChangeScene(SCENE_ID.SCENE_MAIN_HOME, SCENE_STYLE.MAIN);
            
        }
        //悔棋
        private void BackStepChess(GameObject Obj)
        {
            GameManager.ChessPieseControl.ClearListObj();
            // State stays 1 until Ref runs again, so a win after an undo is logged with digit 1
            // and does not reset an existing entry to 0.
            Singleton<GameManager>.GetInstance().State = 1;
            mPanel.transform.FindChild("BtnBackStep").transform.parent.transform.FindChild("State0/State1").gameObject.SetActive(Singleton<GameManager>.GetInstance().State == 1);
            mPanel.transform.FindChild("BtnBackStep").transform.parent.transform.FindChild("State0/jinpai_light01").gameObject.SetActive(Singleton<GameManager>.GetInstance().State == 0);
            List<DateModelControl.DateType[,]> ListF = GameManager.ChessDataControl.mLastMapList;
            // The last snapshot is the current board, so undo needs at least two. With three
            // snapshots it restores index 1 and removes index 2; with one or none, only State and
            // the indicators change.
            if (ListF.Count > 1)
            {
                for (int i = 0; i < 8; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {

                        GameManager.ChessDataControl.mLastMapFirst[i, j].type = ListF[ListF.Count-2][i, j].type;
                        GameManager.ChessDataControl.mLastMapFirst[i, j].power = ListF[ListF.Count-2][i, j].power;
                        ChessPieseSlot Slot = Singleton<PlayInfoData>.GetInstance().mLastMapThird[i, j].GetComponent<ChessPieseSlot>();
                        // Power is set before Type so the Type setter writes the right pair back
                        // into the cell.
                        Slot.JewelPower = GameManager.ChessDataControl.mLastMapFirst[i, j].power;
                        Slot.Type = GameManager.ChessDataControl.mLastMapFirst[i, j].type;
                        Slot.RefShow();
                    }
                }
                GameManager.ChessDataControl.mLastMapList.Remove(GameManager.ChessDataControl.mLastMapList[GameManager.ChessDataControl.mLastMapList.Count - 1]);

            }
            Singleton<MusicManager>.GetInstance().PlayEFF("mus_06");
        }
        //音乐开关
        private void OnMusic(GameObject Obj)
        {
            Singleton<MusicManager>.GetInstance().PlayEFF("mus_06");
            // The sound effect plays before the toggle. EnableBGM follows StateMusic, and the icon
            // becomes MusicC when music is on and MusicO when it is off.
            Singleton<MusicManager>.GetInstance().StateMusic = !Singleton<MusicManager>.GetInstance().StateMusic;
            Singleton<MusicManager>.GetInstance().EnableBGM = Singleton<MusicManager>.GetInstance().StateMusic;
            Obj.GetComponent<UISprite>().spriteName = "Music" + (Singleton<MusicManager>.GetInstance().StateMusic ? "C" : "O");
        }
        private void OnRestart(GameObject Obj)
        {
            // Ref resets State to 0 and the title before ChessDataControl.AgainPlay runs.
            Ref();
            GameManager.ChessPieseControl.ClearListObj();
            Singleton<MusicManager>.GetInstance().PlayEFF("mus_06");
            GameManager.ChessDataControl.AgainPlay();
            var winObj = mGUIObject;
            // The window pops in from scale 0 to 1 over 0.3 s, linearly.
            winObj.transform.localScale = new Vector3(0, 0, 0);
            iTween.ScaleTo(winObj, iTween.Hash(
                "scale", new Vector3(1, 1, 1),
                "time", 0.3f,
                "easetype", iTween.EaseType.linear
                ));
        }
    }
}
