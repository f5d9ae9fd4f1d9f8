/*
 * Finds MainCanvas by name and walks its transform tree depth first, writing one line for each
 * object. An object whose own active flag is off is skipped together with its whole subtree. When
 * no active MainCanvas is found, the result is an empty string.
 */
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Writes out the visible UI: the active objects under MainCanvas, one a line, indented by depth,
/// with their texts, button and toggle states, images' sprites and fill.
/// </summary>
public static class ScreenText
{
    public static string Describe()
    {
        var canvas = GameObject.Find("MainCanvas");
        var text = new StringBuilder();
        if (canvas != null)
        {
            Write(canvas.transform, 0, text);
        }
        return text.ToString();
    }

    private static void Write(Transform node, int depth, StringBuilder text)
    {
        // Returning here, before the children are visited, prunes the entire subtree under an
        // inactive object.
        if (!node.gameObject.activeSelf)
        {
            return;
        }
        // Indentation is two spaces per level, so a child of RootNode, at depth 2, starts with
        // four spaces.
        text.Append(' ', depth * 2).Append(node.name);
        var label = node.GetComponent<Text>();
        if (label != null)
        {
            text.Append(" \"").Append(label.text).Append('"');
        }
        var button = node.GetComponent<Button>();
        if (button != null)
        {
            text.Append(button.interactable ? " [button]" : " [button, locked]");
        }
        var toggle = node.GetComponent<Toggle>();
        if (toggle != null)
        {
            text.Append(toggle.isOn ? " [on]" : " [off]");
        }
        var image = node.GetComponent<Image>();
        if (image != null)
        {
            if (image.sprite != null)
            {
                text.Append(" <").Append(image.sprite.name).Append('>');
            }
            // Fill is written only when it is below 1. For example, 0.5 is written as " fill
            // 0.50".
            if (image.fillAmount < 1f)
            {
                text.Append(" fill ").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            }
        }
        text.Append('\n');
        for (int i = 0; i < node.childCount; i++)
        {
            Write(node.GetChild(i), depth + 1, text);
        }
    }
}
