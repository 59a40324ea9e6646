/// <summary>
/// Serializable tally of front and back flips, air time and score.
/// </summary>
[System.Serializable]
public class JumpStats {
    public int frontflips;
    public int backflips;
    public float airTime;
    public int score;
}
