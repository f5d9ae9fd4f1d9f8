/*
 * Forwards each frame's Update to the MonoManager stored in m_Manager. While that field is null,
 * Update does nothing.
 */
using UnityEngine;

/// <summary>
/// MonoManager的挂载脚本，每帧调用MonoManager的监听
/// </summary>
public class MonoController : MonoBehaviour
{
    public MonoManager m_Manager;

    private void Update()
    {
        m_Manager?.Update();
    }
}
