/*
 * Persistent singleton holding the Tapjoy and Appang ad components; Start removes duplicate
 * instances.
 */
using UnityEngine;

public class AdsManager : Singleton<AdsManager> {

	public TapjoyAds tapjotAds;
	public AppangAds appangAds;

	public void Awake()
	{
	}

	public void Start()
	{
        creaceInstance();
	}

	public void AdsAchievement()
	{
	}
}
