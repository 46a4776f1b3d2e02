/*
 * Keeps each team's score for every round as a list, where round n sits at index n - 1. SetupRound
 * appends a zero for each team at the start of a round, SetScore overwrites it, and the getters
 * sum or rank the lists. GetScores creates an empty list for a team on first use, so lookups
 * through it leave the team in the dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using LanvaTia.TrickBasedCardGame;
using UnityEngine;

public class RoundScore : Object
{
    public Dictionary<Team, List<int>> teamScores = new Dictionary<Team, List<int>>();
    
    public void SetupRound(CardGameManager game)
    {
        foreach (Team scoreTeam in game.Teams)
        {
            GetScores(scoreTeam).Add(0);
        }
    }

    public void SetScore(Team team,int roundNum, int score)
    {
        var scores = GetScores(team);
        // SetupRound must have run for that round first. Example: after three SetupRound calls the
        // list has three entries and round 3 writes index 2; a larger round number throws.
        scores[roundNum -1] = score;
    }

    public int GetCurrentRoundScore(Team team,CardGameManager game)
    {
        return GetScore(team, game.RoundNumber);
    }
    
    public int GetScore(Team team,int roundNum)
    {
        return GetScores(team)[roundNum-1];
    }

    public List<int> GetScores(Team team)
    {
        if (!teamScores.ContainsKey(team))
        {
            teamScores.Add(team,new List<int>());
        }
        return teamScores[team];
    }
    
    public int GetTotalScore(Team team)
    {
        return GetScores(team).Sum();
    }
    public Dictionary<Team, int> GetTeamTotalScore()
    {
        Dictionary<Team, int> teamTotalScores = new Dictionary<Team, int>();
        foreach (Team scoreTeam in teamScores.Keys)
        {
            teamTotalScores.Add(scoreTeam, GetTotalScore(scoreTeam));
        }

        return teamTotalScores;
    }

    /// <summary>
    /// Teams with the same total share a rank. Example: totals A 30, B 50, C 30 give the distinct
    /// totals 50 and 30, so B is 0 and A and C are both 1. A team with no entry gives -1.
    /// </summary>
    public int GetRank(Team team)
    {
        var ranks = teamScores.GroupBy(n=>
            GetTotalScore(n.Key)
            ,pair => pair.Key);

        var values = ranks
            .Select(g => g.Key)
            .OrderByDescending(o=>o)
            .ToList();
        
        foreach (var rank in ranks)
        {
            if (rank.Contains(team))
            {
                return values.IndexOf(rank.Key);
            }
        }

        return -1;
    }
}
