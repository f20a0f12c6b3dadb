/*
 * Builds the end-of-level result panel shown after a battle. It picks win or loss art and sound
 * from the game manager's win flag, then clears that flag. A delayed coroutine reveals fireworks
 * and a gold or silver medal one second after the panel is created. Three buttons replay the
 * level, go home or move on to the next level. Each button ignores clicks until two seconds after
 * creation, and moving on is allowed only when the saved mission list shows the current level as
 * cleared.
 */
using UnityEngine;
using QuaraVan;
using System;
using System.Collections.Generic;
using System.Collections;

namespace QuaraVan
{
    public class ClearnWin : GUIBase
    {
        public GameObject AgainBtn;
        public GameObject MenuBtn;
        public GameObject NextLevelBtn;
        public UITexture State;
        public GameObject Jinpai;
        public GameObject Yinpai;
        public GameObject Yanhua;

        /// <summary>
        /// Earliest moment a button click is accepted. OnCreate moves it to two seconds after
        /// creation, and each handler returns early until the current time passes it.
        /// </summary>
        private DateTime time = DateTime.Now;
        public ClearnWin(GUIManager gMrg)
            : base(gMrg)
        {
            _layer = GUILAYER.PANEL;
            _id = GUI_ID.GUI_ID_CLEARN;
            _path = "Windows/ClearnWin/ClearnWin";
        }

        protected override void OnCreate()
        {
            base.OnCreate();
            // The ad check runs before IsWin is reset further down, because its rule depends on
            // that flag.
            if (ShouldShowSpotAd())
            {
                AdManager.GetInstance().ShowSpotAd();
            }
            AgainBtn = FindChild("BtnAgain").gameObject;
            MenuBtn = FindChild("BtnMenu").gameObject;
            NextLevelBtn = FindChild("BtnNextLeve").gameObject;
            State = FindChild("PlayMapObj/PlayMap/State").gameObject.GetComponent<UITexture>();
            Jinpai = FindChild("PlayMapObj/PlayMap/jinpai_ya").gameObject;
            Yinpai = FindChild("PlayMapObj/PlayMap/yinpai_ya").gameObject;
            Yanhua = FindChild("PlayMapObj/PlayMap/yanhua_01").gameObject;

            UIEventListener.Get(AgainBtn).onClick = AgainBtnEven;
            UIEventListener.Get(MenuBtn).onClick = MenuBtnEven;
            UIEventListener.Get(NextLevelBtn).onClick = NextLevelEven;
            // The arrow graphic on the next-level button follows the win flag. The title object is
            // shown only on a loss.
            NextLevelBtn.transform.FindChild("Texture").gameObject.SetActive(GameManager.GetInstance().IsWin);
            bool Act = GameManager.GetInstance().IsWin;
            FindChild("Title").gameObject.SetActive(!Act);
            Refresh(Act);
            // IsWin is consumed here and set back to false once read. The ad check and Refresh
            // above must run before this, and any later read sees false.
            if (GameManager.GetInstance().IsWin)
            {
                GameManager.GetInstance().IsWin = false;
                FindChild("PlayMapObj/PlayMap/Texture").gameObject.GetComponent<UITexture>().mainTexture = Resources.Load("Common/win") as Texture;
                MusicManager.GetInstance().PlayEFF("mus_08");
            }
            else
            {
                FindChild("PlayMapObj/PlayMap/Texture").gameObject.GetComponent<UITexture>().mainTexture = Resources.Load("Common/lost") as Texture;
                MusicManager.GetInstance().PlayEFF("mus_09");
            }
            // Sets a two-second input lock. The medal reveal in waittime fires at one second, so
            // it appears before the buttons respond.
            time = System.DateTime.Now.AddSeconds(2);

            // Level 1035 is treated as the final level, so the next-level button is hidden there.
            // NextLevelEven applies the same bound.
            if (GameManager.ChessDataControl.Act1Base.ID >= 1035)
            {
                NextLevelBtn.SetActive(false);
            }
        }

