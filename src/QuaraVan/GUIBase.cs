/*
 * Base class for game screens. Each screen owns one UI GameObject and reports to the shared
 * GUIManager whether it is showing. The object is created on the first Show: directly in CreateGUI
 * when _path is empty, otherwise by loading the _path prefab in a coroutine on GameRoot. Show, the
 * load coroutine and Destroy coordinate through the _isShow, mLoading and mDestroyed flags.
 * Initialize must run before RegisterEvent, because it creates the listener dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Network;
using UnityEngine;

namespace QuaraVan
{
	public abstract class GUIBase
	{
		public GUIBase()
		{
			this.mGUIManager = GameManager.GUIManager;
		}
		
		public GUIBase(GUIManager gui_mgr)
		{
			this.mGUIManager = gui_mgr;
		}
		
		public bool Destroyed
		{
			get
			{
				return this.mDestroyed;
			}
		}
		
		public GUI_ID ID
		{
			get
			{
				return this._id;
			}
		}
		
		public GUILAYER Layer
		{
			get
			{
				return this._layer;
			}
		}
		
		public GameObject GameObject
		{
			get
			{
				return this.mGUIObject;
			}
		}
		
		public Transform Transform
		{
			get
			{
				return this._transform;
			}
		}
		
		public GUIManager GUIManager
		{
			get
			{
				return this.mGUIManager;
			}
		}
		
		public bool Active
		{
			get
			{
				return this.mGUIObject.activeSelf;
			}
			set
			{
				if (this.mGUIObject != null)
				{
					this.mGUIObject.SetActive(value);
				}
			}
		}
		
		public Vector3 LocalScale
		{
			get
			{
				return this._transform.localScale;
			}
			set
			{
				this._transform.localScale = value;
			}
		}
		
		public virtual void Show()
		{
			// A screen whose prefab is still loading is shown once the load finishes.
			if (this._isShow || this.mLoading)
			{
				return;
			}
			// An empty _path means the subclass builds the screen in CreateGUI, and OnShow runs
			// only if CreateGUI returns true.
			if (this._path == string.Empty)
			{
				if (this.CreateGUI())
				{
					this.OnShow();
				}
			}
			else if (this.mGUIObject != null)
			{
				// A hidden screen that was already created is shown again, not loaded a second time.
				this.OnShow();
			}
			else
			{
				// The load spans several frames. mLoading blocks further Show calls, and the
				// coroutine calls OnShow itself when it finishes.
				this.Co_Inst(this._path);
			}
		}
		
		protected virtual void OnShow()
		{
			// This runs on every Show or Resume of a created but hidden screen, so the manager is
			// asked to register the screen again each time.
			this._isShow = true;
			this.mGUIManager.RegisterShowGUI(this);
		}
		
		protected void AnimShow()
		{
		}
		
		public virtual void Destroy()
		{
			this.UnInitEvent();
			// Unloading happens only if an object exists, but a screen that was never created is
			// still unregistered and marked destroyed.
			if (this.mGUIObject != null)
			{
				UnityEngine.Object.Destroy(this.mGUIObject);
				this.mGUIObject = null;
				Resources.UnloadUnusedAssets();
			}
			this._isShow = false;
			this.mGUIManager.UnRegisterShowGUI(this);
			this.mDestroyed = true;
		}
		
		public void RegisterEvent(ushort opCode, EventListenerDelegate listener)
		{
			// The opcode is converted to its decimal text, so opcode 1001 and the string "1001"
			// share one slot.
			this.RegisterEvent(opCode.ToString(), listener);
		}
		
		public void RegisterEvent(string opCode, EventListenerDelegate listener)
		{
			// Assigning by key replaces any listener already stored for that opcode.
			this.mEventListenerDelegates[opCode] = listener;
		}
		
		public virtual void InitEvent()
		{
		}
		
		public virtual void UnInitEvent()
		{
		}
		
		public Transform FindChild(string path)
		{
			return this._transform.Find(path);
		}
		
		public virtual void Hide()
		{
			// Only the flag is cleared: the object stays active and the manager keeps the screen
			// registered.
			this._isShow = false;
		}
		
		public virtual void Initialize()
		{
			this.mEventListenerDelegates = new Dictionary<string, EventListenerDelegate>();
		}
		
		protected virtual bool CreateGUI()
		{
			this.InitEvent();
			this.mDestroyed = false;
			return true;
		}
		
		protected bool Instantiate(string path)
		{
			this.mGUIObject = ResourcesManager.GetInstance().InstantiateGameObject(path);
			if (this.mGUIObject == null)
			{
				return false;
			}
			this._transform = this.mGUIObject.transform;
			// This synchronous path parents PANEL screens to AnchorRoot, while the coroutine
			// parents them to UIRoot.
			if (this._layer == GUILAYER.PANEL)
			{
				this.SetParent(this.mGUIManager.AnchorRoot.transform);
			}
			return true;
		}
		
		protected void Co_Inst(string path)
		{
			this.mLoading = true;
			GameRoot.StartCoroutine(this._Instantiate());
		}
		
		private IEnumerator _Instantiate()
		{
			ResourceRequest request = Resources.LoadAsync<GameObject>(this._path);
			yield return request;
			this.mGUIObject = UnityEngine.Object.Instantiate(request.asset) as GameObject;
			this._transform = this.mGUIObject.transform;
			// The object stays inactive while it is reparented and is switched on two frames after
			// the asset arrives.
			this.mGUIObject.SetActive(false);
			yield return null;
			if (this._layer == GUILAYER.PANEL)
			{
				this.SetParent(this.mGUIManager.UIRoot.transform);
			}
			yield return null;
			this.mGUIObject.SetActive(true);
			this.mLoading = false;
			// Subclass setup runs after activation, in this order: CreateGUI (which runs
			// InitEvent), then OnCreate, then OnShow.
			this.CreateGUI();
			this.OnCreate();
			this.OnShow();
		}
		
		protected virtual void OnCreate()
		{
		}
		
		public virtual bool IsShow()
		{
			return this._isShow;
		}
		
		public virtual void Refresh()
		{
		}
		
		public virtual bool Update()
		{
			return true;
		}
		
		public virtual void Resume()
		{
			if (!this._isShow)
			{
				this.Show();
			}
		}
		
		public virtual void SetParent(Transform parent)
		{
			// The world position is reused as the local position under the new parent. For
			// example, a prefab at world (0,0,0) ends up at the parent's origin. The scale is kept
			// unchanged.
			Vector3 localPosition = this.mGUIObject.transform.position;
			Vector3 localScale = this.mGUIObject.transform.localScale;
			this.mGUIObject.transform.parent = parent;
			this.mGUIObject.transform.localPosition = localPosition;
			this.mGUIObject.transform.localScale = localScale;
		}
		
		public virtual void Start(bool IsPVP)
		{
		}
		
		protected void Invoke(Action action, float delay)
		{
			GameRoot.StartCoroutine(this.Co_Invoke(action, delay));
		}
		
		private IEnumerator Co_Invoke(Action action, float delay)
		{
			// WaitForSeconds counts scaled time, so a lower time scale delays the action, and a
			// time scale of zero holds it indefinitely.
			yield return new WaitForSeconds(delay);
			action.Invoke();
		}
		
		protected void InstCover(int z = 0)
		{
			GameObject gameObject = ResourcesManager.GetInstance().InstantiateGameObject("Windows/Common/CoverPanel");
			if (!gameObject)
			{
				return;
			}
			Transform transform = gameObject.transform;
			Vector3 localPosition = transform.position;
			Vector3 localScale = transform.localScale;
			// Only z comes from the argument. x and y keep the prefab's world values, which become
			// local offsets under this screen.
			localPosition.z = z;
			transform.parent = this.mGUIObject.transform;
			transform.localPosition = localPosition;
			transform.localScale = localScale;
		}
		
		protected GameObject InstShopItem()
		{
			GameObject gameObject = ResourcesManager.GetInstance().InstantiateGameObject("Windows/ShopInfo/Item/Slot_ItemShop");
			// Returns null when the prefab cannot be instantiated.
			if (!gameObject)
			{
				return null;
			}
			return gameObject;
		}
		
		protected GameObject InstShopRefItem()
		{
			GameObject gameObject = ResourcesManager.GetInstance().InstantiateGameObject("Windows/ShopInfo/Item/SlotRefShopItem");
			if (!gameObject)
			{
				return null;
			}
			return gameObject;
		}
		
		public void StopBGMSound()
		{
			this.mPlayBGM = false;
		}
		
		public void PlayBGMSound(string path)
		{
			this.mPlayBGM = true;
		}
		
		public virtual void SetGuideAction(Action action)
		{
		}
		
		protected GUI_ID _id;
		
		/// <summary>
		/// Because the default layer is PANEL, both creation paths reparent the object under a
		/// GUIManager root.
		/// </summary>
		protected GUILAYER _layer = GUILAYER.PANEL;
		
		protected string _path = string.Empty;
		
		protected bool _isShow;
		
		protected bool mDestroyed;
		
		/// <summary>
		/// This is true from Co_Inst until the load coroutine completes, and Show ignores calls
		/// during that time.
		/// </summary>
		protected bool mLoading;
		
		protected bool mPlayBGM;
		
		protected GUIManager mGUIManager;
		
		protected GameObject mGUIObject;
		
		protected Transform _transform;
		
		protected Dictionary<string, EventListenerDelegate> mEventListenerDelegates;
	}
}
