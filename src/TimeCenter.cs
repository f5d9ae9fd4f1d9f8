using System;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

/// <summary>
/// 时间控制系统
/// </summary>
public class TimeCenter : SingletonBase<TimeCenter> {

    /// <summary>
    /// 任务池
    /// </summary>
    private Dictionary<int, TimeData> m_TimeDataDic;
    /// <summary>
    /// 移除集合
    /// </summary>
    private Queue<TimeData> m_ReleaseQueue;
    /// <summary>
    /// 单个数据
    /// </summary>
    private TimeData m_TimeData, m_TempData;
    /// <summary>
    /// 是否展示
    /// </summary>
    private bool m_ShowTimeData;
    /// <summary>
    /// 任务ID
    /// </summary>
    private int m_TimeID;
    /// <summary>
    /// 任务池
    /// </summary>
    private readonly ObjectPool<TimeData> m_TimeDataPool = new ObjectPool<TimeData>(null, null);

    /// <summary>
    /// TimeID starts at 1, so -1 can never be a real id. RemoveTimeEvent(UnityAction) relies on
    /// that.
    /// </summary>
    public TimeCenter() {
        m_TimeID = 1;
        // 调试数据
        m_ShowTimeData = false;
        // 添加update
        SingletonBase<MonoManager>.Instance.AddUpdateListener(Update);
        // 初始化
        m_TimeDataDic = new Dictionary<int, TimeData>();
        m_ReleaseQueue = new Queue<TimeData>();
    }

    ~TimeCenter() {
        SingletonBase<MonoManager>.Instance.RemoveUpdateListener(Update);
    }

    private void Update() {
        ExecuteTimeTask();
    }

    /// <summary>
    /// 任务执行函数 在调用的任务中判断Mono是否为空
    /// </summary>
    private void ExecuteTimeTask() {
        if (m_TimeDataDic.Count <= 0)
            return;
        //时间任务遍历
        foreach (var timeKey in m_TimeDataDic.Keys) {
            m_TimeData = m_TimeDataDic[timeKey];
            // TimeSpeed scales the frame time. At speed 2, a 10 s target finishes after 5 real
            // seconds.
            m_TimeData.CurrentTime += Time.deltaTime * m_TimeData.TimeSpeed;
            if (m_ShowTimeData)
                Debug.Log($"时间任务ID:{m_TimeData.TimeID}  当前时间:{m_TimeData.CurrentTime}  目标时间:{m_TimeData.TargetTime}");
            if (m_TimeData.CurrentTime >= m_TimeData.TargetTime) {
                m_ReleaseQueue.Enqueue(m_TimeData);
            }
        }
        //移除任务处理
        while (m_ReleaseQueue.Count > 0) {
            m_TempData = m_ReleaseQueue.Dequeue();
            try {
                // A callback whose Target is null, for example a static method, is skipped, but
                // the run still counts, so the task ends after its loops.
                m_TempData.LoopCount--;
                if (m_TempData.Callback != null && m_TempData.Callback.Target != null) {
                    m_TempData.Callback();
                }
            }
            catch (Exception e) {
                Debug.LogError("TimeCenter Error: " + e);
            }
            // When the loops are used up, the task goes back to the pool. Otherwise it restarts
            // from zero, and any overshoot past the target is dropped.
            if (m_TempData.LoopCount <= m_TempData.LoopMin) {
                RemoveTimeEvent(m_TempData.TimeID);
            }
            else {
                m_TempData.CurrentTime = 0f;
            }
        }
    }
    /// <summary>
    /// 添加时间任务
    /// </summary>
    /// <param name="targetTime">时间</param>
    /// <param name="callback">回调</param>
    /// <param name="loopCount">循环次数</param>
    /// <param name="loopMin">最小循环次数</param>
    /// <param name="timeSpeed">时间速率</param>
    public int AddTimeEvent(float targetTime, UnityAction callback = null, int loopCount = 1, int loopMin = 0, float timeSpeed = 1) {
        m_TimeData = m_TimeDataPool.Get();
        // After the id wraps, a still-live task with the same id makes the Add below throw. The
        // duplicate is only logged first.
        if (m_TimeID >= int.MaxValue)
            m_TimeID = 1;

        m_TimeData.TimeID = m_TimeID++;
        m_TimeData.LoopMin = loopMin;
        // Same loopMin offset as in TimeTask: the number of runs equals loopCount.
        m_TimeData.LoopCount = loopMin + loopCount;
        m_TimeData.CurrentTime = 0f;
        m_TimeData.TargetTime = targetTime;
        m_TimeData.TimeSpeed = timeSpeed;
        m_TimeData.Callback = callback;
        if (m_TimeDataDic.ContainsKey(m_TimeData.TimeID)) Debug.LogError("错误");
        m_TimeDataDic.Add(m_TimeData.TimeID, m_TimeData);
        return m_TimeData.TimeID;
    }
    /// <summary>
    /// 添加一组事件
    /// </summary>
    /// <param name="timeTasks">时间任务参数 为一个结构体</param>
    /// <returns></returns>
    public int[] AddTimeEvents(params TimeTask[] timeTasks) {
        var ids = new int[timeTasks.Length];
        for (int i = 0; i < timeTasks.Length; i++) {
            ids[i] = AddTimeEvent(timeTasks[i].TargetTime, timeTasks[i].Callback, timeTasks[i].LoopCount, timeTasks[i].LoopMin, timeTasks[i].TimeSpeed);
        }
        return ids;
    }
    /// <summary>
    /// 获取时间已运转的时间
    /// </summary>
    /// <param name="timeID"></param>
    /// <returns></returns>
    public float GetCurrentTime(int timeID) {
        m_TimeData = GetTimeData(timeID);
        return m_TimeData == null ? -1f : m_TimeData.CurrentTime;
    }
    /// <summary>
    /// 获取循环执行的次数
    /// </summary>
    /// <param name="timeID"></param>
    /// <returns></returns>
    public int GetLoopCount(int timeID) {
        return !HasTask(timeID) ? -1 : GetTimeData(timeID).LoopCount;
    }
    /// <summary>
    /// 获取时间任务所配置的目标时间
    /// </summary>
    /// <param name="timeID"></param>
    /// <returns></returns>
    public float GetTargetTime(int timeID) {
        m_TimeData = GetTimeData(timeID);
        return m_TimeData == null ? -1f : m_TimeData.TargetTime;
    }
    /// <summary>
    /// 获取剩余时间
    /// </summary>
    /// <param name="timeID"></param>
    /// <returns></returns>
    public float GetRemainingTime(int timeID) {
        if (!HasTask(timeID))
            return -1;
        m_TimeData = GetTimeData(timeID);
        return m_TimeData.TargetTime - m_TimeData.CurrentTime;
    }
    /// <summary>
    /// 获取剩余时间 取整
    /// </summary>
    /// <param name="timeID"></param>
    /// <returns></returns>
    public int GetRemainingTimeToInt(int timeID) {
        // An unknown id gives -1. A task past its target can give a negative value.
        return Mathf.RoundToInt(GetRemainingTime(timeID));
    }
    /// <summary>
    /// 获取当前时间及目标时间 
    /// </summary>
    /// <param name="timeID"></param>
    /// <returns>freezeTime</returns>

