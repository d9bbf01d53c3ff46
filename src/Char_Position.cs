/*
 * Holds inspector-assigned scene references (camera and character anchors, the UI camera, an
 * animator, random box objects) and publishes the first live copy through the static instance
 * field.
 */
using System.Collections.Generic;
using UnityEngine;

public class Char_Position : MonoBehaviour
{
	public Char_Position()
	{
	}

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	private void OnDestroy()
	{
		// Only the registered copy clears the field, so destroying a duplicate leaves the
		// reference intact.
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

	public static Char_Position instance = null;
}
