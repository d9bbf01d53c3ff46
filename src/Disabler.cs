using UnityEngine;

// Token: 0x0200001F RID: 31
public class Disabler : MonoBehaviour
{
	// Token: 0x06000093 RID: 147 RVA: 0x00004704 File Offset: 0x00002904
	public Disabler()
	{
	}

	// Token: 0x06000094 RID: 148 RVA: 0x0000470C File Offset: 0x0000290C
	private void OnEnable()
	{
		// Runs every time this object is enabled, switching off each listed object.
		foreach (GameObject gameObject in disableObjects)
		{
			ParticleSystem component = gameObject.GetComponent<ParticleSystem>();
			if (null != component)
			{
				// Stop and rewind to time zero before hiding, so the effect is not left partway
				// through.
				component.Stop();
				component.time = 0f;
			}
			gameObject.SetActive(false);
		}
	}

	// Token: 0x06000095 RID: 149 RVA: 0x0000475A File Offset: 0x0000295A
	private void Start()
	{
	}

	// Token: 0x06000096 RID: 150 RVA: 0x0000475A File Offset: 0x0000295A
	private void Update()
	{
	}

	// Token: 0x04000056 RID: 86
	public GameObject[] disableObjects;
}
