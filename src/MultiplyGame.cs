/*
 * Runs a two-player match in which each player stands on a stone placed at a fixed start point. A
 * death scores a point for the opponent and respawns the dead side after a delay, and the first
 * side to reach WinTargetNumber ends the match. The match count rises with each death and unlocks
 * moving stones, a middle stone and its rotation. Item pickups arrive as events and apply to the
 * collecting unit, or for ice to its opponent.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class MultiplyGame : MonoBehaviour
{
    [Header("Player A")]
    [SerializeField]
    private GameObject playerAPrefab;
    [SerializeField]
    private Transform StartPosA;
    [SerializeField]
    private DragShootController DragA;
    [Space]
    [Header("Player B")]
    [SerializeField]
    private GameObject playerBPrefab;
    [SerializeField]
    private Transform StartPosB;
    [SerializeField]
    private DragShootController DragB;
    [Space]
    [Header("Map controll")]
    [SerializeField]
    private ItemSpawner itemSpawner;
    [SerializeField]
    private GameObject midStone;
    [SerializeField]
    private DOTweenAnimation rotationStoneTween;

    private Player playerA;
    private Player playerB;
    private Stone stoneA;
    private Stone stoneB;
    private int aScore;

    private int bScore;
    private int currentMatch;
    private MultiplyGameUI multiplyGameUI;
    private bool IsWined;
    public int WinTargetNumber = 10;
    [SerializeField]
    private int matchAppearMove = 4;
    [SerializeField]
    private int midStoneApper = 6;
    [SerializeField]
    private int midStoneRotate = 8;

    private void Start()
    {
        StartGame();
    }

    private void StartGame()
    {
        // Both handlers receive their payload as object: an item for ItemCollected and a bool for
        // UnitDead.
        this.RegisterListener(EventID.UnitDead, OnUnitDead);
        this.RegisterListener(EventID.ItemCollected, OnItemCollect);
        UpdateDisplayScore(aScore, bScore);
        StartCoroutine(DelayCreateA(0));
        StartCoroutine(DelayCreateB(0));
    }

    private void OnItemCollect(object obj)
    {
        var item = (obj as BaseItem);
        var unit = item.controllUnit;
        // Pickups with no owning unit are ignored.
        if (unit == null)
            return;
        switch (item.Type)
        {
            case ItemType.Boom:

                break;

            case ItemType.Health:
                unit.TakeHealthItem();
                break;

            case ItemType.Ice:
                // Ice freezes whichever player did not collect it, decided by the collector's tag.
                if (unit.tag == TAGS.PlayerA)
                {
                    playerB.FreezeIce();
                }
                else
                {
                    playerA.FreezeIce();
                }
                break;

            case ItemType.Power:
                unit.TakePowerItem();
                break;

            case ItemType.Security:
                unit.TakeSecurity(5);
                break;

            default:
                break;
        }
    }

    public float delayCreateTime = 1.5f;

    private void OnUnitDead(object obj)
    {
        // After a win, further deaths change neither the scores nor the spawns.
        if (IsWined)
            return;
        // True means player A died, so B scores and A is recreated; false means the reverse.
        var IsPlayer1Dead = (bool)obj;
        currentMatch++;
        if (IsPlayer1Dead)
        {
            bScore++;
            StartCoroutine(DelayCreateA(delayCreateTime));
        }
        else
        {
            StartCoroutine(DelayCreateB(delayCreateTime));
            aScore++;
        }
        UpdateDisplayScore(aScore, bScore);
        // Scores rise one point at a time, so the equality check catches the first side to reach
        // the target; with a target of 10, A's tenth point ends the match.
        if (aScore == WinTargetNumber || bScore == WinTargetNumber)
        {
            // This also cancels the respawn started just above.
            StopAllCoroutines();
            IsWined = true;
            MultiplyGameUI.Instance.ShowGameFinishDialog(aScore > bScore);
        }
    }

    private void EndGame()
    {
    }

    private void CheckMapLevel()
    {
        // From the matchAppearMove-th death on, every respawn sets both stones to vertical
        // movement. The middle stone and its rotation use equality, so each fires only on the
        // spawn made at exactly that count.
        if (currentMatch >= matchAppearMove)
        {
            stoneA.SetMove(StoneMoveType.Verticle);
            stoneB.SetMove(StoneMoveType.Verticle);
        }
        if (currentMatch == midStoneApper)
            midStone.SetActive(true);
        if (currentMatch == midStoneRotate)
            rotationStoneTween.DOPlay();
    }

    /// <summary>
    /// Spawns player A on a new stone from MapSpawner, places the player 3.65 units above the
    /// stone's origin and gives it A's drag controller. At the start the match count is 0, so
    /// CheckMapLevel touches no stone.
    /// </summary>
    private IEnumerator DelayCreateA(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        var go = Instantiate(playerAPrefab);
        playerA = go.GetComponent<Player>();
        stoneA = MapSpawner.Instance.CreateStone();
        stoneA.SetUnit(playerA);
        playerA.transform.SetParent(stoneA.transform);
        playerA.transform.localPosition = new Vector3(0, 3.65f, 0);
        playerA.SetDrag(DragA);
        stoneA.transform.position = StartPosA.position;
        stoneA.gameObject.SetActive(true);
        CheckMapLevel();
    }

    private IEnumerator DelayCreateB(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        var go2 = Instantiate(playerBPrefab);
        playerB = go2.GetComponent<Player>();
        stoneB = MapSpawner.Instance.CreateStone();
        stoneB.SetUnit(playerB);
        playerB.transform.SetParent(stoneB.transform);
        playerB.transform.localPosition = new Vector3(0, 3.65f, 0);
        playerB.SetDrag(DragB);
        stoneB.transform.position = StartPosB.position;
        stoneB.gameObject.SetActive(true);
        CheckMapLevel();
    }

    private void UpdateDisplayScore(int aScore, int bScore)
    {
        // The UI is looked up once and then cached.
        if (multiplyGameUI == null)
        {
            multiplyGameUI = FindObjectOfType<MultiplyGameUI>();
        }
        multiplyGameUI.DisplayScoreA(aScore);
        multiplyGameUI.DisplayScoreB(bScore);
    }
}
