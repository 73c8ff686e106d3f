/// <summary>
/// One leaderboard row, a player's name and score, marked serializable.
/// </summary>
[System.Serializable]
public class User
{
    public string name;
    public float score;
}
