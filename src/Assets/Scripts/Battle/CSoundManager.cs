using UnityEngine;

public class CSoundManager : Singleton<CSoundManager>
{
	public static CSoundManager instance
	{
		get { return Instance; }
	}
	
	// sound prefabs are Resources "Sound/sfxPrefab_<name>", kept for time seconds
	public void Create( enumSound sound, Vector3 pos, float time )
	{
		Destroy( Instantiate( Resources.Load( "Sound/sfxPrefab_" + sound ), pos, Quaternion.identity ), time );
	}
}
