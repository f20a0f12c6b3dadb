/*
 * Builds the level-select list on the home screen from one clone of a template slot per row of the
 * level table. Cleared levels show their saved medal, and the first uncleared level gets a light.
 * The highest cleared level, found from the saved mission list, sets the grid's scroll position
 * and limits which levels a click may start. A one-time overlay stays hidden once clicking it has
 * set the game manager's IsAlpha flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using QuaraVan;

namespace QuaraVan
{
    public class MainWin : GUIBase
    {
        public GameObject SlotObj;
        public GameObject ParantObj;
        public GameObject ParantLight;
        public GameObject light;

        List<int> ListMissionID;
        /// <summary>
        /// Highest level ID found among cleared missions. IndexItem only ever raises it, and OnPlay
        /// compares against it.
        /// </summary>
        int index = 0;
        /// <summary>
        /// Set to 1 once InitItem places the light on a row, so only the first uncleared row in
        /// table order gets it.
        /// </summary>
        int canbattle = 0;
        public MainWin(GUIManager gMrg) : base(gMrg)
        {
            _layer = GUILAYER.PANEL;
            _id = GUI_ID.GUI_ID_MAIN;
            _path = "Windows/Main/MainWin";
        }

        protected override void OnCreate()
        {
            base.OnCreate();
            SlotObj = FindChild("ScrollViewSlots/SlotItem").gameObject;
            ParantObj = FindChild("ScrollViewSlots/Grid").gameObject;
            ParantLight = FindChild("panel/Texturelight").gameObject;
            light = FindChild("Light").gameObject;
            ParantLight.transform.parent.gameObject.SetActive(!GameManager.GetInstance().IsAlpha);
            UIEventListener.Get(ParantLight).onClick = OnAlpha;
            // ShowItem must run before IndexItem, because ShowItem fills ListMissionID.
            ShowItem();
            // Scrolls the grid so the furthest cleared level is near view. With highest ID 1007, 7
            // is over 2, giving (7 - 2) * 110 - 20 = 530. At 1002 or below, the grid stays at -20.
            ParantObj.transform.localPosition = new Vector3(0, ((IndexItem() % 100) > 2 ? ((IndexItem() % 100) - 2) * 110 - 20 : -20), 0);
            MusicManager.GetInstance().PlayBG("mus_01");
            canbattle = 0;
        }
        void OnPlay(GameObject Obj)
        {
            var act1 = TableManager.GetInstance().GetAct1Table().Find(ushort.Parse(Obj.name));
            // A level may start if it is at most one past the highest cleared ID; for example,
            // highest 1004 allows up to 1005. With nothing cleared, only level 1000 is open.
            if (act1 != null && (index + 1 >= act1.ID || (index == 0 && act1.ID == 1000)))
            {
                GameManager.ChessDataControl.InitData(act1);
                GameManager.SceneManager.ChangeScene(SCENE_ID.SCENE_BATTLE_GROUND, SCENE_STYLE.MAIN);
                MusicManager.GetInstance().PlayEFF("mus_02");
            }
            else
            {
                GameManager.ChessControl.ShowTitle("请先完成前置关卡");
            }
        }

        void OnPlayPC(GameObject Obj)
        {
            // Same start path as OnPlay, but without the unlock check.
            var act1 = TableManager.GetInstance().GetAct1Table().Find(ushort.Parse(Obj.name));
            GameManager.ChessDataControl.InitData(act1);
            GameManager.SceneManager.ChangeScene(SCENE_ID.SCENE_BATTLE_GROUND, SCENE_STYLE.MAIN);
            MusicManager.GetInstance().PlayEFF("mus_02");
        }

        public void ShowItem()
        {
            int tempIndex = 0;
            ListMissionID = GameLog.GetMissionList();
            foreach (Act1Base act in TableManager.GetInstance().GetAct1Table().MapTable.Values)
            {
                InitItem(act, tempIndex);
                tempIndex++;
            }
        }

        public int IndexItem()
        {
            for (int i = 0; i < ListMissionID.Count; i++)
            {
                // Entries store the level ID times ten plus a medal digit, so dividing by ten
                // recovers the level.
                if (ListMissionID[i] / 10 > index)
                {
                    index = ListMissionID[i]/ 10;
                }
            }
           return index;
        }

        //初始化
        public void InitItem(Act1Base Act1Base, int Index)
        {
            GameObject Item = GameObject.Instantiate(SlotObj);
            Item.gameObject.SetActive(true);
            Item.name = Act1Base.ID.ToString();
            Item.transform.SetParent(ParantObj.transform);
            Item.transform.localScale = Vector3.one;
            // Rows are stacked 110 units apart starting from y = 250, so row 2 sits at 30.
            Item.transform.localPosition = new Vector3(0, Index * -110 + 250, 0);
            if (Index == 0)
            {
                Item.transform.FindChild("Title").gameObject.GetComponent<UILabel>().text = "[b][ffffff]" + ConfigManager.String(Act1Base.namekey).Num + ConfigManager.String(Act1Base.namekey).Desc + "[-][-]";
            }
            else
            {
                Item.transform.FindChild("Title").gameObject.GetComponent<UILabel>().text = "[b][FF4545]" + ConfigManager.String(Act1Base.namekey).Num + ConfigManager.String(Act1Base.namekey).Desc + "[-][-]";
            }
            bool ac = false;
            for (int i = 0; i < ListMissionID.Count; i++)
            {
                // A row counts as cleared when an entry above 9999 maps to its ID. The entry's
                // last digit picks gold for 0 and silver for anything else.
                if (ListMissionID[i] / 10 == Act1Base.ID && ListMissionID[i] > 9999)
                {
                    Item.transform.FindChild("Title").gameObject.GetComponent<UILabel>().text = "[b][ffffff]" + ConfigManager.String(Act1Base.namekey).Num + ConfigManager.String(Act1Base.namekey).Desc + "[-][-]";
                    Item.transform.FindChild("State").gameObject.GetComponent<UITexture>().mainTexture = Resources.Load("Textures/ChessPic/" + (ListMissionID[i] % 10 == 0 ? "jinpai" : "Silver")) as Texture;
                    ac = true;
                }
            }
            // The first uncleared row gets the light moved under it and a white title in place of
            // the red title used for the other rows.
            if (!ac && canbattle == 0)
            {
                canbattle = 1;
                light.transform.parent = Item.transform;
                light.transform.localPosition = Vector3.zero;
                light.transform.localScale = Vector3.one;
                light.gameObject.SetActive(true);
                Item.transform.FindChild("Title").gameObject.GetComponent<UILabel>().text = "[b][ffffff]" + ConfigManager.String(Act1Base.namekey).Num + ConfigManager.String(Act1Base.namekey).Desc + "[-][-]";
                ac = true;
            }
            UIEventListener.Get(Item).onClick = OnPlay;
        }

        public void OnAlpha(GameObject Obj)
        {
            GameManager.GetInstance().IsAlpha = true;
            // Enabling the TweenAlpha starts the overlay's fade. The IsAlpha flag keeps the
            // overlay hidden on later OnCreate calls.
            ParantLight.transform.parent.GetComponent<TweenAlpha>().enabled = true;
        }


    }
}
