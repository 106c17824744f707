/// <summary>
/// Plain record of dispatch fields, each defaulting to -1 until filled.
/// </summary>
public class DispatchInfo
{
	public int _UID = -1;

	public long _CTime = -1L;

	public int _DTime = -1;

	public int _SquadID = -1;

	public int _ResultID = -1;

	public int _Level = -1;
}
