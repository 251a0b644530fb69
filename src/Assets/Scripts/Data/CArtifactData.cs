// an artifact of the game (CDataBase.artifact)
public class CArtifactData
{
	public int id;
	public string effect;		// what CCommon.GetArtifactValue is asked for
	public float value;			// per level
	public int maxLevel;
	public string unit;
	public int iconIdx;
	public int nameTextCode;
	public int descTextCode;
}

// an artifact the player owns (CCommon.artifactList)
public class CArtifact
{
	public int id;
	public int level;
}
