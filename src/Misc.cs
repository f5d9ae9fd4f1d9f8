/*
 * Static helpers: name lookups in a Transform hierarchy, a camera visibility test, and conversions
 * from text that return 0, "" or false for null or empty input and otherwise hand the string to
 * Convert.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;


/// <summary>
/// 工具类
/// </summary>
public class Misc
{
    /// <summary>
    /// 世界坐标是否在摄像机内
    /// </summary>
    /// <returns></returns>
    public static bool isAPointInACamera(Camera cam,Vector3 worldPos)
    {
        if(cam != null)
        {
            // Viewport x and y run from 0 to 1 across the view, and z is the distance in front of
            // the camera. A point at (0.5, 0.5, 10) with clip planes from 0.3 to 1000 counts as
            // inside.
            Vector3 viewportPos = cam.WorldToViewportPoint(worldPos);//判断那个点是否在那个摄像机内
            UnityEngine.Rect r = new UnityEngine.Rect(0,0,1,1);//在视口空间的4个值
            bool inViewport = r.Contains(viewportPos);//判断viewport的值是否存在r区域中
            bool inDepth = false;
            if (viewportPos.z >= cam.nearClipPlane && viewportPos.z <= cam.farClipPlane)
            {
                inDepth = true;
            }
            return inViewport& inDepth;
        }
        // A null camera counts as seeing every point.
        return true;
    }

    
    /// <summary>
    /// 递归查找节点
    /// </summary>
    /// <param name="_trans"></param>
    /// <param name="_child_name"></param>
    /// <returns></returns>
    public static GameObject findChild(Transform _trans, string _child_name)
    {
        // Depth-first search. Direct children, or a slash path, are tried first, then each child's
        // subtree in order. A match deep under the first child therefore beats one directly under
        // a later child. Returns null when nothing matches.
        Transform result = _trans.Find(_child_name);
        if (result != null)
        {
            return result.gameObject;
        }

        GameObject go = null;
        int count = _trans.childCount;
        for (int i = 0; i < count; i++)
        {
            result = _trans.GetChild(i);
            go = findChild(result, _child_name);
            if (go != null)
            {
                return go;
            }
        }

        return null;
    }

    /// <summary>
    /// 循环查找节点
    /// </summary>
    /// <param name="check"></param>
    /// <param name="name"></param>
    /// <param name="_list"></param>
    public static  List<GameObject> LoopFindChilds(Transform check, string name, ref List<GameObject> _list)
    {
        // GetComponentsInChildren includes check itself and skips inactive objects. Matches are
        // appended, so the caller's list must exist, and it is not cleared first.
        foreach (Transform findtrans in check.GetComponentsInChildren<Transform>())
        {
            if (findtrans.name == name)
            {
                GameObject go = findtrans.gameObject;
                _list.Add(go);
            }
        }

        return _list;

    }

    /// <summary>
    /// 递归查找名字相同节点列表
    /// </summary>
    /// <param name="_trans"></param>
    /// <param name="_child_name"></param>
    /// <param name="_list"></param>
    public static List<GameObject> findChildAlls(Transform _trans,string _child_name,ref List<GameObject> _list)
    {
        // Adds the direct children of the first node named _child_name, not the node itself. A
        // null list comes back as null, and a missing node leaves the list unchanged.
        if(_list != null)
        {
            GameObject go = findChild(_trans,_child_name);
            if (go != null)
            {
                for (int i = 0; i < go.transform.childCount; i++) { _list.Add(go.transform.GetChild(i).gameObject); }
            }
        }
        return _list;
    }

    /// <summary>
    /// 递归查找具有某个组件的节点
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="_trans"></param>
    /// <param name="_child_name"></param>
    /// <returns></returns>
    public static T findChildComponent<T>(Transform _trans, string _child_name) where T : Component
    {
        GameObject go = findChild(_trans, _child_name);
        if (go != null)
        {
            return go.GetComponent<T>();
        }
        return null;
    }

    /// <summary>
    /// 类型转换int
    /// </summary>
    /// <param name="_data"></param>
    /// <returns></returns>
    public static int toInt(string _data)
    {
        // Null and empty strings give 0. Any other text goes to Convert: "42" gives 42, "abc"
        // throws a FormatException, and out-of-range values throw an OverflowException.
        if(_data != null && _data.CompareTo("") > 0)
        {
            return Convert.ToInt32(_data);
        }
        return 0;
    }

    public static uint toUInt(string _data) {
        if (_data != null && _data.CompareTo("") > 0)
        {
            // A negative value such as "-1" throws an OverflowException here.
            return Convert.ToUInt32(_data);
        }
        return 0;
    }

    public static short toShort(string _data)
    {
        if (_data != null && _data.CompareTo("") > 0)
        {
            return Convert.ToInt16(_data);
        }
        return 0;
    }

    public static ushort toUShort(string _data)
    {
        if (_data != null && _data.CompareTo("") > 0)
        {
            return Convert.ToUInt16(_data);
        }
        return 0;
    }

    public static float toFloat(string _data) {
        if (_data != null && _data.CompareTo("") > 0)
        {
            // The invariant culture makes "1.5" parse as 1.5 on any device locale; toString(float)
            // formats with the current culture instead.
            return (float)Convert.ToDouble(_data, System.Globalization.CultureInfo.InvariantCulture);
        }
        return 0;
    }

    public static string toString(string _data) {
        if (_data != null && _data.CompareTo("") > 0)
        {
            return _data;
        }
        return "";
    }

    public static string toString(int _value) {
        return _value.ToString();
    }

    public static string toString(uint _value) {
        return _value.ToString();
    }

    public static string toString(short _value) {
        return _value.ToString();
    }

    public static string toString(ushort _value) {
        return _value.ToString();
    }
    public static string toString(float _value) {
        return _value.ToString();
    }

    public static string toString(double _value) {
        return _value.ToString();
    }

    //bool转换int
    public static int toInt(bool value) {
        if (value)
        {
            return 1;
        }
        return 0;
    }

    //int转换bool
    public static bool toBool(int value) {
        // Only exactly 1 maps to true, so 2 or -1 give false.
        if (value == 1)
        {
            return true;
        }
        return false;
    }

    public static bool toBool(string value) {
        // Case-sensitive: only "true" matches, so "True" gives false. toString(bool) writes the
        // lowercase form that this reads back.
        if (value == "true") {
            return true;
        }
        return false;
    }

    public static string toString(bool value) {
        if (value)
        {
            return "true";
        }
        return "false";
    }
}