    public FreezeTime GetCurAndTarTime(int timeID) {
        return new FreezeTime(GetCurrentTime(timeID), GetTargetTime(timeID));
    }
    /// <summary>
    /// 获取任务信息
    /// </summary>
    /// <param name="timeID"></param>
    /// <returns></returns>
    private TimeData GetTimeData(int timeID) {
        if (!m_TimeDataDic.ContainsKey(timeID)) {
            Debug.LogWarning("没有该时间任务: " + timeID);
            return null;
        }
        return m_TimeDataDic[timeID];
    }
    /// <summary>
    /// 时间加速度
    /// </summary>
    /// <param name="timeID"></param>
    /// <param name="timeSpeed"></param>
    /// <returns></returns>
    public bool TimeAcceleration(int timeID, float timeSpeed) {
        m_TimeData = GetTimeData(timeID);
        if (m_TimeData == null)
            return false;
        m_TimeData.TimeSpeed = timeSpeed;
        return true;
    }
    /// <summary>
    /// 增加当前时长
    /// </summary>
    /// <param name="timeID"></param>
    /// <param name="timeValue"></param>
    /// <returns></returns>
    public bool AddCurrentTime(int timeID, float timeValue) {
        m_TimeData = GetTimeData(timeID);
        if (m_TimeData == null) {
            return false;
        }

        // Can push CurrentTime past TargetTime. The task then fires on the next Update, not at
        // once.
        m_TimeData.CurrentTime += timeValue;
        return true;
    }
    /// <summary>
    /// 修改目标时间
    /// </summary>
    /// <param name="timeID"></param>
    /// <param name="timeValue"></param>
    /// <returns></returns>
    public bool AddTargetTime(int timeID, float timeValue) {
        if (!HasTask(timeID))
            return false;
        GetTimeData(timeID).TargetTime += timeValue;
        return true;
    }
    /// <summary>
    /// 删除时间任务
    /// </summary>
    /// <param name="timeID"></param>
    /// <returns></returns>
    public bool RemoveTimeEvent(int timeID) {
        if (!HasTask(timeID))
            return false;
        ReleaseTimeData(m_TimeDataDic[timeID]);
        return true;
    }
    /// <summary>
    /// 是否含有任务
    /// </summary>
    /// <param name="timeID"></param>
    /// <returns></returns>
    public bool HasTask(int timeID) {
        return m_TimeDataDic.ContainsKey(timeID);
    }
    /// <summary>
    /// 删除时间任务
    /// </summary>
    /// <param name="action">回调</param>
    /// <returns></returns>
    public bool RemoveTimeEvent(UnityAction action) {
        int timeID = -1;
        foreach (var timeData in m_TimeDataDic.Values) {
            if (timeData.Callback == action) {
                timeID = timeData.TimeID;
            }
        }
        if (timeID == -1)
            return false;
        return RemoveTimeEvent(timeID);
    }
    /// <summary>
    /// 释放删除的时间
    /// </summary>
    /// <param name="timeData"></param>
    private void ReleaseTimeData(TimeData timeData) {
        timeData.Callback = null;
        m_TimeDataDic.Remove(timeData.TimeID);
        m_TimeDataPool.Release(timeData);
    }
}
