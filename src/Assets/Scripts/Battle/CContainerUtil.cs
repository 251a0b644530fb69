/*
 * Static pass-through returning the objects GameObject.FindGameObjectsWithTag finds for that tag.
 */
using UnityEngine;

public class CContainerUtil
{
	public static GameObject[] FindGameObjectsWithTag( string tag )
	{
		return GameObject.FindGameObjectsWithTag( tag );
	}
}
