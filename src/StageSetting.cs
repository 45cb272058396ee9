/// <summary>
/// One campaign stage: how many enemies each platform gets and which platform prefabs it is built from.
/// </summary>
[System.Serializable]
public class StageSetting
{
    public int numberOfEnemiesPerPlatform = 4;
    public int[] platformIndexes;
}
