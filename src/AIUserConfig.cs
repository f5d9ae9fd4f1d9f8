using System;
using UnityEngine;

/// <summary>
/// AI邻居配置 Config/AIUserConfig
/// </summary>
[Serializable]
public class AIUserConfig
{
    [SerializeField]
    public int Id;
    [SerializeField]
    public string Name;
    // 头像 UIIcon/HeadIcon/
    [SerializeField]
    public string ResPicture;
    // 公告板内容
    [SerializeField]
    public string BoardContent;
}
