/*
 * These are extension helpers used across the UI. Delay, CountDown and CancelDelay forward to the
 * TimeCenter singleton and pass its timer id back. The Button and Graphic helpers recolour or grey
 * out a widget tree. Tween helpers build DOTween tweens on Text numbers, strings, heights and
 * fades. PlayAudio forwards to AudioManager. The remaining methods reset transforms, convert
 * numbers and coin strings, and read or write files. MonoData pairs a running coroutine with the
 * callback it invokes.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public static class Utils
{
    /// <summary>
    /// 计时delay方法
    /// </summary>
    /// <param name="obj">持有该方法对象</param>
    /// <param name="time">计时(单位：秒)</param>
    /// <param name="callback">回调</param>
    /// <returns>计时器ID，用于标识特定计时器</returns>
    public static int Delay(this object obj, float time, UnityAction callback)
    {
        // A loop count of 1 makes this a one-shot timer. The obj receiver is never read and only
        // allows the call to be written on any object.
        return SingletonBase<TimeCenter>.Instance.AddTimeEvent(time, callback, 1);
    }

    /// <summary>
    /// 取消计时delay方法
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="timeID">计时器ID</param>
    public static bool CancelDelay(this object obj, int timeID)
    {
        // The id is the value returned by Delay or CountDown.
        return SingletonBase<TimeCenter>.Instance.RemoveTimeEvent(timeID);
    }

    /// <summary>
    /// 取消计时delay方法
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="action">用于标识特定计时器的方法</param>
    public static bool CancelDelay(this object obj, UnityAction action)
    {
        // The timer is found by the callback delegate that was passed when it was added.
        return SingletonBase<TimeCenter>.Instance.RemoveTimeEvent(action);
    }

    /// <summary>
    /// 设置倒计时
    /// </summary>
    /// <param name="obj">持有该方法对象</param>
    /// <param name="intervalTime">倒计时的间隔时间(单位：秒)</param>
    /// <param name="callback">倒计时每秒回调callback(参数：intervalTime)</param>
    /// <param name="loopCount">倒计时循环终止值，倒计时次数(获取经过的秒)</param>
    /// <param name="loopMin">倒计时循环起始值，如果小于loopCount是顺时针倒计时，若大于则为逆时针倒计时当时间减少(获取剩余秒)</param>
    /// <returns>计时器ID，用于标识特定计时器</returns>
    public static int CountDown(this object obj, float intervalTime, UnityAction callback, int loopCount, int loopMin = 0)
    {
        // The loop runs between loopMin and loopCount, and the direction depends on which of the
        // two is larger, as the parameter notes describe.
        return SingletonBase<TimeCenter>.Instance.AddTimeEvent(intervalTime, callback, loopCount, loopMin);
    }

    public static void SetInteractable(this Button button, bool enable = false, Nullable<Color> color = null, bool desaturate = false)
    {
        // An explicit colour wins. Otherwise the button is white when enabled and gray when
        // disabled.
        Color _color = !color.HasValue ? (enable ? Color.white : Color.gray) : color.Value;
        button.interactable = enable;
        var colors = button.colors;
        // With Unity's colour-tint transition the tint multiplies the graphic colour. A white
        // disabled tint therefore leaves the gray set below unchanged instead of darkening it
        // again.
        colors.disabledColor = Color.white;
        button.colors = colors;
        // The colour and material go to the button's image and, recursively, to its child
        // graphics.
        button.image.SetAllChildColor(_color, desaturate);
    }
    public static void SetAllChildColor(this Graphic graphic, Color color, bool desaturate = false)
    {
        if (graphic != null)
        {
            graphic.color = color;
            if (desaturate)
            {
                // The grey material is loaded from a Resources folder on every call.
                graphic.material = Resources.Load<Material>("Materials/UIGrey");
            }
            else
            {
                // A null material makes the graphic fall back to the default UI material.
                graphic.material = null;
            }
        }

        if (graphic == null || graphic.transform.childCount <= 0)
        {
            return;
        }
        // Only children that carry a Graphic are recursed into. A child without one stops the
        // descent, so its own children keep their colour.
        for (int i = 0; i < graphic.transform.childCount; i++)
        {
            Graphic childGraphic = graphic.transform.GetChild(i).GetComponent<Graphic>();
            if (childGraphic != null)
            {
                childGraphic.SetAllChildColor(color, desaturate);
            }
        }
    }

    public static TweenerCore<float, float, FloatOptions> DOFloat(this Text target, float endValue, float duration, float decimalDigits = 2)
    {
        // The start value comes from parsing the current text with the current culture. Text that
        // is not a number makes float.Parse throw a FormatException.
        return DOTween.To(() => { return float.Parse(target.text); }
            , (x) =>
            {
                // Because decimalDigits is a float, string.Format gives "f2" for 2, so 3.14159 is
                // shown as "3.14".
                target.text = x.ToString(string.Format("f{0}", decimalDigits));
            }, endValue, duration);
    }

    public static TweenerCore<float, float, FloatOptions> DOHeight(this RectTransform target, float endValue, float duration)
    {
        // SetSizeWithCurrentAnchors changes the height while keeping the anchors, so the rect
        // grows or shrinks about its pivot.
        return DOTween.To(() => { return target.rect.height; }
            , (x) =>
            {
                target.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, x);
            }, endValue, duration);
    }
    /// <summary>
    /// 插值计算text 的Int类型数值
    /// <para>target 用于插值的Text组件</para>
    /// <para>endValue 最终值</para>
    /// <para>duration 插值时间</para>
    /// <para>decimalDigits 默认保留两位小数</para>
    /// </summary>
    public static TweenerCore<float, float, FloatOptions> DOFloat(this Text target, float endValue, float duration, string startContent = "", string endContent = "", float decimalDigits = 2)
    {
        // A null target returns null rather than a tween, so chained DOTween calls must check
        // first.
        if (target == null) return null;
        float startValue = 0;
        // The start value is the number the text shows without startContent and endContent, so
        // "x3.50" with startContent "x" starts at 3.5. It is captured now, not when the tween begins.
        string shown = target.text.StartsWith(startContent) ? target.text.Substring(startContent.Length) : target.text;
        if (shown.EndsWith(endContent)) shown = shown.Substring(0, shown.Length - endContent.Length);
        // If parsing fails, TryParse leaves startValue at 0, so the tween counts up from zero. The
        // invariant culture expects a dot as the decimal point.
        float.TryParse(shown, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out startValue);
        return DOTween.To(() => { return startValue; },
            (x) =>
            {
                // For example, with startContent "x", x = 3.5 and two digits, the text becomes
                // "x3.50".
                target.text = string.Format("{0}{1}{2}", startContent, x.ToString(string.Format("f{0}", decimalDigits)), endContent);
            }, endValue, duration);
    }

    /// <summary>
    /// 插值计算Text文本
    /// <para>target 用于插值的Text组件</para>
    /// <para>endValue 最终值</para>
    /// <para>duration 插值时间</para>
    /// <para>callback 回调</para>
    /// <para>richTextEnabled 启用富文本</para>
    /// <para>scrambleMode 乱序模式</para>
    /// <para>scrambleChars 乱序的字符</para>
    /// </summary>
    public static TweenerCore<string, string, StringOptions> DOText(this Text target, string endValue, float duration,
        UnityAction callback = null, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
    {
        // DOTween takes the existing text as the start string when the tween begins.
        TweenerCore<string, string, StringOptions> tween = DOTween.To(() => { return target.text; }, // 开始值，将target.text的值返回给tweenerCore内部的startValue字段
           (x) =>
           {
               target.text = x; // 设置目标的Text属性
               // The callback runs on every update, but only when its Target is not null. A
               // delegate to a static method has a null Target and is therefore never invoked
               // here.
               if (callback != null && callback.Target != null)
                   callback?.Invoke();
           }, endValue, duration);
        // SetTarget ties the tween to the Text, so DOTween.Kill on that Text also stops this
        // tween.
        tween.SetOptions(richTextEnabled, scrambleMode, scrambleChars).SetTarget(target);
        return tween;
    }

    public static TweenerCore<Color, Color, ColorOptions>[] DoFades(this GameObject gameObject, float endValue, float duration = 1)
    {
        TweenerCore<Color, Color, ColorOptions>[] resultTweens;
        // GetComponentsInChildren includes the object itself but skips inactive children, so
        // hidden graphics are not faded.
        var graphics = gameObject.GetComponentsInChildren<Graphic>();
        resultTweens = new TweenerCore<Color, Color, ColorOptions>[graphics.Length];
        for (int i = 0; i < graphics.Length; i++)
        {
            // Each graphic gets its own alpha tween. The returned array lets the caller kill the
            // tweens or wait on them individually.
            resultTweens[i] = graphics[i].DOFade(endValue, duration);
        }
        return resultTweens;
    }

    public static Vector2 ToScreenPos(this Transform transform)
    {
        // The conversion uses the UI camera from Main.Instance, so it suits canvases rendered by
        // that camera.
        return RectTransformUtility.WorldToScreenPoint(Main.Instance.UICamera, transform.position);
    }

    // 播放声音
    // 枚举播放
    public static void PlayAudio(this MonoBehaviour mono, AudioEnum audioEnum)
    {
        // No GameObject is passed here, unlike the GameObject overload below, which hands the
        // object to AudioManager.
        SingletonBase<AudioManager>.Instance.PlayMusic(audioEnum);
    }
    // 枚举播放
    public static void PlayAudio(this GameObject gameObject, AudioEnum audioEnum)
    {
        SingletonBase<AudioManager>.Instance.PlayMusic(audioEnum, gameObject);
    }

    // id播放
    public static void PlayAudio(this MonoBehaviour mono, int audioId)
    {
        // The GameObject argument is passed explicitly as null.
        SingletonBase<AudioManager>.Instance.PlayMusic(audioId, null);
    }
    // id播放
    public static void PlayAudio(this GameObject gameObject, int audioId)
    {
        SingletonBase<AudioManager>.Instance.PlayMusic(audioId, gameObject);
    }

    #region Transform
    /// <summary>
    /// 重置Transform
    /// </summary>
    public static void Reset(this Transform transform)
    {
        // Position and rotation are reset in world space. Scale has no world setter, so the local
        // scale is reset.
        transform.ResetPosition();
        transform.ResetRotation();
        transform.ResetLocalScale();
    }
    /// <summary>
    /// 重置本身Transform
    /// </summary>
    public static void ResetLocal(this Transform transform)
    {
        transform.ResetLocalPosition();
        transform.ResetLocalRotation();
        transform.ResetLocalScale();
    }
    /// <summary>
    /// 重置Position
    /// </summary>
    public static void ResetPosition(this Transform transform)
    {
        transform.position = Vector3.zero;
    }
    /// <summary>
    /// 重置Rotation
    /// </summary>
    public static void ResetRotation(this Transform transform)
    {
        transform.rotation = Quaternion.identity;
    }
    /// <summary>
    /// 重置Local Position
    /// </summary>
    public static void ResetLocalPosition(this Transform transform)
    {
        transform.localPosition = Vector3.zero;
    }
    /// <summary>
    /// 重置Local Rotation
    /// </summary>
    public static void ResetLocalRotation(this Transform transform)
    {
        transform.localRotation = Quaternion.identity;
    }
    /// <summary>
    /// 重置Local Scale
    /// </summary>
    public static void ResetLocalScale(this Transform transform)
    {
        transform.localScale = Vector3.one;
    }
    #endregion

    #region 其他数据处理类
    /// <summary>
    /// 获取字符串int类型值
    /// </summary>
    public static int GetInt(this string content)
    {
        // Every non-digit is removed before parsing, so "a1b2" gives 12 and "-5" gives 5. Empty or
        // overflowing digit strings make TryParse fail, which returns 0.
        string digits = System.Text.RegularExpressions.Regex.Replace(content, @"[^0-9]+", "");
        int number = 0;
        int.TryParse(digits, out number);
        return number;
    }

    /// <summary>
    /// C#中DateTime时间类型与UNIX时间戳的相互转换
    /// </summary>
    public static long DateTimeToUnixTimestamp(DateTime dateTime)
    {
        // The epoch is converted to the local clock first, so a local DateTime gives milliseconds,
        // not seconds, since the epoch.
        var start = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        return (long)(dateTime - start).TotalMilliseconds;
    }
    public static DateTime UnixTimestampToDateTime(long timestamp)
    {
        var start = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // This is the reverse of DateTimeToUnixTimestamp: milliseconds are added onto the epoch as
        // seen on the local clock.
        return start.AddMilliseconds(timestamp);
    }
    #endregion

    #region 数值转换
    public static string CoinToUnitCoin(this int value)
    {
        return CoinToUnitCoin((double)value);
    }
    public static string CoinToUnitCoin(this float value)
    {
        return CoinToUnitCoin((double)value);
    }
    public static string CoinToUnitCoin(this double value)
    {
        // The thresholds are checked from largest to smallest, and values are rounded to one
        // decimal. For example, 12345 gives "1.2w", 1500 gives "1.5k" and 999 gives "999".
        // Rounding can carry a value past its unit: 9999 gives "10.0k".
        if (value >= 10000000)
        {
            return (value * 0.0000001f).ToString("f1") + "kw";
        }
        else if (value >= 10000)
        {
            return (value * 0.0001f).ToString("f1") + "w";
        }
        else if (value >= 1000)
        {
            return (value * 0.001f).ToString("f1") + "k";
        }
        else
        {
            return value.ToString("f0");
        }
    }
    public static double UnitCoinToCoin(this string value)
    {
        double result = 0;
        string[] values = null;
        // "kw" is tested before "w" because it also ends in 'w'. For example, "1.2w" splits to
        // "1.2" and gives 12000.
        if (value[value.Length - 1] == 'w' && value[value.Length - 2] == 'k')
        {
            values = value.Split('k');
            result = double.Parse(values[0]) * 10000000;
        }
        else if (value[value.Length - 1] == 'w')
        {
            values = value.Split('w');
            result = double.Parse(values[0]) * 10000;
        }
        else if (value[value.Length - 1] == 'k')
        {
            values = value.Split('k');
            result = double.Parse(values[0]) * 1000;
        }
        // A string with no suffix is parsed as it is. A parse failure leaves 0.
        if (values == null)
        {
            double.TryParse(value, out result);
        }
        return result;
    }
    #endregion

    #region 文件读写
    public static string CreateFile(string fileName, byte[] data)
    {
        try
        {
            string file = fileName;
            // A missing file's parent directory is created first. A bare file name has an empty
            // directory path, so that step is skipped for it.
            if (!System.IO.File.Exists(file))
            {
                string directoryPath = System.IO.Path.GetDirectoryName(file);
                if (directoryPath != "" && !System.IO.Directory.Exists(directoryPath))
                {
                    System.IO.Directory.CreateDirectory(directoryPath);
                }
            }
            // WriteAllBytes replaces any existing file.
            System.IO.File.WriteAllBytes(file, data);
            return file;
        }
        catch (Exception ex)
        {
            // An I/O error is only logged, and the caller gets null instead of the path.
            Debug.Log("FileWrite Error: " + ex.Message);
            return null;
        }

    }

    public static string ReadFile(string fileName)
    {
        if (!System.IO.File.Exists(fileName))
        {
            // A missing file yields an empty string here, while ReadFileBytes yields null.
            return "";
        }
        return System.IO.File.ReadAllText(fileName);
    }

    public static byte[] ReadFileBytes(string fileName)
    {
        if (!System.IO.File.Exists(fileName))
        {
            return null;
        }
        return System.IO.File.ReadAllBytes(fileName);
    }
    #endregion
}
/// <summary>
/// 计时器内包含的计时方法记录
/// </summary>
public struct MonoData
{
    /// <summary>
    /// 开启的计时器
    /// </summary>
    public Coroutine m_Coroutine;
    /// <summary>
    /// 每秒调用的回调
    /// </summary>
    public UnityAction m_Callback;

    public MonoData(Coroutine coroutine, UnityAction callback)
    {
        this.m_Coroutine = coroutine;
        this.m_Callback = callback;
    }

}
