/*
 * Keeps two maps keyed by GUI_ID: every registered window, and the subset currently shown.
 * Initialize must run before anything else, since it creates both maps, looks up the GUIRoot scene
 * objects by name and registers the three windows. Windows enter and leave the shown map through
 * RegisterShowGUI and UnRegisterShowGUI, and Update then ticks each shown window whose IsShow is
 * true.
 */
using System.Collections.Generic;
using QuaraVan;
using System.Linq;
using UnityEngine;


namespace QuaraVan
{
    /// <summary>
    /// GUI管理类，负责所有GUI的加载显示销毁等工作
    /// </summary>
    public class GUIManager : Singleton<GUIManager>
    {
        // Fields
        public GameObject UIRoot;
        public GameObject AnchorRoot;
        public GameObject AnchorBottomLeft;
        public GameObject AnchorBottomRight;
        public GameObject AnchorCustom;
        public GameObject AnchorRight;
        public GameObject AnchorTopLeft;
        public GameObject AnchorTopRight;
        public GameObject Background;
        public GameObject GUICamera;
        public Vector3 GUIWinScaleRatio;

        private Dictionary<GUI_ID, GUIBase> mGUIMap; //所有GUI的ID表

        private Dictionary<GUI_ID, GUIBase> mShowGUIMap;
        
        /// <summary>
        /// Set whenever the shown map changes so Update can stop iterating it mid-loop.
        /// </summary>
        private bool mShowGUIMapModifyFlag = false; // show gui容器被修改
        private float m_fUpdateTime;


        /// <summary>
        /// GUI管理器的indexer
        /// </summary>
        public GUIBase this[GUI_ID guiID]
        {
            get
            {
                // Unlike GetGUI, an unknown id is logged as an error before null is returned.
                if (!mGUIMap.ContainsKey(guiID))
                {
                    GameLog.LogError("[GUI]Trying to get GUI using an invalid id: " + guiID);
                    return null;
                }
                return mGUIMap[guiID];
            }
        }

        /// <summary>
        /// 获取所有当前显示的GUI
        /// </summary>
        public List<GUI_ID> ShownGUI { get { return mShowGUIMap.Keys.ToList(); } }

        /// <summary>
        /// 游戏关闭时，销毁资产
        /// </summary>
        public void Destory()
        {
            Resources.UnloadUnusedAssets();
        }

        public GUIBase GetMessage()
        {
            return null;
        }
        /// <summary>
        /// 根据GUI编号获得一个GUI对象
        /// </summary>
        public GUIBase GetGUI(GUI_ID guiID)
        {
            GUIBase result = null;
            if (mGUIMap.ContainsKey(guiID))
            {
                result = mGUIMap[guiID];
            }
            return result;
        }

        /// <summary>
        /// 隐藏掉所有的GUI
        /// </summary>
        public void HidenAll()
        {

        }

        public void HidenAllTips()
        {
        }

        /// <summary>
        /// 初始化GUIManager
        /// </summary>
        public void Initialize()
        {
            InitGUIWinScaleRatio();
            // Both maps must exist before RegisterGUI runs, which is why they are created ahead of
            // the window registrations.
            mGUIMap = new Dictionary<GUI_ID, GUIBase>();
            mShowGUIMap = new Dictionary<GUI_ID, GUIBase>();
            InitGameObject();
            RegisterGUI(new MainWin(this));
			RegisterGUI(new PlayInfoWin(this));
            RegisterGUI(new ClearnWin(this));
        }

        private void InitGUIWinScaleRatio()
        {
        }

        private void InitGameObject()
        {
            this.UIRoot = GameObject.Find("GUIRoot");
            // Both lookups use the name GameRoot gives the instantiated GUI root; either is null
            // if that object is absent.
            GUICamera = GameObject.Find("GUIRoot/Camera");

        }

        public GameObject GetRoot()
        {
            if (this.UIRoot == null)
            {
                InitGameObject();
            }

            return this.UIRoot;
        }

        /// <summary>
        /// 注册一个GUI
        /// </summary>
        public void RegisterGUI(GUIBase guiBase)
        {
            // The window is initialized before it is stored; Dictionary.Add throws on a second
            // window with the same ID, so each ID can be registered once.
            guiBase.Initialize();
            mGUIMap.Add(guiBase.ID, guiBase);
        }

        /// <summary>
        /// 将该GUI注册到可视列表中
        /// </summary>
        /// <param name="guiBase"></param>
        public void RegisterShowGUI(GUIBase guiBase)
        {
            // Showing an already shown window is ignored, and the flag is not set in that case.
            if (mShowGUIMap.ContainsKey(guiBase.ID))
                return;
            mShowGUIMap.Add(guiBase.ID, guiBase);
            mShowGUIMapModifyFlag = true;
        }

        public void UnRegisterShowGUI(GUIBase guiBase)
        {
            mShowGUIMap.Remove(guiBase.ID);
            mShowGUIMapModifyFlag = true;
        }

        /// <summary>
        /// GUI启动的时候做的第一步
        /// </summary>
        public void Start()
        {
           
        }

        public bool Update()
        {
            // Cleared before the loop so only changes made by the windows' own Update calls are
            // seen.
            mShowGUIMapModifyFlag = false;

            foreach (KeyValuePair<GUI_ID, GUIBase> item in mShowGUIMap)
            {
                if (item.Value.IsShow())
                {
                    item.Value.Update();
                }
                // A window that shows or hides a GUI during its Update changes the dictionary;
                // continuing the foreach would throw, so the loop stops and the remaining windows
                // wait for the next Update call.
                if (mShowGUIMapModifyFlag)
                {
                    // this is just for protecting....
                    return true;
                }
            }
            return true;
        }
    }
}
