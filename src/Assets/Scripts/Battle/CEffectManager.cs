/*
 * Spawns an effect prefab at a position through the shared instance, parents it, sets its scale
 * relative to that parent, and destroys it after the given seconds.
 */
using UnityEngine;

public class CEffectManager : Singleton<CEffectManager>
{
	public static CEffectManager instance
	{
		get { return Instance; }
	}
	
	// effect prefabs are Resources "effect/eftPrefab_<name>", shown for time seconds
	public void CreateEffect( enumEffect effect, Vector3 pos, Vector3 scale, float time, Transform parent = null )
	{
		GameObject obj = (GameObject)Instantiate( Resources.Load( "effect/eftPrefab_" + effect ), pos, Quaternion.identity );
		obj.transform.parent = parent;
		obj.transform.localScale = scale;
		
		Destroy( obj, time );
	}
}
