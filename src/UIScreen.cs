using UnityEngine;

// Token: 0x02000108 RID: 264
public class UIScreen : MonoBehaviour
{
	// Token: 0x06000786 RID: 1926 RVA: 0x0002ABD2 File Offset: 0x00028DD2
	protected virtual void OnEnable()
	{
		this.ShowScreen();
	}

	// Token: 0x06000787 RID: 1927 RVA: 0x0002ABDA File Offset: 0x00028DDA
	protected virtual void OnDisable()
	{
		this.HideScreen();
	}

	// Token: 0x06000788 RID: 1928 RVA: 0x0002ABE2 File Offset: 0x00028DE2
	public virtual void ShowScreen()
	{
	}

	// Token: 0x06000789 RID: 1929 RVA: 0x0002ABE2 File Offset: 0x00028DE2
	public virtual void HideScreen()
	{
	}
}
