/// <summary>
/// One leaderboard entry: a player's id, score and rank.
/// </summary>
public class CGameCenterScore
{
	public string playerId;
	public long score;
	public int rank;
}
