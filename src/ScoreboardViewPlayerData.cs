using System.Collections.Generic;

/// <summary>
/// One player's row of the scoreboard: name, round scores, total and rank of the player's team.
/// </summary>
public class ScoreboardViewPlayerData
{
    public int playerId;
    public string playerName;
    public List<int> scores;
    public int totalScore;
    public int rank;
}
