// an upgrade of CCommon.upgrade, [(int)enumUpgrade]
public class CUpgradeData
{
	public int level;
	public int maxLevel;
	public decimal price;		// gold for the next level

	decimal basePrice;

	public CUpgradeData(int _maxLevel, decimal _price)
	{
		maxLevel = _maxLevel;
		basePrice = _price;

		Setting();
	}

	public void Setting()
	{
		price = basePrice * (level + 1) * (10 + level) / 10;
	}
}
