using UnityEngine;

public class MapSpawner : Singleton<MapSpawner>
{
    [SerializeField] private GameObject stonePrefab;

    private bool isMove;

    public Stone CreateStone()
    {
        var stone = Util.Spawn(stonePrefab).GetComponent<Stone>();
        if (isMove)
        {
            stone.SetMove(StoneMoveType.Verticle);
        }
        return stone;
    }

    /// <summary>
    /// Stones given from then on move up and down.
    /// </summary>
    public void SetMove(bool isMove)
    {
        this.isMove = isMove;
    }
}
