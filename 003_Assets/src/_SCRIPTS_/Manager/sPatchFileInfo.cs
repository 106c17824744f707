// 패치 파일 하나 (Zombie.patchList, 키 = 해시)
public struct sPatchFileInfo
{
	public string fileName;
	public string fileUrl;
}
