/// <summary>
/// Serializable, so GameManager.currentDifficult can be edited in the Inspector.
/// </summary>
[System.Serializable]
public class Difficult
{
    public string difficultNameKey;
}
