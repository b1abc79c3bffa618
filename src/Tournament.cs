/*
 * JSON-loaded tournament definitions with their groups and unlock flags.
 */
using System.Collections.Generic;

public class Tournament
{
    public string Id { get; set; }
    public string Name { get; set; }
    public List<Group> Groups { get; set; }
    public int RequiredScore { get; set; }
    public string RequiredCup { get; set; }
    public bool IsAvailable { get; set; }
    public bool IsUnlocked { get; set; }
    public bool IsAchieved { get; set; }
}

public class Group
{
    public Group()
    {
        // Teams starts empty and is filled from TeamIds by
        // TournamentManager.GetAllGroupsAndRelatedTeams.
        Teams = new List<Team>();
    }

    public string Name { get; set; }
    public List<string> TeamIds { get; set; }
    public List<Team> Teams { get; set; }
}
