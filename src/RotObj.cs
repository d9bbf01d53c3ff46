/*
 * Rotates the object around the up axis while the mouse drags it horizontally.
 */
using UnityEngine;

// 테스트를 위한 회전 스크립트
public class RotObj : MonoBehaviour
{
	float rotSpeed = 500f;
	
	void OnMouseDrag()
	{
		float rotX = 0;
		rotSpeed = 250f;
        rotX = Input.GetAxis("Mouse X") * rotSpeed * Mathf.Deg2Rad * Time.deltaTime;
		
		transform.RotateAround(Vector3.up, -rotX);
	}
}
