/*
 * Start subscribes to unit deaths, item pickups and the continue dialog's answer, then makes the
 * player and opens the wave numbered by the map's current level. Each wave reads its enemy count
 * from MapIncreamentHard and puts that many enemies on fresh stones, each shifted by enemySpacing.
 * Enemy deaths add to score and count enemyAlive down, and the last one schedules the next wave
 * after nextWaveDelay. A player death goes through isContinueOffered, either to the continue
 * dialog or to GameOver, which pays gold and stores the high score in PlayerPrefs. Picked-up items
 * and boosters both end in TakeItem.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the one-player game: the player on a stone on the right against waves of enemies on the
/// left. The first death offers a continue; the next ends the game with score and reward.
/// </summary>
public class SingleGame : MonoBehaviour
{
    private const string HighScoreKey = "HighScore";

    /// <summary>
    /// Set in Awake; a second SingleGame in the scene would overwrite it.
    /// </summary>
    public static SingleGame Instance;

    [SerializeField] private GameObject playerPrefab;
    [SerializeField] private GameObject enemyPrefab;
    [SerializeField] private Transform playerPos;
    [SerializeField] private Transform enemyPos;
    /// <summary>
    /// Added once per enemy index: with the default, the third enemy (i = 2) stands 5 left of and 5
    /// above enemyPos.
    /// </summary>
    [SerializeField] private Vector3 enemySpacing = new Vector3(-2.5f, 2.5f, 0);
    [SerializeField] private DragShootController dragController;
    [SerializeField] private float nextWaveDelay = 2f;
    [SerializeField] private int rewardPerKill = 5;

    public Player currentPlayer;
    public Stone currentPlayerStone;

    /// <summary>
    /// The empty delegate lets the event be raised with no subscribers and no null check.
    /// </summary>
    public event Action<int> OnWaveChanged = delegate { };

    private int wave;
    private int score;
    private int enemyAlive;
    /// <summary>
    /// Never reset, so a game grants at most one continue.
    /// </summary>
    private bool isContinueOffered;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        this.RegisterListener(EventID.UnitDead, OnUnitDead);
        this.RegisterListener(EventID.ItemCollected, OnItemCollected);
        SingleGameUI.Instance.continueDialog.OnContinueResult += OnContinueResult;
        CreatePlayer();
        StartWave(Singleton<MapGame>.Instance.CurentLevel.Value);
    }

    public void NotifyWave()
    {
        OnWaveChanged(wave);
    }

    private void StartWave(int newWave)
    {
        wave = newWave;
        // Runs before SpawnEnemies, which reads EnemyNumber from the updated difficulty.
        MapIncreamentHard.Instance.UpdateWithWave(wave);
        OnWaveChanged(wave);
        SingleGameUI.Instance.PlayWaveTextAnimation();
        SpawnEnemies();
    }

    private void SpawnEnemies()
    {
        enemyAlive = MapIncreamentHard.Instance.EnemyNumber;
        for (int i = 0; i < enemyAlive; i++)
        {
            CreateUnit(enemyPrefab, enemyPos.position + enemySpacing * i);
        }
    }

    private void CreatePlayer()
    {
        currentPlayer = (Player)CreateUnit(playerPrefab, playerPos.position);
        // The parent is the stone that CreateUnit attached the unit to through SetUnit.
        currentPlayerStone = currentPlayer.transform.parent.GetComponent<Stone>();
        currentPlayer.SetDrag(dragController);
    }

    private BaseUnit CreateUnit(GameObject prefab, Vector3 position)
    {
        var unit = Instantiate(prefab).GetComponent<BaseUnit>();
        Stone stone = MapSpawner.Instance.CreateStone();
        stone.SetUnit(unit);
        stone.transform.position = position;
        stone.gameObject.SetActive(true);
        unit.GetComponentInChildren<HealthBar>().SetUnit(unit);
        return unit;
    }

    /// <summary>
    /// The payload is true when the player died; any other death is an enemy's kill.
    /// </summary>
    private void OnUnitDead(object obj)
    {
        // The payload must be a boxed bool.
        if ((bool)obj)
        {
            OnPlayerDead();
            return;
        }
        score++;
        enemyAlive--;
        // The test is for exactly zero, so the last kill of a wave starts the delayed next wave
        // once. A wave with no enemies never advances.
        if (enemyAlive == 0)
        {
            StartCoroutine(NextWaveRoutine());
        }
    }

    private IEnumerator NextWaveRoutine()
    {
        yield return new WaitForSeconds(nextWaveDelay);
        StartWave(wave + 1);
    }

    private void OnPlayerDead()
    {
        if (isContinueOffered)
        {
            GameOver();
            return;
        }
        isContinueOffered = true;
        SingleGameUI.Instance.ShowContinue();
    }

    /// <summary>
    /// A granted continue brings a new player, and the wave's enemies that still stand are
    /// replaced by new ones that aim at it.
    /// </summary>
    private void OnContinueResult(bool isContinue)
    {
        if (!isContinue)
        {
            GameOver();
            return;
        }
        foreach (AIEnemy enemy in FindObjectsOfType<AIEnemy>())
        {
            if (!enemy.IsDead)
            {
                enemy.transform.parent.GetComponent<Stone>().Fall();
                Destroy(enemy.gameObject);
            }
        }
        // SpawnEnemies spawns the full EnemyNumber and resets enemyAlive to it, however many
        // enemies were still standing.
        CreatePlayer();
        SpawnEnemies();
    }

    private void GameOver()
    {
        // For example, 12 kills at the default rewardPerKill of 5 pay 60 gold.
        int reward = score * rewardPerKill;
        Game.Gold += reward;
        int highScore = PlayerPrefs.GetInt(HighScoreKey, 0);
        // The test is strict, so matching the stored high score is not a new best.
        bool isBest = score > highScore;
        if (isBest)
        {
            highScore = score;
            PlayerPrefs.SetInt(HighScoreKey, highScore);
        }
        SingleGameUI.Instance.ShowGameOver(isBest, score, highScore, reward);
    }

    private void OnItemCollected(object obj)
    {
        var item = (BaseItem)obj;
        if (item.controllUnit != null)
        {
            TakeItem(item.controllUnit, item.Type);
        }
    }

    public void UsingBooster(BoosterType type)
    {
        // The cast keeps the numeric value, so each BoosterType must share its number with the
        // ItemType it stands for.
        TakeItem(currentPlayer, (ItemType)type);
    }

    /// <summary>
    /// Ice freezes the collector's opponents: the player's pick freezes every living enemy.
    /// </summary>
    private void TakeItem(BaseUnit unit, ItemType type)
    {
        switch (type)
        {
            case ItemType.Health:
                unit.TakeHealthItem();
                break;
            case ItemType.Power:
                unit.TakePowerItem();
                break;
            case ItemType.Security:
                unit.TakeSecurity(5);
                break;
            case ItemType.Ice:
                if (unit != currentPlayer)
                {
                    currentPlayer.FreezeIce();
                    break;
                }
                foreach (AIEnemy enemy in FindObjectsOfType<AIEnemy>())
                {
                    if (!enemy.IsDead)
                    {
                        enemy.FreezeIce();
                    }
                }
                break;
        }
    }

    public void Replay()
    {
        SingleGameUI.Instance.RestLevel();
    }

    public void Menu()
    {
        VGameController.Menu();
    }
}
