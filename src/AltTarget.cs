/*
 * Empty MonoBehaviour that declares nothing beyond a default constructor.
 */
using UnityEngine;

public class AltTarget : MonoBehaviour
{
	public AltTarget()
	{
	}
}
