// what a hit carries: SendMessage("SetDamage" / "SetDamageByBullet" / "Frozen" / "Tornado" / "Slow", data)
public class CDamageData
{
	public decimal level;
	public decimal damage;
	public float direction;
}
