using UnityEngine;

/// <summary>
/// Holds no fields or logic of its own; only its presence on a GameObject can matter.
/// </summary>
public class AltTarget : MonoBehaviour
{
	// Token: 0x06000026 RID: 38 RVA: 0x0000256E File Offset: 0x0000076E
	public AltTarget()
	{
	}
}
