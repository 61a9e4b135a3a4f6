using UnityEngine;

/// <summary>
/// Interface is used for tabbed buttons - 
/// if tabbed container(page) notified tab manager that new page is selected, 
/// all the buttons are notified with this interface with OnTabButtonDeselectedEvent() method call.
/// </summary>
public interface ITabButtonEventListener
{
	/// <summary>
	/// Called when the tabbed button is selected.
	/// </summary>
	void OnTabButtonSelectedEvent();
	
	/// <summary>
	/// Called when the tabbed button is deselected. 
	/// You need to un-highlight the passed button.
	/// </summary>
	void OnTabButtonDeselectedEvent();
}
