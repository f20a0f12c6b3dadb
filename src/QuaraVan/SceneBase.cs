/*
 * Base class for scenes, with enter, exit and update hooks. The GUI manager is fetched from the
 * GameManager singleton on every access.
 */
namespace QuaraVan
{
	public class SceneBase
	{
		public GUIManager uimanager
		{
			get
			{
				return Singleton<GameManager>.GetInstance().GetGUIMgr();
			}
		}
		
		public SCENE_ID ID
		{
			get
			{
				return this.m_iSceneID;
			}
		}
		
		public virtual void OnEnter()
		{
		}
		
		public virtual void OnExit()
		{
		}
		
		public virtual bool Update()
		{
			return true;
		}
		
		protected SCENE_ID m_iSceneID;
	}
}
