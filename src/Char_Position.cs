using System.Collections.Generic;
using UnityEngine;

// Token: 0x0200001E RID: 30
public class Char_Position : MonoBehaviour
{
	// Token: 0x0600008E RID: 142 RVA: 0x000046D2 File Offset: 0x000028D2
	public Char_Position()
	{
	}

	// Token: 0x0600008F RID: 143 RVA: 0x000046DA File Offset: 0x000028DA
	private void Awake()
	{
		// The first instance to wake wins; later copies in the scene do not replace the static
		// reference.
		if (instance == null)
		{
			instance = this;
		}
	}

	// Token: 0x06000090 RID: 144 RVA: 0x000046EC File Offset: 0x000028EC
	private void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public Transform CameraPos_Team;

	public Transform CameraPos_Shop;

	public Transform CameraPos_Default;

	public Transform PetPos;

	public Transform Pet_Info_Pos;

	public Transform CharPos_Default;

	public Transform CharPos_Team;

	public Transform singleShot_Pos;

	public Transform singleShotCam_Pos;

	public Camera uiCamera;

	public CameraMove LiveWay;

	public Animator global_animator;

	public GameObject mainCam_Pos;

	public Sfx randomBox_show;

	public Animation truck;

	public GameObject top_UI;

	public List<GameObject> random_boxs;

	public GameObject skip_btn;

	// Token: 0x04000054 RID: 84
	public static Char_Position instance = null;
}
