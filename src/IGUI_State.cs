/*
 * Contract for a GUI state: lifecycle calls, activity toggle and a completion query.
 */
using UnityEngine;

public interface IGUI_State
{
	bool	isWorkDone();	
	void	Start();
	void	Update();
	void	OnGUI();
	void	Exit();
	void	SetActive(bool active);
}
