/*
 * Checks the layout adapters by building each one on an inactive object under UIRoot/Anchor,
 * configuring it, then activating it. The tests then assert scales, offsets, widget sizes, render
 * queues, depths and camera settings, mostly on a 1080x2400 screen under a UIRoot fixed at 1280
 * high. Anchor resets the game and sets the resolution, so every call starts a fresh hierarchy. A
 * later change of resolution shows up only after AdaptNow is set again and a frame passes. The
 * viewport test checks a camera that frames two corner transforms and switches off when one of
 * them is hidden.
 */
using System;
using UnityEngine;
using Xunit;

// UIAdapter and UIViewport set up as a layout sets them up: configured on inactive objects under
// UIRoot/Anchor, then activated.
public class LayoutTests
{
    static GameObject Anchor(int width, int height)
    {
        TestGame.Reset();
        Screen.SetResolution(width, height, false);
        GameObject root = new GameObject("UIRoot");
        UIRoot ui = root.AddComponent<UIRoot>();
        ui.minimumHeight = 1280;
        ui.maximumHeight = 1280;
        GameObject anchor = new GameObject("Anchor");
        anchor.transform.SetParent(root.transform);
        return anchor;
    }

    /// <summary>
    /// AdaptNow is cleared, yet the expected values show the adapter has already adapted by the
    /// time SetActive(true) returns. Setting AdaptNow later asks for one more adapt on the next
    /// frame.
    /// </summary>
    static UIAdapter Adapt(GameObject parent, UIAdaptMethod method, Action<UIAdapter> setup = null, params Type[] components)
    {
        GameObject go = new GameObject(method.ToString());
        // Kept inactive while components are added and setup runs, so the adapter's first adapt
        // sees the configured values.
        go.SetActive(false);
        go.transform.SetParent(parent.transform);
        foreach (Type component in components)
            go.AddComponent(component);
        // Listed components come first, so the adapter finds them when it activates.
        UIAdapter adapter = go.AddComponent<UIAdapter>();
        adapter.Method = (int)method;
        adapter.AdaptNow = false;
        if (setup != null)
            setup(adapter);
        go.SetActive(true);
        return adapter;
    }

    static void Near(Vector2 expected, Vector2 actual)
    {
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
    }

    [Fact]
    public void ScaleShrinksATallScreensLayoutAndFillAndOffsetAllowForIt()
    {
        GameObject anchor = Anchor(1080, 2400);
        UIAdapter scale = Adapt(anchor, UIAdaptMethod.Scale, a => a.GetComponent<UIAnchor>().pixelOffset = new Vector2(10f, 20f), typeof(UIAnchor));
        UIAdapter fill = Adapt(scale.gameObject, UIAdaptMethod.Fill, null, typeof(UIWidget));
        UIAdapter offset = Adapt(scale.gameObject, UIAdaptMethod.Offset, a => a.AdaptValue = new Vector2(0f, 100f), typeof(UIAnchor));
        // The anchor itself gets a Scale adapter that is left active and configured with defaults.
        anchor.AddComponent<UIAdapter>().Method = (int)UIAdaptMethod.Scale;
        UIAdapter outside = Adapt(anchor, UIAdaptMethod.Offset, a => a.AdaptValue = new Vector2(0f, 100f), typeof(UIAnchor));

        Assert.Equal(new Vector3(0.8f, 0.8f, 0.8f), scale.transform.localScale);
        Near(new Vector2(15f, 30f), scale.GetComponent<UIAnchor>().pixelOffset);
        // A range rather than equality allows for float rounding of the widget's width.
        Assert.InRange(fill.GetComponent<UIWidget>().width, 719, 720);
        Near(new Vector2(0f, 150f), offset.GetComponent<UIAnchor>().pixelOffset);
        // Outside the scaled node the offset grows by 2400/1280 = 1.875, so 100 becomes 187.5.
        // Inside the node that factor times the 0.8 scale gives 1.5, so 10,20 becomes 15,30 and
        // 100 becomes 150.
        Near(new Vector2(0f, 187.5f), outside.GetComponent<UIAnchor>().pixelOffset);

        // Only the Scale adapter is asked to adapt again. Its scale returns to 1 and the widget
        // stays 720 wide, while the offset child, which is not re-adapted, keeps 150.
        Screen.SetResolution(1080, 1920, false);
        scale.AdaptNow = true;
        Host.Wait(Host.FrameTime);
        Assert.Equal(Vector3.one, scale.transform.localScale);
        Assert.Equal(720, fill.GetComponent<UIWidget>().width);
        Near(new Vector2(0f, 150f), offset.GetComponent<UIAnchor>().pixelOffset);
    }

