/*
 * Boots the client from a scene MonoBehaviour: Awake publishes the static Instance and makes sure
 * a GUIRoot object exists, then Start loads the tables through TableManager and only in its
 * completion callback creates and initializes the GameManager singleton. The static StartCoroutine
 * helpers route coroutines through a UICoroutine component on the same GameObject, so they need
 * Awake to have run.
 */
using UnityEngine;
using System.Collections;
using QuaraVan;
using System;

public class GameRoot : MonoBehaviour
{
    public const string GUI_ROOT_NAME = "GUIRoot";
    
    GameManager _gameManager;

    private UICoroutine _coroutine;
    public static GameRoot Instance;

    public GameObject m_GuiRoot;
     
    public Camera m_UICamera;

    void Awake()
    {
        GameRoot.Instance = this;
        InitGui();

        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            Screen.SetResolution(450, 800, false);
        }
    }

    void Start()
    {
        StartCoroutine(TableManager.GetInstance().LoadAll(
            () =>
            {
                _gameManager = Singleton<GameManager>.GetInstance();
                _gameManager.Initialize();
            }));
    }

    public void InitGui()
    {
        //初始化所有UI的相关变量
        m_GuiRoot = GameObject.Find(GUI_ROOT_NAME);
        // An existing GUIRoot is reused as is; the camera lookup and scaling below run only for a
        // freshly instantiated one.
        if (m_GuiRoot != null)
        {
            return;
        }

        GameObject asset = Resources.Load(GUI_ROOT_NAME) as GameObject;
        m_GuiRoot = GameObject.Instantiate(asset);
        
		m_GuiRoot.name = GUI_ROOT_NAME;
        m_UICamera = m_GuiRoot.GetComponentInChildren<Camera>();

        UIRoot uiRoot = m_GuiRoot.GetComponent<UIRoot>();
        uiRoot.scalingStyle = UIRoot.Scaling.Flexible;
        uiRoot.minimumHeight = 1280;
        uiRoot.maximumHeight = 1280;

       

    }



    public static Coroutine StartCoroutine(IEnumerator routine)
    {
        if (Instance._coroutine == null)
        {
            Instance._coroutine = Instance.GetComponent<UICoroutine>();
        }
        return Instance._coroutine.Begin(routine);
    }

    /// <summary>
    /// Returns an iterator that must itself be started; it waits for routine to finish and then
    /// calls action if one was given.
    /// </summary>
    public static IEnumerator StartCoroutine(IEnumerator routine, Action action)
    {
        yield return StartCoroutine(routine);
        if (null != action)
        {
            action();
        }
    }
}
