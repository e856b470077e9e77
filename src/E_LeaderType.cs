/// <summary>
/// Values start at 1, so zero matches no leader type.
/// </summary>
public enum E_LeaderType
{
    Cleric = 1,     //클레릭
    Clown = 2,      //클라운
    Hunter = 3,     //헌터
    Knight = 4,     //나이트
    Magician = 5,   //위저드
    Smith = 6,      //스미스
    Warrior = 7,    //워리어
}
