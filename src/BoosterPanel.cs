using UnityEngine;

public class BoosterPanel : MonoBehaviour
{
    public void Redisplay()
    {
        foreach (UseBooterItem item in GetComponentsInChildren<UseBooterItem>())
        {
            item.DisplayBooster();
        }
    }
}
