/*
 * Data types for the TimeCenter scheduler. TimeData is one pooled task whose CurrentTime grows by
 * deltaTime times TimeSpeed until it reaches TargetTime. TimeTask carries the arguments for
 * AddTimeEvents, and FreezeTime pairs a current time with a target time.
 */
using UnityEngine;
using UnityEngine.Events;

public class TimeData {
    public int TimeID;
    public int LoopCount, LoopMin;
    public float TargetTime, CurrentTime;
    public float TimeSpeed;
    public UnityAction Callback;
}
public struct TimeTask {
    public float TargetTime;
    public UnityAction Callback;
    public int LoopCount;
    public int LoopMin;
    public float TimeSpeed;

    /// <summary>
    /// Stores loopMin plus loopCount as LoopCount. For example, loopMin 2 and loopCount 3 give a
    /// LoopCount of 5.
    /// </summary>
    public TimeTask(float targetTime, UnityAction callback = null, int loopCount = 1, int loopMin = 0, float timeSpeed = 1f) {
        TargetTime = targetTime;
        Callback = callback;
        LoopMin = loopMin;
        LoopCount = loopMin + loopCount;
        TimeSpeed = timeSpeed;
    }
}


public struct FreezeTime {
    public float CurrentTime, TargetTime;

    public FreezeTime(float currentTime, float targetTime) {
        CurrentTime = currentTime;
        TargetTime = targetTime;
    }
}
