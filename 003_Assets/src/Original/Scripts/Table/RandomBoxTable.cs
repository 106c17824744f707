// 랜덤 상자 (randombox): Zombie.Init 이 읽어 두기만 한다
public class RandomBoxTable : CSVLoader<RandomBoxTable> {
}
