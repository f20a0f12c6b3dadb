/*
 * Drives scene changes, where each scene is a configured set of GUI windows. Leaving a scene
 * destroys the windows the next scene does not share and waits until they report destroyed. It
 * then shows or resumes the next scene's windows and waits until all are shown. A small state
 * machine stops changes from overlapping by queueing requests made during loading or teardown and
 * replaying them one at a time. A stack and a last-scene field record where ReturnLastScene goes
 * back to, and each change's style decides how they are updated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace QuaraVan
{
    public class SceneManager
    {
        /// <summary>
        /// A queued change request, held until the current load completes.
        /// </summary>
        struct NextScene
        {
            public SCENE_ID ID;
            public SCENE_STYLE Style;

            public NextScene(SCENE_ID id, SCENE_STYLE style)
            {
                ID = id;
                Style = style;
            }
        }

        public System.Action ActionPrev;
        public System.Action ActionPost;
        private SCENE_ID mCurrSceneID;
        private SCENE_ID mNextSceneID;
        private SCENE_ID mLastSceneID;
        /// <summary>
        /// Holds the scenes that SUB and STACK changes pushed. MAIN and LOGIN changes tear down
        /// every scene on it and empty it.
        /// </summary>
        private Stack<SCENE_ID> mSceneStack = new Stack<SCENE_ID>();
        private GameObject mSheildLayer;

        private List<GUI_ID> mUIDestroying = new List<GUI_ID>();
        private Queue<NextScene> mNextScene = new Queue<NextScene>();

        /// <summary>
        /// INITIAL until the first change starts. It is DESTROYING and LOADING while a change runs,
        /// and NORMAL between changes.
        /// </summary>
        private SCENE_STATE mSceneState = SCENE_STATE.INITIAL;


        public void Initialize()
        {
            SceneConfig cfg = Config.Scene;
        }

        public void ChangeScene(SCENE_ID scene_id_, SCENE_STYLE style_ = SCENE_STYLE.NONE)
        {
            // Requests made in the middle of a change are queued, and Co_Load replays them after
            // it finishes.
            if (mSceneState == SCENE_STATE.LOADING || mSceneState == SCENE_STATE.DESTROYING)
            {
                mNextScene.Enqueue(new NextScene(scene_id_, style_));
                return;
            }

            // Requests for the current scene, for SCENE_NONE or for a scene with no config entry
            // are ignored.
            if (mCurrSceneID == scene_id_ || scene_id_ == SCENE_ID.SCENE_NONE || Config.Scene[scene_id_] == null)
                return;

            mNextSceneID = scene_id_;
            // With no current scene, or for a SUB overlay, the next scene's windows are shown
            // without tearing anything down.
            if (mCurrSceneID == SCENE_ID.SCENE_NONE || style_ == SCENE_STYLE.SUB)
                GameRoot.StartCoroutine(Co_Load(style_));
            else
                GameRoot.StartCoroutine(Co_Switch(style_));
            if (ActionPrev != null)
                ActionPrev();
            CreateSheildLayer();
        }

        IEnumerator Co_Switch(SCENE_STYLE style_)
        {
            CreateSheildLayer();
            // The switch waits for the scene config to be ready only while no change has started
            // loading yet.
            if (mSceneState == SCENE_STATE.INITIAL)
            {
                // don't do anything, util total configs are ready
                while (!Config.Scene.Ready)
                {
                    yield return null;
                }
            }

            mSceneState = SCENE_STATE.DESTROYING;
            List<GUI_ID> ui_destroying = new List<GUI_ID>();
            SceneConfig.SceneSetting scene_next = Config.Scene[mNextSceneID];
            // MAIN and LOGIN also unwind the stack. The current scene is pushed, then every
            // stacked scene's windows are destroyed, except those the next scene lists.
            if (style_ == SCENE_STYLE.MAIN || style_ == SCENE_STYLE.LOGIN)
            {
                mSceneStack.Push(mCurrSceneID);
                foreach (SCENE_ID scene_id in mSceneStack)
                {
                    foreach (GUI_ID gui_id in Config.Scene[scene_id].GUIID)
                    {
                        if (scene_next.Contains(gui_id))
                            continue;
                        GameManager.GUIManager[gui_id].Destroy();
                        ui_destroying.Add(gui_id);
                    }
                }
                mSceneStack.Clear();
            }
            else
            {
                foreach (GUI_ID gui_id in Config.Scene[mCurrSceneID].GUIID)
                {
                    if (scene_next.Contains(gui_id))
                        continue;
                    GameManager.GUIManager[gui_id].Destroy();
                    ui_destroying.Add(gui_id);
                }
            }
            

            // LOGIN also destroys every shown window not already destroyed above.
            if (style_ == SCENE_STYLE.LOGIN)
            {
                List<GUI_ID> shown_gui = GameManager.GUIManager.ShownGUI;
                foreach (GUI_ID gui in shown_gui)
                {
                    if (!ui_destroying.Contains(gui))
                    {
                        GameManager.GUIManager[gui].Destroy();
                        ui_destroying.Add(gui);
                    }
                }
            }
            // Polls once per frame until every window being destroyed reports Destroyed. Only then
            // is the next scene loaded.
            while (true)
            {
                bool all_destroyed = true;
                foreach (GUI_ID id in ui_destroying)
                {
                    if (!GameManager.GUIManager[id].Destroyed)
                    {
                        all_destroyed = false;
                        break;
                    }
                }
                if (all_destroyed)
                    break;
                yield return null;
            }
            GameRoot.StartCoroutine(Co_Load(style_));
        }

        IEnumerator Co_Load(SCENE_STYLE style_)
        {
            mSceneState = SCENE_STATE.LOADING;
            
            foreach (GUI_ID id in Config.Scene[mNextSceneID].GUIID)
            {
                GUIBase ui = GameManager.GUIManager[id];
                // BACK resumes windows rather than showing them fresh.
                if (style_ == SCENE_STYLE.BACK)
                    ui.Resume();
                else
                    ui.Show();
                
            }
            bool processing = true;
            // Polls each frame until every window of the next scene reports shown. The loop yields
            // at least once, even if all windows are already shown.
            while (processing)
            {
                processing = false;
                foreach (GUI_ID id in Config.Scene[mNextSceneID].GUIID)
                {
                    if (!GameManager.GUIManager[id].IsShow())
                    {
                        processing = true;
                        break;
                    }
                }
                yield return null;
            }

            // style stuff
            switch (style_)
            {
                // NONE and BACK remember the scene just left as the last scene. MAIN and LOGIN
                // forget it, and SUB and STACK push it so it can be returned to.
                case SCENE_STYLE.NONE:
                case SCENE_STYLE.BACK:
                    mLastSceneID = mCurrSceneID;
                    break;
                case SCENE_STYLE.MAIN:
                    mLastSceneID = SCENE_ID.SCENE_NONE;
                    break;
                case SCENE_STYLE.SUB:
                case SCENE_STYLE.STACK:
                    mLastSceneID = mCurrSceneID;
                    mSceneStack.Push(mCurrSceneID);
                    break;
                case SCENE_STYLE.LOGIN:
                    mLastSceneID = SCENE_ID.SCENE_NONE;
                    break;
            }
            mCurrSceneID = mNextSceneID;

            mSceneState = SCENE_STATE.NORMAL;
            DestroySheildLayer();
            if (ActionPost != null)
                ActionPost();

            // Only one queued request is replayed here. Any further requests wait until that
            // change finishes its own load.
            if (mNextScene.Count > 0)
            {
                NextScene scene_next = mNextScene.Dequeue();
                ChangeScene(scene_next.ID, scene_next.Style);
            }

        }

        /// <summary>
        /// Returns false when there is nowhere to go back to, or while another scene change is
        /// loading or tearing down; the stack takes priority over the last scene.
        /// </summary>
        public bool ReturnLastScene()
        {
            if (mSceneState == SCENE_STATE.LOADING || mSceneState == SCENE_STATE.DESTROYING)
                return false;
            // Worked case: after moving from A to B with style NONE, last is A. Returning switches
            // to A with BACK and clears last below, but Co_Load then sets last to B, so calling
            // again goes back to B.
            SCENE_ID scene_id = (mSceneStack.Count == 0) ? mLastSceneID : mSceneStack.Peek();
            if (scene_id == SCENE_ID.SCENE_NONE)
                return false;

            mNextSceneID = scene_id;
            // This bypasses ChangeScene, so neither ActionPrev nor the request queue is involved.
            GameRoot.StartCoroutine(Co_Switch(SCENE_STYLE.BACK));

            // control the stack
            if (mSceneStack.Count > 0)
            {
                // The stack is popped right away, before the switch completes.
                mSceneStack.Pop();
            }
            else
            {
                mLastSceneID = SCENE_ID.SCENE_NONE;
            }
            return true;

        }
        public SCENE_ID CurSceneID
        {
            get { return mCurrSceneID; }
            set
            {
                // Writes the current scene directly, without loading or destroying any windows.
                mCurrSceneID = value;
            }
        }

        public SCENE_ID NextSceneID
        {
            get { return mNextSceneID; }
        }

        public SCENE_ID LastSceneID
        {
            get { return mLastSceneID; }
        }


        public void ShowMain()
        {

        }

        private void CreateSheildLayer()
        {
            if (!mSheildLayer)
                return;
        }

        private void DestroySheildLayer()
        {
            GameObject.Destroy(mSheildLayer);
            mSheildLayer = null;
        }
    }

}
