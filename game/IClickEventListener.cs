using UnityEngine;

/// <summary>
/// IClickEventListener - interface for click event, used specially on UITweenedButton
/// </summary>
public interface IClickEventListener
{
    /// <summary>
    /// Invokes when the element is clicked
    /// </summary>
    void OnClickEvent();

    /// <summary>
    /// Invokes when the element is hovered or un-hovered
    /// </summary>
    /// <param name='a_bIsHovered'>
    /// If set to <c>true</c> buton was hovered with mouse/finger touch.
    /// </param>
    void OnHoverEvent(bool a_bIsHovered);

}
