/*
 * Resizes and repositions NGUI objects so a layout built for 16:9 fits the current screen, in the
 * editor and at run time. Awake records the starting scale, camera size and anchor offset, then
 * adapts once; setting AdaptNow makes the next Update re-adapt this object and every adapter below
 * it. Adapt turns the screen shape into one ratio and applies the rule chosen by Method, with Fill
 * and Offset also consulting ScaleAdapter to include or undo that scaling.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class UIAdapter : MonoBehaviour
{
	public bool AdaptNow = true;
	
	public const float DEFAULT_ASPECT_RATIO = 16f/9f;
	
	private int mScreenWidth { get { return Screen.width; } }		// 屏幕的宽
	private int mScreeHeight { get { return Screen.height; } }   	// 屏幕的高
	
	public int Method;
	/* 适配方式
	 * Fill    = 0,    //适配到原始大小比例时的缩放比
	 * Scale   = 1,    //根据适配比例进行缩放
	 * Offset  = 2,    //根据适配比例调整Anchor偏移
	 * Stretch = 3,    //拉伸,针对有序排列的物体,可能会出现溢出
	 */
	
	// 初始缩放
	Vector3 mInitialScale;
	Vector2 mInitialOffset;

	public List<Transform> Elements = new List<Transform>();
    public Vector2 AdaptValue;

	/// <summary>
	/// Checks this object's adapters first, then walks up the parents and stops before a transform
	/// named Anchor, so a Scale adapter on or above the Anchor is never found.
	/// </summary>
	public UIAdapter ScaleAdapter
	{
		get
		{
			foreach(UIAdapter ad in transform.GetComponents<UIAdapter>())  
			{  
				if(ad.Method == (int)UIAdaptMethod.Scale)
					return ad;
			}
			
			Transform trans = transform.parent;
			while(trans != null && trans.name != "Anchor")
			{
				foreach(UIAdapter ad in trans.GetComponents<UIAdapter>())  
				{  
					if(ad.Method == (int)UIAdaptMethod.Scale)
						return ad;
				}
				trans = trans.parent;
			}
			return null;
		}
	}

	void Awake()
	{
		// 记录一些初始值
		mInitialScale = transform.localScale;
		if(GetComponent<Camera>())
		{
			// For cameras the x slot of mInitialScale holds the orthographic size or field of
			// view, the base the Scale case uses.
			mInitialScale.x = GetComponent<Camera>().orthographic ? GetComponent<Camera>().orthographicSize : GetComponent<Camera>().fieldOfView;
		}
		
		// 如果挂有UIAnchor,记录其初始偏移
		UIAnchor anchor = GetComponent<UIAnchor>();
		if(anchor != null)
		{
			mInitialOffset = anchor.pixelOffset;
		}

		// 编辑状态下自动挂载到root上
		if (!Application.isPlaying)
		{
			Vector3 oldPos = transform.position;
			Vector3 oldScale = transform.localScale;
			if (transform.parent == null)
            {
				transform.parent = GameObject.Find("UIRoot/Camera/Anchor").transform;
				transform.localScale = oldScale;
				transform.localPosition = oldPos;
			}
		}
		// 开启第一次适配
		Adapt();
	}
	
	void Update()
	{
		if(AdaptNow)
		{
			AdaptNow = false;
			foreach(UIAdapter ad in GetComponentsInChildren<UIAdapter>())
			{
				ad.Adapt();
			}
		}
	}

	void Adapt()
	{
		float aspect = (float)mScreeHeight / (float)mScreenWidth;
		// ratio is 1 on a 9:16 portrait screen and below 1 on taller ones; for example 1080 by
		// 2340 gives aspect 2.167 and ratio 0.82, while any landscape screen gives more than 1.
		float ratio = DEFAULT_ASPECT_RATIO / aspect;
		UIWidget widget = GetComponent<UIWidget>();

		switch((UIAdaptMethod)Method)
		{
			// 填充模式,填充到16:9区域类
			case UIAdaptMethod.Fill:
				// 填充模式只能用于UIWidget类
				if(widget == null)
					return;
					
				// 1.如果当前区域目标设备大,则支持直接填充
				//   如果目标设备窄,那就是当前长度为参考值的缩放倍数进行填充
				if (ratio > 1f)
					ratio = 1;
					
				// 使用和适配前相同大小的区域,这样会自动根据区域放大缩小
                GameObject uiRoot = null;
                if (GameObject.Find("UIRoot") != null)
                {
                    uiRoot = GameObject.Find("UIRoot");
                }else if (GameObject.Find("GUIRoot") != null)
                {
                    uiRoot = GameObject.Find("GUIRoot");
                }
				// On that 1080 by 2340 screen with activeHeight 1280, the width is 1280 / 2.167 =
				// 590 alone, or 720 under a Scale adapter, since dividing by ratio cancels the
				// aspect.
				widget.width = (int)(uiRoot.GetComponent<UIRoot>().activeHeight / aspect / (ScaleAdapter == null ? 1 : ratio));
				
				// 将区域变为父容器的大小
				UIAdapter parent = NGUITools.FindInParents<UIAdapter>(gameObject);
				// Under a Scale parent, the width is divided by that parent's localScale so the
				// on-screen size stays the same.
				if (parent != null && parent.Method == (int)UIAdaptMethod.Scale)
					widget.width = (int)(widget.width / parent.transform.localScale.x);
			break;

			// 根据目标设备需求进行缩放
			case UIAdaptMethod.Scale:
				if (widget != null)
				{
					// Multiplies before the integer division so the aspect survives; a 200 by 100
					// widget on a 1920-pixel-high screen becomes 3840 by 1920.
					widget.width = mScreeHeight * widget.width/widget.height;
					widget.height = mScreeHeight;
				}
				else if (GetComponent<Camera>() != null)
				{
					// Adds half the growth to the size recorded in Awake, so repeated adapts do not
					// compound. For example, size 5 at ratio 0.8 gives 5 + (6.25 - 5) / 2 = 5.625.
					if (GetComponent<Camera>().orthographic)
						GetComponent<Camera>().orthographicSize =
							mInitialScale.x + (mInitialScale.x / ratio - mInitialScale.x) / 2f;
					else
						GetComponent<Camera>().fieldOfView =
							mInitialScale.x + (mInitialScale.x / ratio - mInitialScale.x) / 2f;
						
				}
				else
				{
					// 缩放比例不超过1
					if (ratio > 1f)
						ratio = 1;
						
                    // Scale only shrinks, always from the size recorded in Awake, so repeated
                    // adapts do not compound.
                    transform.localScale = mInitialScale * ratio;
										
					// 常用于背景铺满屏幕
				    var theAnchor = GetComponent<UIAnchor>();
					if (theAnchor != null)
					{
						theAnchor.pixelOffset = mInitialOffset * mScreeHeight / GameObject.Find("UIRoot").GetComponent<UIRoot>().activeHeight * ratio;
					}
					break;
				}
			break;

			// 针对某些使用Anchor作为父对象的进行偏移适应
			case UIAdaptMethod.Offset:
				UIAnchor anchor = GetComponent<UIAnchor>();
				if (anchor == null)
					return;
				
				// 缩放比例不超过1
				if (ratio > 1f)
					ratio = 1;
			
				// AdaptValue replaces the anchor offset and is scaled from virtual to screen
				// pixels; for example (0, 100) with screen height 1920 and activeHeight 1280 gives
				// (0, 150) when no Scale adapter is above.
				anchor.pixelOffset = (ScaleAdapter == null ? AdaptValue : AdaptValue * ratio) * mScreeHeight
					/ GameObject.Find("UIRoot").GetComponent<UIRoot>().activeHeight;
			break;

			// 将并列区域重新排序，用于锚点方式进行排序
			case UIAdaptMethod.Stretch:
				if (Elements.Count < 2)
					break;
				// Combined with the later multiply by ratio, the step between elements is exactly
				// AdaptValue when ratio is at most 1 and AdaptValue times ratio when it is larger.
				Vector3 offset = ratio > 1 ? AdaptValue : AdaptValue / ratio;
				Vector3 zeroPos = Elements[0].localPosition;
				zeroPos.x = 0;
				
				bool isOdd = Elements.Count % 2 == 1;
				for (int i = 0, cntHalf = Elements.Count / 2; i < cntHalf; i++)
				{
					// Places the pairs symmetrically around x = 0 at the first element's y and z.
					// Four elements land at -1.5, -0.5, +0.5 and +1.5 steps; of three, the outer two
					// land at -1 and +1 steps and the middle one stays where it is.
					Elements[i].localPosition = zeroPos - ((cntHalf - i - 1) * 2 + (isOdd ? 2 : 1)) * offset / 2f * ratio;
					Elements[Elements.Count - i - 1].localPosition = zeroPos + ((cntHalf - i - 1) * 2 + (isOdd ? 2 : 1)) * offset / 2f * ratio;
				}
				break;

            case UIAdaptMethod.RenderQueue:
                foreach (MeshRenderer component in this.transform.GetComponentsInChildren<MeshRenderer>())
                {
                    if (component != null && component.material != null && NGUITools.FindInParents<UIPanel>(this.transform) != null)
                    {
                        // Renders children's meshes at the nearest UIPanel's starting queue plus
                        // 100; reading Renderer.material gives each renderer its own material
                        // instance.
                        component.material.renderQueue = NGUITools.FindInParents<UIPanel>(this.transform).startingRenderQueue + 100;
                    }
                }
                foreach (ParticleSystem system in this.transform.GetComponentsInChildren<ParticleSystem>())
                {
                    if ((system.GetComponent<Renderer>() != null) && (system.GetComponent<Renderer>().sharedMaterial != null) && (NGUITools.FindInParents<UIPanel>(this.transform) != null))
                    {
                        // Particle renderers change sharedMaterial instead, so every renderer
                        // using that material asset gets the new queue.
                        system.GetComponent<Renderer>().sharedMaterial.renderQueue = NGUITools.FindInParents<UIPanel>(this.transform).startingRenderQueue + 100;
                    }
                }
                break;
                
            case UIAdaptMethod.Depth:
                if (ratio < 1)
                {
                    Vector3 newPos = transform.localPosition;
                    // Only on screens taller than 9:16 is z set, to AdaptValue.x divided by ratio
                    // four times; at ratio 0.82, 10 becomes about 22.
                    newPos.z = AdaptValue.x / ratio / ratio / ratio / ratio;
                    transform.localPosition = newPos;
                }
                break;
		}
	}
}
