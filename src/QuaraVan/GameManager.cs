/*
 * Owns the game's managers: the constructor creates the GUI, scene and three chess controllers,
 * and the static properties reach them through the Singleton<GameManager> instance. Initialize
 * must be called once after construction, since it starts music and ads, builds the GUI and scene
 * managers and opens the main home scene. Update then ticks the GUI manager, and SignOut hides
 * GUIs and clears the current scene id.
 */
using System.Collections.Generic;
using UnityEngine;
using QuaraVan;


namespace QuaraVan
{
    public class GameManager : Singleton<GameManager>
    {
        public List<GUI_ID> DesGUIList = new List<GUI_ID>();
        
        //GUI
        private GUIManager m_cGUIMgr;
        //场景管理
        private SceneManager m_cSceneMgr;
        //棋盘床控制
        private ChessControl m_ChessControl;
        //维护棋盘数据
        private ChessDataControl m_ChessDataControl;
        //棋子控制
        private ChessPieseControl m_ChessPieseControl;
    


        public string LogInfo;//信息
        private float m_lastUpdateTime = 0f;//最后一次刷新点
        /// <summary>
        /// Each static accessor creates the GameManager on first use, which also constructs all its
        /// managers, but does not run Initialize.
        /// </summary>
        public static SceneManager SceneManager
        {
            get
            {
                return Singleton<GameManager>.GetInstance().GetSceneMgr();
            }
        }
        public static GUIManager GUIManager
        {
            get
            {
                return Singleton<GameManager>.GetInstance().GetGUIMgr();
            }
        }
        public static ChessControl ChessControl
        {
            get
            {
                return Singleton<GameManager>.GetInstance().GetChessControl();
            }
        }
        public static ChessDataControl ChessDataControl
        {
            get
            {
                return Singleton<GameManager>.GetInstance().GetChessDataControl();
            }
        }
        public static ChessPieseControl ChessPieseControl
        {
            get
            {
                return Singleton<GameManager>.GetInstance().GetChessPieseControl();
            }
        }
        public bool IsWin;
        public bool IsAlpha;
        public int State = 0;
        public GameManager()
        {
            // All five managers are created with the singleton, before any of them is initialized.
            m_cGUIMgr = new GUIManager();

            m_cSceneMgr = new SceneManager();
            m_ChessControl = new ChessControl();
            m_ChessDataControl = new ChessDataControl();
            m_ChessPieseControl = new ChessPieseControl();
            
        }

        public void Start()
        {
            GetGUIMgr().Start();
        }

        /// <summary>
        /// 析构函数－释放构件
        /// </summary>
        public void Destory()
        {
            // Only unloads unused assets through the GUI manager; the other managers are not torn
            // down here.
            m_cGUIMgr.Destory();
        }

        /// <summary>
        /// 获得窗口管理器
        /// </summary>
        public GUIManager GetGUIMgr()
        {
            return m_cGUIMgr;
        }

        public SceneManager GetSceneMgr()
        {
            return m_cSceneMgr;
        }
        public ChessControl GetChessControl()
        {
            return m_ChessControl;
        }
        public ChessDataControl GetChessDataControl()
        {
            return m_ChessDataControl;
        }
        public ChessPieseControl GetChessPieseControl()
        {
            return m_ChessPieseControl;
        }

        

        /// <summary>
        /// 初始化基础管理器
        /// </summary>
        public void Initialize()
        {
            //加载设置数据;
            MusicManager.GetInstance().Initialize();
            // AdManager reaches into Android through Java interop, so this step needs an Android
            // player.
            AdManager.GetInstance().Initialize();
            m_cGUIMgr.Initialize();
            m_cSceneMgr.Initialize();
            m_cSceneMgr.ChangeScene(SCENE_ID.SCENE_MAIN_HOME, SCENE_STYLE.NONE);

            GameLog.ClearSetMission();
        }


        public void OnApplicationPause(bool isPause)
        {
        }

        public void OnApplicationQuit()
        {


        }

        /// <summary>
        /// Both arguments are ignored; any answer signs the player out.
        /// </summary>
        public void OnPressYesNo(bool isYes, object arg)
        {
            //登出
            SignOut();

        }

        /// <summary>
        /// 更新逻辑
        /// </summary>
        public bool Update()
        {
            // Records the time at most once per second; for example calls at 0.5 s and 1.2 s leave
            // it at 0, then set it to 1.2.
            if (Time.time - m_lastUpdateTime > 1f)
            {
                m_lastUpdateTime = Time.time;
            }

            // The GUI manager's Update throws until Initialize has created its maps, so Initialize
            // must come before the first Update.
            m_cGUIMgr.Update();
            return true;
        }

        /// <summary>
        /// 玩家退出游戏
        /// </summary>
        public void SignOut()
        {
            m_cGUIMgr.HidenAll();
            m_cSceneMgr.CurSceneID = SCENE_ID.SCENE_NONE;
        }

        public static void CancelAllNotification()
        {
        }

    }

}
