/*
 * Names the UI adaptation methods, from fill and scale to render queue and depth.
 */
using UnityEngine;
public enum UIAdaptMethod
{
    Fill,
    Scale,
    Offset,
    Stretch,
    RenderQueue,
    Depth,
}
