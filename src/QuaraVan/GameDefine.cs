namespace QuaraVan
{
    public enum SCENE_STYLE
    {
        NONE,
        /// <summary>
        /// 子场景切换
        /// </summary>
        SUB,
        /// <summary>
        /// 主场景切换
        /// </summary>
        MAIN,
        /// <summary>
        /// 跳过
        /// </summary>
        SKIP,
        /// <summary>
        /// 存入堆栈
        /// </summary>
        STACK,
        /// <summary>
        /// 从堆栈恢复
        /// </summary>
        BACK,
        /// <summary>
        /// 登录
        /// </summary>
        LOGIN,
        /// <summary>
        /// MAX is 7, one past LOGIN, so it can serve as the style count or a bound.
        /// </summary>
        MAX
    }

    public enum GUI_ID
    {
        GUI_ID_NONE = 0,
        GUI_ID_MAIN = 1,
        /// <summary>
        /// Implicit values follow MAIN: PLAYINFOWIN is 2 and CLEARN is 3.
        /// </summary>
        GUI_ID_PLAYINFOWIN,//玩家信息界面
        GUI_ID_CLEARN,//消除界面
    }

    /// <summary>
    /// 场景ID
    /// </summary>
    public enum SCENE_ID
    {
        SCENE_NONE = 0,
        SCENE_MAIN_HOME = 4,//主界面
        /// <summary>
        /// Values after SCENE_MAIN_HOME count up from 4: MISSION is 5, SUB_MISSION 6, CLEARN 7.
        /// Inserting a member shifts them.
        /// </summary>
        SCENE_MISSION,//关卡场景
        SCENE_SUB_MISSION,//子关卡..
        SCENE_CLEARN,//消除场景
        /// <summary>
        /// Set explicitly to 14, so it does not depend on the members above it.
        /// </summary>
        SCENE_BATTLE_GROUND = 14,//战斗场
    }
    /// <summary>
    /// 场景状态
    /// </summary>
    public enum SCENE_STATE
    {
        NONE,
        INITIAL,
        NORMAL,
        DESTROYING,
        LOADING,
        /// <summary>
        /// MAX is 5, one past LOADING, and marks the end of the state range.
        /// </summary>
        MAX
    }

    public enum GUILAYER
    {
        NONE = 0,
        PANEL = 1, // 场景界面 
        POPUP = 2, // 各种弹出框之类的
        ROOT = 3, // activeInHierarchy必须始终是true
    }
}
