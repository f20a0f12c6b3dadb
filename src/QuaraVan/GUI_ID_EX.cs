/*
 * Adds shortcuts on GUI_ID that look the window up through GameManager.GUIManager's indexer; for
 * an unregistered id the indexer returns null, so the void calls throw and Window returns null, as
 * it also does when the window is not a TWin.
 */
using QuaraVan;

namespace QuaraVan
{
    //拓展方法类
    public static class GUI_ID_EX
    {
        public static TWin Window<TWin>(this GUI_ID id) where TWin : GUIBase
        {
            return GameManager.GUIManager[id] as TWin;
        }

        public static void Show(this GUI_ID id)
        {
            GameManager.GUIManager[id].Show();
        }

        public static void Destory(this GUI_ID id)
        {
            GameManager.GUIManager[id].Destroy();
        }

        public static void Refresh(this GUI_ID id)
        {
             GameManager.GUIManager[id].Refresh();
        }

        public static void Resume(this GUI_ID id)
        {
             GameManager.GUIManager[id].Resume();
        }
    }
}
