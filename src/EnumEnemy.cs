/// <summary>Unit types of the flying allies, which are spawned higher up.</summary>
public enum EnumEnemy
{
    Instruct = 29,
    FireCracker = 30,
    Mage = 31
}
