using System.Collections;
using UnityEngine;

/// <summary>
/// A pooled stone a unit stands on. It can move up and down, and falls away when its unit dies.
/// </summary>
public class Stone : MonoBehaviour
{
    [SerializeField] private float unitHeight = 3.65f;
    [SerializeField] private float moveRange = 1.5f;
    [SerializeField] private float moveSpeed = 1f;
    [SerializeField] private float fallSpeed = 10f;
    [SerializeField] private float fallTime = 1f;

    private bool isMoving;
    private float moveTime;
    private float lastOffset;

    public void SetUnit(BaseUnit unit)
    {
        unit.transform.SetParent(transform);
        unit.transform.localPosition = new Vector3(0, unitHeight, 0);
    }

    public void SetMove(StoneMoveType moveType)
    {
        isMoving = moveType == StoneMoveType.Verticle;
    }

    private void Update()
    {
        if (!isMoving)
        {
            return;
        }
        moveTime += Time.deltaTime;
        float offset = Mathf.Sin(moveTime * moveSpeed) * moveRange;
        transform.position += Vector3.up * (offset - lastOffset);
        lastOffset = offset;
    }

    public void Fall()
    {
        isMoving = false;
        StartCoroutine(FallRoutine());
    }

    /// <summary>
    /// Drops out of sight, then is put away for the pool.
    /// </summary>
    private IEnumerator FallRoutine()
    {
        for (float time = 0; time < fallTime; time += Time.deltaTime)
        {
            transform.position += Vector3.down * fallSpeed * Time.deltaTime;
            yield return null;
        }
        moveTime = 0;
        lastOffset = 0;
        gameObject.SetActive(false);
    }
}
