/// <summary>
/// Plain record of mission tile fields, each defaulting to -1 until assigned.
/// </summary>
public class MIssionTileInfo
{
	public int _UID = -1;

	public int _AreaNum = -1;

	public int _MapID = -1;

	public int _TypeID = -1;

	public int _Level = -1;
}