        public void Refresh(bool Act)
        {
            // The reveal runs on GameRoot's coroutine host rather than on this window. The win
            // flag is passed in now, because IsWin is cleared right after Refresh returns.
            GameRoot.StartCoroutine(waittime(Act));
            base.Refresh();
        }
        IEnumerator waittime(bool Act)
        {
            yield return new WaitForSeconds(1f);
            // Nothing extra is revealed after a loss.
            if (Act)
            {
                Yanhua.gameObject.SetActive(true);
                State.gameObject.SetActive(true);
                // A GameManager State of 0 selects the gold medal texture and object; any other
                // value selects silver.
                State.mainTexture = Resources.Load("Textures/ChessPic/" + (GameManager.GetInstance().State == 0 ? "jinpai" : "Silver")) as Texture;
                if (GameManager.GetInstance().State == 0)
                {
                    Jinpai.gameObject.SetActive(true);
                }
                else
                {
                    Yinpai.gameObject.SetActive(true);

                }
            }
        }
         void AgainBtnEven(GameObject Obj)
        {
             // Click lock: the click is ignored until two seconds after OnCreate.
             if (time >= System.DateTime.Now)
            {
                return;
            }
            MusicManager.GetInstance().PlayEFF("mus_06");
            // Leaves the result scene first. It then sets the play info panel to zero scale and
            // tweens it to full size over 0.3 seconds, so the panel grows in as the level
            // restarts.
            GameManager.SceneManager.ReturnLastScene();
            var Play = GameManager.GUIManager.GetGUI(GUI_ID.GUI_ID_PLAYINFOWIN) as PlayInfoWin;
            GameObject PlayInfo = Play.Panel.gameObject;
            PlayInfo.transform.localScale = new Vector3(0, 0, 0);
            GameManager.ChessDataControl.AgainPlay();
            iTween.ScaleTo(PlayInfo, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3f, "easetype", iTween.EaseType.linear));
            Play.Ref();
        }

        void MenuBtnEven(GameObject Obj)
        {
            if (time >= System.DateTime.Now)
            {
                return;
            }
            MusicManager.GetInstance().PlayEFF("mus_06");
            GameManager.SceneManager.ChangeScene(SCENE_ID.SCENE_MAIN_HOME, SCENE_STYLE.MAIN);
        }

        void NextLevelEven(GameObject Obj)
        {
            if (time >= System.DateTime.Now)
            {
                return;
            }
             MusicManager.GetInstance().PlayEFF("mus_06");
            bool Act = false;
            int State = 0;
            // Each mission entry stores the level ID times ten plus a medal digit, and values
            // above 9999 count as cleared. Any entry whose level is at or past the current one
            // unlocks advancing. For example, entry 10071 on level 1007 gives 1007 >= 1007.
            foreach (int data in GameLog.GetMissionList())
            {
                if (data / 10 >= GameManager.ChessDataControl.Act1Base.ID && data > 9999)
                {
                    Act = true;
                    State = data % 10;
                }
            }
            // The arrow graphic on the clicked button is set to the result of that scan.
            Obj.transform.FindChild("Texture").gameObject.SetActive(Act);
            if (Act)
            {
                if (GameManager.ChessDataControl.Act1Base.ID < 1035)
                {
                    // Loads the next level's data and refreshes the info window before returning
                    // to the previous scene.
                    GameManager.ChessDataControl.NextLevelPlay();
                    var Play = GameManager.GUIManager.GetGUI(GUI_ID.GUI_ID_PLAYINFOWIN) as PlayInfoWin;
                    Play.Ref();
                    GameManager.SceneManager.ReturnLastScene();
                }
                else
                {
                    GameManager.ChessControl.ShowTitle("已经是最后一关");
                }
            }
            else if (!Act)
            {
                GameManager.ChessControl.ShowTitle("失败不能进行下一关");
            }
        }

        /// <summary>
        /// 是否需要显示插屏广告（第2关起胜利时显示，第10关起每次结算都显示。）
        /// </summary>
        /// <returns></returns>
        bool ShouldShowSpotAd()
        {
            // Worked cases: level 1005 won shows the ad, 1005 lost does not, and 1012 shows it
            // whether won or lost.
            ushort currActID = GameManager.ChessDataControl.Act1Base.ID;
            bool isWin = GameManager.GetInstance().IsWin;
            return (currActID >= 1010 || (currActID >= 1002 && isWin));
        }
    }
}
