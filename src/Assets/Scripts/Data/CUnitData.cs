// a hero of CCommon.unitList; level 0: not hired yet (its stats show level 1)
public class CUnitData
{
	public enumUnit unitClass;
	public int level;
	public int food;
	public decimal damage;
	public decimal defense;
	public decimal hp;
	public decimal price;		// gold for the next level
	public float speed;
	public float pushFactor;
	public float coolTime;
	public float coolTimeMax = 1.5f;

	int baseFood;
	decimal baseDamage;
	decimal baseDefense;
	decimal baseHp;
	decimal basePrice;

	public CUnitData(enumUnit _unitClass, int _level, int _food, decimal _damage, decimal _defense, decimal _hp, decimal _price, float _speed, float _pushFactor)
	{
		unitClass = _unitClass;
		level = _level;
		baseFood = _food;
		baseDamage = _damage;
		baseDefense = _defense;
		baseHp = _hp;
		basePrice = _price;
		speed = _speed;
		pushFactor = _pushFactor;

		Setting();
	}

	public void Setting()
	{
		// Levels 0 and 1 both give 1; each level after that adds 0.3. For example, level 5 gives
		// 2.2, so a base damage of 10 becomes 22.
		decimal grow = 1m + (level > 1 ? level - 1 : 0) * 0.3m;

		damage = baseDamage * grow;
		defense = baseDefense * grow;
		hp = baseHp * grow;
		// Level 0 costs basePrice; level 2 costs basePrice * 3 * 12 / 10, which is 3.6 times as
		// much.
		price = basePrice * (level + 1) * (10 + level) / 10;
		// Integer division adds one food per 30 levels: level 29 adds 0 and level 30 adds 1.
		food = baseFood + level / 30;
	}
}
