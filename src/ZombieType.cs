/// <summary>
/// 僵尸类型，值 1..11 同时是 BossDescData 的 Id；名字用来拼音效 Id（如 Zombie1Show、Zombie1Attack）
/// </summary>
public enum ZombieType
{
    Zombie1 = 1,
    Zombie2 = 2,
    Zombie3 = 3,
    Zombie4 = 4,
    Zombie5 = 5,
    Zombie6 = 6,
    Zombie7 = 7,
    Zombie8 = 8,
    Zombie9 = 9,
    Zombie10 = 10,
    Zombie11 = 11,
}
