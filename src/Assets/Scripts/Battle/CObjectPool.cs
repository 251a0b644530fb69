/*
 * Keeps every copy it makes, listed by prefab. GetObject reuses the first inactive copy,
 * activating it and moving it to pos and rot, or instantiates a new one and records it. A copy
 * becomes reusable once it is deactivated, and destroyed copies are dropped during each scan.
 */
using UnityEngine;
using System.Collections.Generic;

public class CObjectPool : Singleton<CObjectPool>
{
	Dictionary<Object, List<GameObject>> pool = new Dictionary<Object, List<GameObject>>();
	
	public static CObjectPool instance
	{
		get { return Instance; }
	}
	
	// an inactive copy of the prefab made before, or a new one
	public GameObject GetObject( Object prefab, Vector3 pos, Quaternion rot )
	{
		List<GameObject> list;
		if( !pool.TryGetValue( prefab, out list ) )
		{
			list = new List<GameObject>();
			pool[prefab] = list;
		}
		
		GameObject obj = null;
		foreach( GameObject o in list.ToArray() )
		{
			if( o == null )
				list.Remove( o );
			else if( obj == null && !o.activeSelf )
				obj = o;
		}
		
		if( obj == null )
		{
			obj = (GameObject)Instantiate( prefab, pos, rot );
			list.Add( obj );
			return obj;
		}
		
		obj.SetActive( true );
		obj.transform.position = pos;
		obj.transform.rotation = rot;
		return obj;
	}
}
