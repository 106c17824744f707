// 패시브 (ZP_Passive): Zombie.Init 이 읽어 두기만 한다
public class PassiveTable : CSVLoader<PassiveTable> {
}
