using System;

[Serializable]
public class GameJsonItem
{
    public string GameName = string.Empty;
    public string LinkGame = string.Empty;
    public string LinkIcon = string.Empty;
}
