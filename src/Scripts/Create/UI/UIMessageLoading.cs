/*
 * Looping loading bar: each fixed update moves the scrollbar one hundredth further, and it wraps
 * back to empty after it has shown full.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 进度读条
/// </summary>
public class UIMessageLoading : UIBase
{
    public override UILayer Layer => UILayer.Loading;

    private Scrollbar progress;
    private int current = 0;  //当前进度
    private const float valueMax = 100.0f;  //进度总值

    protected override void OnLoad()
    {
        progress = GetComponent<Scrollbar>("Scrollbar");
    }

    protected override void OnFixedUpdate()
    {
        // The post-increment shows the old value. At current 100 the bar is full (1.0), and the
        // next check sees 101 and resets to 0.
        progress.value = (float)(current++) / valueMax;
        if (current > valueMax) current = 0;
    }

}
