/*
 * Singleton that holds a root Canvas reference and reports the screen's safe area.
 * getRectTransform reads the canvas passed to setCanvas, while getCanvas looks up a Canvas on this
 * object itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CanvasManager : TSingleton<CanvasManager>
{
    private Canvas m_root_canvas;
    
    /// <summary>
    /// 获取安全区域
    /// </summary>
    /// <returns></returns>
    public Rect ReturnSafeArea()
    {
        return Screen.safeArea;
    }

    /// <summary>
    /// 获取不安全区域
    /// </summary>
    /// <returns></returns>
    public float getUnsafeArea()
    {

        float safeHeight = ReturnSafeArea().height;

        // Height in pixels that lies outside the safe area, such as a notch or system bar: a
        // screen 2400 pixels high whose safe area is 2300 high gives 100.
        float area = Screen.height - safeHeight;

        return area;

    }


    /// <summary>
    /// 设置画布
    /// </summary>
    /// <param name="_root"></param>
    public void setCanvas(Canvas _root)
    {
        m_root_canvas = _root;
    }

    public Canvas getCanvas()
    {
        return this.GetComponent<Canvas>();
    }

    /// <summary>
    /// 获取RectTransform
    /// </summary>
    /// <returns></returns>
    public RectTransform getRectTransform()
    {
        // setCanvas must have run first, because m_root_canvas is unset until then.
        return m_root_canvas.GetComponent<RectTransform>();
    }


    public void ConversionStart()
    {       
       
    }

    public void ConversionEnd()
    {
      

    }
}
