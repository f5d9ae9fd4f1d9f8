/*
 * UI mesh effect that recolours every vertex of a Graphic along one axis. ModifyMesh pulls the
 * triangle stream into a pooled list and hands it to the vertical or horizontal pass chosen by
 * gradientDir. It then rebuilds the mesh from the recoloured list. Each pass first finds how far
 * the vertices extend on its axis. It then maps each vertex to a fraction of that extent, adds the
 * offset value and lerps between the two end colours.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 渐变
/// </summary>
[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
    public Color32 topColor = Color.white;
    public Color32 bottomColor = Color.black;
    public Color32 leftColor = Color.white;
    public Color32 rightColor = Color.black;
    /// <summary>
    /// Offset added to the fraction before lerping; Color32.Lerp clamps the sum to 0..1, so 0.5
    /// makes the upper half entirely topColor.
    /// </summary>
    [Range(-1, 1)]
    public float verticalValue = 0; 
    [Range(-1, 1)]
    public float horizontalValue = 0; 
    public GradientDir gradientDir = GradientDir.Vertical;
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }
        // The list comes from ListPool and is handed back once the mesh has been rebuilt.
        List<UIVertex> vertexList = ListPool<UIVertex>.Get();
        vh.GetUIVertexStream(vertexList);

        int count = vertexList.Count;
        if (count > 0)
        {
            if (gradientDir == GradientDir.Horizontal)
            {
                ApplyHorizontalGradient(vertexList, 0, count);

            }
            else if (gradientDir == GradientDir.Vertical)
            {
                ApplyVerticalGradient(vertexList, 0, count);
            }
        }

        // The stream holds separate triangles, so the mesh is cleared and refilled with
        // AddUIVertexTriangleStream to match GetUIVertexStream's layout; a gradientDir other than
        // the two checked still rebuilds with unchanged colours.
        vh.Clear();
        vh.AddUIVertexTriangleStream(vertexList);
        ListPool<UIVertex>.Release(vertexList);
    }
    /// <summary>
    /// 垂直渐变
    /// </summary>
    void ApplyVerticalGradient(List<UIVertex> vertexList, int start, int end)
    {
        float bottomY = vertexList[0].position.y;
        float topY = vertexList[0].position.y;

        for (int i = start; i < end; i++)
        {
            float y = vertexList[i].position.y;
            if (y > topY)
            {
                topY = y;
            }
            else if (y < bottomY)
            {
                bottomY = y;
            }
        }

        float uiElementHeight = topY - bottomY;

        for (int i = start; i < end; i++)
        {
            UIVertex vertex = vertexList[i];
            // For a quad from y = -50 to 50 with verticalValue 0, a vertex at y = 0 gets t = (0 -
            // -50) / 100 = 0.5, halfway between bottomColor and topColor.
            vertex.color = Color32.Lerp(bottomColor, topColor, (vertex.position.y - bottomY) / uiElementHeight + verticalValue);
            vertexList[i] = vertex;
        }
    }
    /// <summary>
    /// 水平渐变
    /// </summary>
    void ApplyHorizontalGradient(List<UIVertex> vertexList, int start, int end)
    {
        float leftX = vertexList[0].position.x;
        float rightX = vertexList[0].position.x;

        for (int i = start; i < end; i++)
        {
            float x = vertexList[i].position.x;
            if (x > rightX)
            {
                rightX = x;
            }
            else if (x < leftX)
            {
                leftX = x;
            }
        }

        // Width is left minus right, a negative number, which pairs with the non-positive
        // numerator below to keep the fraction in 0..1.
        float uiElementWidth =  leftX - rightX;

        for (int i = start; i < end; i++)
        {
            UIVertex vertex = vertexList[i];
            // For x from -100 to 100, a vertex at x = 100 gets t = 0 (rightColor) and one at x =
            // -100 gets t = -200 / -200 = 1 (leftColor).
            vertex.color = Color32.Lerp(rightColor, leftColor, (vertex.position.x - rightX) / uiElementWidth + horizontalValue);
            vertexList[i] = vertex;
        }
    }
}
