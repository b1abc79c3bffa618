/*
 * Mutable team state loaded from JSON and updated as matches are settled.
 */
using UnityEngine;
using UnityEngine.UI;

public class Team
{
    public string Name { get; set; }
    public string Id { get; set; }
    public string Group { get; set; }
    public int Level { get; set; }
    public int GroupPointCount { get; set; }
    public int WinCount { get; set; }
    public int LoseCount { get; set; }

    public bool IsQualified { get; set; }

    public bool IsKickedOut { get; set; }

    public bool IsAllStar { get; set; }

    /// <summary>
    /// Clears wins and qualification only; group points and losses stay, and knockout qualification
    /// later counts WinCount == 1.
    /// </summary>
    public void Reset()
    {
        WinCount = 0;
        IsQualified = false;
    }
}
