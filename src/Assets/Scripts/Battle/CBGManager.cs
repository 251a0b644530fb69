/*
 * Keeps one background: each SetBG destroys the previous copy, then instantiates the prefab loaded
 * from that path.
 */
using UnityEngine;

public class CBGManager : Singleton<CBGManager>
{
	GameObject bg;
	
	public static CBGManager instance
	{
		get { return Instance; }
	}
	
	public void SetBG( string path )
	{
		if( bg != null )
			Destroy( bg );
		
		bg = (GameObject)Instantiate( Resources.Load( path ) );
	}
}
