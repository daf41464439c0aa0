/*
 * A serializable entry in DataStore.MoreGames that holds a game's name, link and icon link.
 */
using System;

[Serializable]
public class MoreGameItem
{
    public string GameName = string.Empty;
    public string LinkGame = string.Empty;
    public string LinkIcon = string.Empty;
}
