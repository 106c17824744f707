// ZombieDamageTable 키 (공격 패턴)
public enum ZOMBIE_DAMAGE
{
	Taskforce = 20,
}
