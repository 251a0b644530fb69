using UnityEngine;

public class CItemManager : Singleton<CItemManager>
{
	public static CItemManager instance
	{
		get { return Instance; }
	}
	
	// a killed monster's gold goes to the player
	public void CreateGold( Vector3 pos, decimal amount )
	{
		CCommon.curGold += amount;
	}
	
	public void CreateGem( Vector3 pos )
	{
		CCommon.curGem++;
		CCommon.Save();
	}
	
	// the gold of one gold purchase: grows by ten million for every ten stages with stars
	public decimal CalcBuyGoldData()
	{
		int cnt = 0;
		for( int i=0; i<200; i++ )
		{
			for( int d=0; d<3; d++ )
			{
				if( CCommon.starCollect[d,i] > 0 )
					cnt++;
			}
		}
		
		return 10000000 + (cnt/10)*10000000;
	}
	
	public void BuyGold()
	{
		CCommon.curGold += CalcBuyGoldData();
		CCommon.Save();
	}
	
	public void BuyGem( int n )
	{
		CCommon.curGem += n;
	}
}
