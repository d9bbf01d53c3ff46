using UnityEngine;

public static class GameObjectEx
{
	public static void setLayer(this GameObject self, int layer, bool includeChildren = true)
	{
		self.layer = layer;
		if (includeChildren)
		{
			// The true argument includes inactive children. The result also contains self, so the
			// root layer is set twice.
			Transform[] componentsInChildren = self.transform.GetComponentsInChildren<Transform>(true);
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				componentsInChildren[i].gameObject.layer = layer;
			}
		}
	}

	/// <summary>
	/// SetActive that skips the call when the object is already in that state.
	/// </summary>
	public static void SetActiveYGK(this GameObject self, bool active)
	{
		if (self.activeSelf != active)
		{
			self.SetActive(active);
		}
	}
}
