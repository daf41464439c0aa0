using System.Runtime.CompilerServices;

public class MapGame : Singleton<MapGame>
{
    /// <summary>
    /// The level the one-player game starts at.
    /// </summary>
    public StrongBox<int> CurentLevel = new StrongBox<int>(1);

    public void LoadLevel(bool isNext)
    {
        if (isNext)
        {
            CurentLevel.Value++;
        }
        VScenesManager.LoadScene("Game");
    }
}
