/*
 * Base screen that runs ShowScreen on enable and HideScreen on disable.
 */
using UnityEngine;

public class UIScreen : MonoBehaviour
{
	protected virtual void OnEnable()
	{
		this.ShowScreen();
	}

	protected virtual void OnDisable()
	{
		this.HideScreen();
	}

	public virtual void ShowScreen()
	{
	}

	public virtual void HideScreen()
	{
	}
}
