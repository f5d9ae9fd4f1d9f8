/*
 * Spins the lucky wheel. StartLuckDraw sets a stop angle from TurnTableDataManager's play id, and
 * Update then turns the transform clockwise at a speed that eases toward 100. Once RotateTime has
 * passed, the wheel snaps to the target when within 6 degrees. Half a second later it reduces the
 * turntable count, passes the remaining count to the finish callback and opens GetGoodsPanel.
 */
using UnityEngine;
using UnityEngine.Events;
using System;


public class RotationTest : MonoBehaviour
{
    private Transform _rotateTrans;
    private float _rotateSpeed = 2;
    private bool _isStartRotate;
    private Quaternion _targetAngles = Quaternion.identity;
    private float _startTime;
    private float _curTime;
    private UnityAction<int> _FinishCallback;

    public float Speed = 1000f;
    public float RotateTime = 1.6f;

    /// <summary>
    /// Six stop angles 60 degrees apart, filled in Start.
    /// </summary>
    private float[] TargetPos = new float[6];

    private int index;
    private GameObject CloseBT;
    private UnityEngine.UI.Button PanelBT;

    void Start()
    {
        _rotateTrans = GetComponent<Transform>();
        TargetPos[0] = 0;
        TargetPos[1] = 60;
        TargetPos[2] = 120;
        TargetPos[3] = 180;
        TargetPos[4] = 240;
        TargetPos[5] = 300;
    }

    void Update()
    {
        // The Y key starts a spin to a random slot with no finish callback. It keeps the current
        // Speed, and the spin still reduces the count and opens the result panel.
        if (Input.GetKeyDown(KeyCode.Y))
        {
            _FinishCallback = null;
            _isStartRotate = true;
            _startTime = 0;
            index = UnityEngine.Random.Range(0, TargetPos.Length);
            _targetAngles = Quaternion.Euler(0, 0, TargetPos[index]);
        }
        if (_isStartRotate)
        {
            _startTime += Time.deltaTime;
            _rotateTrans.Rotate(new Vector3(0f, 0f, -1f) * Speed * Time.deltaTime);
            // Speed moves toward 100 by a deltaTime fraction each frame; at 30 fps the first frame
            // gives 1000 + (100 − 1000) × 0.033 ≈ 970.
            Speed = Mathf.Lerp(Speed, 100, 1f * Time.deltaTime);
            if (_startTime >= RotateTime)
            {
                // This is checked only after RotateTime, so every spin lasts at least that long;
                // the snap covers the last few degrees.
                if (Quaternion.Angle(_rotateTrans.rotation, _targetAngles) < 6)
                {
                    _rotateTrans.rotation = _targetAngles;
                    _isStartRotate = false;
                    Utils.Delay(this, 0.5f, () =>
                    {
                        SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.ReduceTurntableCount(1);
                        _FinishCallback?.Invoke(SingletonBase<DataManager>.Instance.PlayerData.GetInteractionData.TurntableCount);

                        (SingletonBase<UIManager>.Instance.OpenPanel<GetGoodsPanel>(3) as GetGoodsPanel).InitWinLuckDrawInfo();

                        // The close button and panel button were disabled when the spin began and
                        // are only turned back on here; a Y spin before any draw has cached none.
                        if (CloseBT != null) CloseBT.SetActive(true);
                        if (PanelBT != null) PanelBT.interactable = true;
                       
                    });
                }
            }
        }
    }
    /// <summary>
    /// buttons must hold the close button at index 0 and the panel button at index 1; they are cached
    /// on the first call and later arrays are ignored.
    /// </summary>
    public void StartLuckDraw(UnityAction<int> finishCallback = null, UnityEngine.UI.Button[] buttons = null)
    {
        _FinishCallback = finishCallback;
        _isStartRotate = true;
        _startTime = 0;
        Speed = 1000f;
        // Play ids start at 1, so id 3 maps to TargetPos[2], which is 120 degrees; ids outside 1
        // to 6 fall outside the array.
        index = SingletonBase<TurnTableDataManager>.Instance.GetPlayID() - 1;
        _targetAngles = Quaternion.Euler(0, 0, TargetPos[index]);
        if (CloseBT == null)
        {
            CloseBT = buttons[0].gameObject;
        }
        if (PanelBT == null)
        {
            PanelBT = buttons[1];
        }
    }
}
