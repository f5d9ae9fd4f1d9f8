/*
 * Declares an empty subclass of UIBase that adds no members.
 */
using UnityEngine;

public class UIItemBase : UIBase
{
}
