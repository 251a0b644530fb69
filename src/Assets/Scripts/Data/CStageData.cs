// one wave of stage mode (CDataBase.GetStageData), or the running dungeon
public class CStageData
{
	public int maxMonster;
	public float monsterCreateDelay;
	public int monsterLevel;
	public int monsterGroup;		// Prefabs/EnemyGroup/N, 0: none

	// towers, type 0: none, 1: archer, 2: cannon
	public int[] playerObjectType = new int[2];
	public float[] playerObjectX = new float[2];
	public int[] monsterObjectType = new int[2];
	public float[] monsterObjectX = new float[2];
	public int[] neuObjectType = new int[2];
	public float[] neuObjectX = new float[2];

	public float stageSize = 1.0f;
	public string bossPrefabName = string.Empty;	// Prefabs/EnemyGroup/Boss/name, empty: no boss
	public string bgPrefabName = "bg_area_1";		// Prefabs/Bg/name
}
