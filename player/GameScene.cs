using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Does what the game's scene does in the engine: makes the root objects that the scripts look up.
/// The game root gets Main last, so its Awake finds the cameras and the canvas already in place.
/// </summary>
public static class GameScene
{
    public static GameObject Build()
    {
        new GameObject("GartaLioCallback").AddComponent<GartaLioCallback>();
        new GameObject("TipControl").AddComponent<TipControl>();
        new GameObject("EventSystem").AddComponent<EventSystem>();

        var root = new GameObject("GameRoot");
        var cameras = new GameObject("Cameras");
        cameras.transform.SetParent(root.transform);
        var mainCamera = new GameObject("MainCamera").AddComponent<Camera>();
        mainCamera.transform.SetParent(cameras.transform);
        var uiCamera = new GameObject("UICamera").AddComponent<Camera>();
        uiCamera.transform.SetParent(cameras.transform);

        var canvasObject = new GameObject("MainCanvas");
        canvasObject.AddComponent<RectTransform>();
        canvasObject.transform.SetParent(root.transform);
        var canvas = canvasObject.AddComponent<Canvas>();
        canvas.worldCamera = uiCamera;
        canvasObject.AddComponent<UnityEngine.UI.GraphicRaycaster>();
        canvasObject.AddComponent<CanvasManager>().setCanvas(canvas);
        foreach (var node in new[] { "RootNode", "TipNode" })
        {
            var child = new GameObject(node);
            child.AddComponent<RectTransform>();
            child.transform.SetParent(canvasObject.transform);
        }

        root.AddComponent<Main>();
        root.AddComponent<Test>();
        return root;
    }
}
