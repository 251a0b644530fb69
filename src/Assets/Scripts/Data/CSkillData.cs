// a skill of CCommon.skill, [(int)enumSkillType - 1]; level 0: not learned yet
public class CSkillData
{
	public int level;
	public int maxLevel;
	public decimal value;		// damage of the skill
	public float coolTime;
	public float coolTimeMax;
	public decimal levelCost;	// gold for the next level

	decimal baseValue;
	float baseCoolTime;
	decimal baseCost;

	public CSkillData(int _level, int _maxLevel, decimal _value, float _coolTime, decimal _cost)
	{
		level = _level;
		maxLevel = _maxLevel;
		baseValue = _value;
		baseCoolTime = _coolTime;
		baseCost = _cost;

		Setting();
	}

	public void Setting()
	{
		int lv = level > 1 ? level : 1;

		value = baseValue * lv * (10 + lv) / 10;
		coolTimeMax = baseCoolTime - 0.5f * lv;
		if (coolTimeMax < baseCoolTime / 2) coolTimeMax = baseCoolTime / 2;
		levelCost = baseCost * (level + 1) * (10 + level) / 10;
	}
}
