// Stand-in for Stan's Assets' ImmersiveMode: hiding Android's system bars is only logged.
using UnityEngine;

public class ImmersiveMode : SA_Singleton<ImmersiveMode>
{
	public void EnableImmersiveMode()
	{
		Debug.Log("ImmersiveMode: enabled");
	}
}