    [Fact]
    public void ScaleSizesAWidgetToTheScreenAndWidensACameraByHalfItsGrowthHoweverOftenItAdapts()
    {
        GameObject anchor = Anchor(1080, 2400);
        UIAdapter widget = Adapt(anchor, UIAdaptMethod.Scale, a => { a.GetComponent<UIWidget>().width = 100; a.GetComponent<UIWidget>().height = 200; }, typeof(UIWidget));
        UIAdapter ortho = Adapt(anchor, UIAdaptMethod.Scale, a => a.GetComponent<Camera>().orthographic = true, typeof(Camera));
        UIAdapter perspective = Adapt(anchor, UIAdaptMethod.Scale, null, typeof(Camera));

        // 1200 by 2400 keeps the widget's 1:2 shape at the screen's full 2400 height.
        Assert.Equal(1200, widget.GetComponent<UIWidget>().width);
        Assert.Equal(2400, widget.GetComponent<UIWidget>().height);
        // 5.625 and 67.5 are 1.125 times 5 and 60. That is a growth of 0.125, half of the 0.25 by
        // which 1/0.8 exceeds 1.
        Assert.Equal(5.625f, ortho.GetComponent<Camera>().orthographicSize, 3);
        Assert.Equal(67.5f, perspective.GetComponent<Camera>().fieldOfView, 3);

        // A second adapt must not compound the growth, so the values stay.
        ortho.AdaptNow = perspective.AdaptNow = true;
        Host.Wait(Host.FrameTime);
        Assert.Equal(5.625f, ortho.GetComponent<Camera>().orthographicSize, 3);
        Assert.Equal(67.5f, perspective.GetComponent<Camera>().fieldOfView, 3);
    }

    [Fact]
    public void StretchSpacesOddAndEvenCountsEvenlyAroundTheMiddle()
    {
        // Each row gives the width, the height and the expected spacing between neighbouring
        // elements on that screen.
        foreach (float[] screen in new[] { new[] { 1080f, 2400f, 100f }, new[] { 1080f, 1440f, 133.333f } })
        {
            GameObject anchor = Anchor((int)screen[0], (int)screen[1]);
            // Both counts are adapted in turn under the same anchor, and each adapter places only
            // its own elements.
            foreach (int count in new[] { 3, 4 })
            {
                Transform[] elements = new Transform[count];
                for (int i = 0; i < count; i++)
                {
                    elements[i] = new GameObject("Element" + i).transform;
                    elements[i].localPosition = new Vector3(0f, 50f, 0f);
                }
                Adapt(anchor, UIAdaptMethod.Stretch, a => { a.Elements.AddRange(elements); a.AdaptValue = new Vector2(100f, 0f); });
                // Odd counts put the middle element at 0, and even counts straddle 0 at half
                // steps. For example, four elements at spacing 100 sit at -150, -50, 50 and 150.
                float[] steps = count == 3 ? new[] { -1f, 0f, 1f } : new[] { -1.5f, -0.5f, 0.5f, 1.5f };
                for (int i = 0; i < count; i++)
                {
                    Assert.Equal(steps[i] * screen[2], elements[i].localPosition.x, 1);
                    // Only x is laid out; the y of 50 each element started with is kept.
                    Assert.Equal(50f, elements[i].localPosition.y);
                }
            }
        }
    }

