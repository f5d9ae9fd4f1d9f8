/*
 * Tutorial overlay that spotlights one UI image at a time through its material's _Center and
 * _Silder values. Awake queues three steps on a first launch and runs the first. Each step picks a
 * target image and calls Execute with the owning panel's canvas, which centres the hole, sets the
 * radius to reach the canvas corners and moves the finger. Update then shrinks the radius toward
 * the target's size. A click is passed on only if it lands on the target, and that click also runs
 * the next step; when the queue is empty the panel closes itself.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Guide : UIPanelBase, IPointerClickHandler
{
    public Image target;                                   //找到要聚焦的UI模块
    private Queue<UnityEngine.Events.UnityAction> m_GuideQueue;
    /// <summary>
    /// Shared buffer: Execute fills it first with the target's corners, then with the canvas
    /// corners.
    /// </summary>
    private Vector3[] corners = new Vector3[4];                 //创建图中的四个角
    private Material material;                                    //找到相关材料
    /// <summary>
    /// Final hole radius, equal to half the target's diagonal in canvas units.
    /// </summary>
    private float diameter;
    private float current;                             //更改范围大小
    public RectTransform m_Finger;




    private void Awake()
    {
        m_GuideQueue = new Queue<UnityAction>();

        // Steps are queued only when the FirstLogin key is absent or not 1; otherwise the queue
        // stays empty and ExecuteGuide closes the panel at once.
        if (!PlayerPrefs.HasKey("FirstLogin") || PlayerPrefs.GetInt("FirstLogin") != 1)
        {
            m_GuideQueue.Enqueue(Guide1);
            m_GuideQueue.Enqueue(Guide2);
            m_GuideQueue.Enqueue(Guide3);
        }

        ExecuteGuide();
        
        

    }
    private void Execute(Canvas canvas)
    {
        
        target.rectTransform.GetWorldCorners(corners);      //找到要聚焦模块的四角
        // Unity orders the corners bottom-left, top-left, top-right, bottom-right, so corners 0
        // and 2 span the diagonal, and corners 3 and 1 give the width and height used for the
        // centre. A bottom-left corner of (100,200) and a top-right corner of (300,260) give a
        // centre of (200,230).
        diameter = Vector2.Distance(WorldToCanvasPos(canvas, corners[0]), WorldToCanvasPos(canvas, corners[2])) / 2;//两角距离的一半
        float x = corners[0].x + (corners[3].x - corners[0].x) / 2;   //找到x轴的中心点
        float y = corners[0].y + (corners[1].y - corners[0].y) / 2;    //找到y轴的中心点
        Vector3 worldPos = new Vector3(x, y, 0);     //世界中的聚焦坐标
        Vector2 localPos = Vector2.zero;          //本地坐标
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, worldPos, null, out localPos);
        //按钮获取的世界坐标转换成本地坐标
        worldPos = new Vector4(localPos.x, localPos.y, 0, 0);    //世界坐标的本地化
        material = GetComponent<Image>().material;
        material.SetVector("_Center", worldPos);               //进入材质 更改中心坐标
        (canvas.transform as RectTransform).GetWorldCorners(corners);       //画布四个角
        for (int i = 0; i < corners.Length; i++)
        {
            // The starting radius is the distance to the farthest canvas corner, so the hole first
            // uncovers the whole canvas. Each distance is compared with the existing current, so
            // the radius never starts below its previous value.
            current = Mathf.Max(Vector3.Distance(WorldToCanvasPos(canvas, corners[i]), worldPos), current);
            //画布四个角到要聚焦模块中心的最大距离
        }
        material.SetFloat("_Silder", current);                              //更改半径大小
        MoveFinger();
    }

    public void SetTarget(string name)
    {
        var img = GameObject.Find(name).GetComponent<Image>();
        if(img)
        {
            this.target = img;
        }
    }
    float yVelocity;
    private void Update()
    {
        // Eases current toward diameter with a 0.3 second smoothing time, and writes to the
        // material only while the value is still changing.
        float slider = Mathf.SmoothDamp(current, diameter, ref yVelocity, 0.3f);  //滑动速率
        if (!Mathf.Approximately(slider, current))                                     //更换滑动速率
        {
            current = slider;
            material.SetFloat("_Silder", current);                                        //改材质属性的参数
        }
        

    }

    /// <summary>
    /// 世界坐标转换为聚焦父控件坐标
    /// </summary>
    /// <param name="world"></param>
    /// <returns></returns>
    public Vector2 WorldToCanvasPos(Canvas canvas, Vector3 world)                   //坐标转换
    {
        Vector2 localPos = Vector2.zero;
        // A null camera makes the point be read as a screen position.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, world, null, out localPos);
        return localPos;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.pointerClickHandler);
    }
    public void PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function)
        where T : IEventSystemHandler
    {
        var results = ListPool<RaycastResult>.Get();
        EventSystem.current.RaycastAll(data, results);
        for (int i = 0; i < results.Count; i++)
        {
            // Only a hit on the target receives the click and runs the next step; a click anywhere
            // else is swallowed by this overlay.
            if (results[i].gameObject == target.gameObject)
            {
                ExecuteEvents.Execute(results[i].gameObject, data, function);
                ExecuteGuide();
            }
        }
        ListPool<RaycastResult>.Release(results);
    }

    private void ExecuteGuide(){        
        // When no steps are left, the panel closes itself through UIManager using its own type.
        if(m_GuideQueue.Count <= 0)
        {
            SingletonBase<UIManager>.Instance.ClosePanel(this.GetType());
            return;
        }
        m_GuideQueue.Dequeue()?.Invoke();
    }

    private void Guide1()
    {
        target = SingletonBase<UIManager>.Instance.GetScript<MainGamePanel>().transform.Find("Tips/Billboard/BillboardImg").GetComponent<Image>();
        Execute(SingletonBase<UIManager>.Instance.GetScript<MainGamePanel>().GetComponent<Canvas>());
    }

    private void Guide2()
    {

        target = SingletonBase<UIManager>.Instance.GetScript<SeedShopPanel>().transform.Find("BackGround/ShopItem_1/AppleButton").GetComponent<Image>();
        StartCoroutine(AsyncGuide2());
    }
    private IEnumerator AsyncGuide2()
    {
        yield return new WaitForSeconds(0.2f);
        Execute(SingletonBase<UIManager>.Instance.GetScript<SeedShopPanel>().GetComponent<Canvas>());
    }

    private void Guide3()
    {
        target = SingletonBase<UIManager>.Instance.GetScript<MainGamePanel>().transform.Find("ButtonGroup/BottomBar/Watering/BackGround").GetComponent<Image>();
        Execute(SingletonBase<UIManager>.Instance.GetScript<MainGamePanel>().GetComponent<Canvas>());
    }

    public void Guide4()
    {
        // The treasure step is the last, even when Awake queued the first-launch steps.
        m_GuideQueue.Clear();
        // Once this target is clicked, ExecuteGuide finds the cleared queue and closes the panel.
        target = SingletonBase<UIManager>.Instance.GetScript<MainGamePanel>().m_TreasureButton.image;

        Execute(SingletonBase<UIManager>.Instance.GetScript<MainGamePanel>().GetComponent<Canvas>());
    }

    void MoveFinger(){
        Vector2 localPos = Utils.ToScreenPos(target.transform);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(this.transform as RectTransform, localPos, Main.Instance.UICamera, out localPos);
        // The finger ends 10 units right of and 140 units below the target's point in this panel's
        // space, and tweens there over 0.3 seconds.
        localPos.x +=  10;
        localPos.y -=  140;
        DOTweenModuleUI.DOAnchorPos(m_Finger, localPos, 0.3f);
        Debug.Log(Utils.ToScreenPos(target.transform));
    }
}
