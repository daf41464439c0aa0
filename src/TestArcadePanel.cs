/*
 * A test panel that fills a dropdown with levels 1 to LevelNumber; clicking its button sets
 * MapGame's current level to the chosen one and loads it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class TestArcadePanel : MonoBehaviour
{
    [SerializeField]
    private Dropdown dropDown;
    [SerializeField]
    private Button testButton;
    [SerializeField]
    private List<Dropdown.OptionData> datas = new List<Dropdown.OptionData>();
    [SerializeField]
    private int LevelNumber = 25;
    /// <summary>
    /// Starts at 1 to match the first generated option, so clicking before changing the selection
    /// loads level 1.
    /// </summary>
    private int level = 1;

    // Use this for initialization
    private void Awake()
    {
        testButton.onClick.AddListener(OnTestButtonClicked);
        // Appends to any entries already serialized in datas; with the default 25 it adds labels 1
        // through 25.
        for (int i = 0; i < LevelNumber; i++)
        {
            Dropdown.OptionData data = new Dropdown.OptionData((i + 1).ToString());
            datas.Add(data);
        }
        dropDown.AddOptions(datas);
        dropDown.onValueChanged.AddListener(OnValueChanged);
    }

    void OnValueChanged(int arg0)
    {
        // The dropdown value is a zero-based index, so index 0 gives level 1 and index 24 gives
        // level 25.
        level = arg0 + 1;
        Debug.Log("Level : " + level);
    }

    void OnTestButtonClicked()
    {
        Singleton<MapGame>.Instance.CurentLevel.Value = level;
        Singleton<MapGame>.Instance.LoadLevel(false);
    }
}