    [Fact]
    public void RenderQueueDrawsOverThePanelAndDepthPushesBackOnTallScreensOnly()
    {
        GameObject anchor = Anchor(1080, 2400);
        // The panel's starting queue of 3000 is the base for the 3100 expected below.
        anchor.AddComponent<UIPanel>().startingRenderQueue = 3000;
        Material meshShared = new Material(), particleShared = new Material();
        UIAdapter queue = Adapt(anchor, UIAdaptMethod.RenderQueue, a =>
        {
            GameObject mesh = new GameObject("Mesh"), particle = new GameObject("Particle");
            mesh.transform.SetParent(a.transform);
            particle.transform.SetParent(a.transform);
            mesh.AddComponent<MeshRenderer>().sharedMaterial = meshShared;
            particle.AddComponent<ParticleSystem>();
            particle.AddComponent<Renderer>().sharedMaterial = particleShared;
        });
        // The mesh renderer gets its own material at 3100 while its shared material stays at 2000.
        // The particle renderer's shared material is itself set to 3100.
        Assert.Equal(3100, queue.transform.Find("Mesh").GetComponent<MeshRenderer>().material.renderQueue);
        Assert.Equal(2000, meshShared.renderQueue);
        Assert.Equal(3100, particleShared.renderQueue);

        UIAdapter depth = Adapt(anchor, UIAdaptMethod.Depth, a => a.AdaptValue = new Vector2(100f, 0f));
        Assert.Equal(244.14f, depth.transform.localPosition.z, 2);
        // Anchor resets the game, so this depth adapter stands alone on a 1080x1920 screen and
        // gets no push back.
        Assert.Equal(0f, Adapt(Anchor(1080, 1920), UIAdaptMethod.Depth, a => a.AdaptValue = new Vector2(100f, 0f)).transform.localPosition.z);
    }

    [Fact]
    public void TheViewportCameraFramesItsCornersAndTurnsOffWhileTopLeftIsHidden()
    {
        GameObject anchor = Anchor(1000, 1000);
        Camera source = anchor.AddComponent<Camera>();
        source.orthographic = true;
        source.orthographicSize = 1f;
        GameObject topLeft = new GameObject("TopLeft"), bottomRight = new GameObject("BottomRight");
        topLeft.transform.position = new Vector3(-0.8f, 0f, 0f);
        bottomRight.transform.position = new Vector3(-0.4f, -0.6f, 0f);
        UIViewport viewport = new GameObject("Viewport").AddComponent<UIViewport>();
        viewport.sourceCamera = source;
        viewport.topLeft = topLeft.transform;
        viewport.bottomRight = bottomRight.transform;
        // The test adds no Camera here, so this one comes with UIViewport.
        Camera camera = viewport.GetComponent<Camera>();

        // Trace: the source camera's size of 1 on a square screen spans -1 to 1 on both axes. So x
        // -0.8 maps to 0.1 and -0.4 to 0.3, a width of 0.2, while y -0.6 maps to 0.2 and 0 to 0.5,
        // a height of 0.3. The orthographic size of 0.3 is half the corners' 0.6 vertical span.
        Host.Wait(Host.FrameTime);
        Assert.Equal(0.1f, camera.rect.x, 4);
        Assert.Equal(0.2f, camera.rect.y, 4);
        Assert.Equal(0.2f, camera.rect.width, 4);
        Assert.Equal(0.3f, camera.rect.height, 4);
        Assert.Equal(0.3f, camera.orthographicSize, 4);
        Assert.True(camera.enabled);

        // Hiding the top-left corner switches the camera off by the next frame.
        topLeft.SetActive(false);
        Host.Wait(Host.FrameTime);
        Assert.False(camera.enabled);
    }
}
