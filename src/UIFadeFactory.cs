using System;
using UnityEngine;

public class UIFadeFactory : Singleton<UIFadeFactory>
{
    [SerializeField] private GameObject headShotPrefab;
    [SerializeField] private GameObject moveCoinPrefab;

    /// <summary>
    /// The HUD's gold counter; its position is a screen point.
    /// </summary>
    [SerializeField] private Transform goldTarget;

    public void MakeHeadShoot(BaseUnit unit)
    {
        var headShot = Util.Spawn(headShotPrefab).GetComponent<HeadShotUI>();
        BodyElement head = Array.Find(unit.GetComponentsInChildren<BodyElement>(), element => element.BodyType == BodyType.HEADSHOT);
        headShot.transform.position = head.transform.position;
        headShot.ShowEffect();
    }

    /// <summary>
    /// The coins fly from the unit to the gold counter and are added to the gold when they arrive.
    /// </summary>
    public void MakeMoveCoin(int coin, BaseUnit unit)
    {
        var moveCoin = Util.Spawn(moveCoinPrefab).GetComponent<MoveCoin>();
        moveCoin.transform.position = unit.hipTranforms.position;
        moveCoin.SetCoin(coin).StartMoveTo(goldTarget).OnCompletion(delegate
        {
            Game.Gold += coin;
        });
    }
}
