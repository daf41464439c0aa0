/*
 * Game difficulty is tuned per wave: UpdateWithWave takes the new wave number and sets arrow
 * accuracy, enemy count, enemy shoot speed and the item spawn interval. It also fires one-off
 * events at configured waves: moving the player stone, showing, rotating and fading the middle
 * stone, and starting a wind loop. The tuned values are public fields that other scripts read
 * through the static Instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Pairs a wave number with the enemy count that holds from that wave until another entry matches.
/// </summary>
[System.Serializable]
public class WaveToEnemyNumber
{
	public int Wave = 1;
	public int EnemyNumber = 1;
}
/// <summary>
/// Shoot speed for one wave; the list position gives the wave, so entry 0 is wave 1.
/// </summary>
[System.Serializable]
public class WaveToShootSpeed
{
	public float Speed = 1;

}
/// <summary>
/// Accuracy for one wave, indexed like WaveToShootSpeed; a lower value gives a wider arrow radius.
/// </summary>
[System.Serializable]
public class WaveToExactly
{
	[Range(0.1f, 1f)]
	public float Exactly = 1f;

}

public class MapIncreamentHard : MonoBehaviour
{
	public static MapIncreamentHard Instance;
	#region Spawn Windy
	[Header("Objects")]
	public float WindSpeed;
	#endregion

	#region Spawn Scene Waves
	[Header("Secen Waves")]
	[SerializeField] private MidStone midStone;
	[SerializeField] private List<WaveToEnemyNumber> wavesToEnemyNumber;
	#endregion

	#region SpawnItem
	[Header("SpawnItem")]
	ItemSpawner itemSpawner;
	#endregion

	#region Change Enemy Speed
	[SerializeField] private List<WaveToShootSpeed> waveToShootSpeed;
	#endregion
	#region Calculate Exactly Arrow
	[SerializeField] private List<WaveToExactly> wavesToExactly;
	#endregion



	#region Wind AppearControll
	[SerializeField] private float MaxWindSpeed = 5f;
	[SerializeField] private float WindChangeTime = 10f;
	[SerializeField][Range(0, 30f)] private float ScaleWindForce = 10f;
	[SerializeField] private int WindAppear = 15;
	#endregion

	#region Scene Waves Controll
	[SerializeField] private int StartMovePlayerStone = 4;

	[SerializeField] private int MidStoneLoop = 12;
	[SerializeField] private int MidStoneAppear = 7;
	[SerializeField] private int MidStoneRotate = 10;
	#endregion



	#region EnemyNumber by wave



	[Header("Enemy Numbers By Wave")]
	public int EnemyNumber = 1;
	[SerializeField] private int ItemSpawnStartWave = 1;
	[SerializeField] private float ReduceTime = 0.05f;
	[SerializeField] private float MinSpawnItemTime = 2f;
	[SerializeField] private float MaxSpawnItemTime = 5f;
	#endregion


	#region EnemyShootSpeed
	[Header("Wave to Enemy Speed")]
	public float EnemyShootSpeed = 1;
	[SerializeField] private float DefaultSpeed = 1f;
	[SerializeField][Range(0, 2)] private float ScaleSpeedFix = 1f;
	#endregion



	#region CalculateExactlyArrow

	[Header("Calculate Exactly Arrow")]
	public float ExactlyRadius = 15f;
	[SerializeField] private float MaxExactlyRadius = 15f;
	[SerializeField] private float MinExactlyRadius = 5f;
	[SerializeField] private float Exactlydelta = 0.125f;
	#endregion

	void Awake()
	{
		Instance = this;
		// The spawner is looked up only once, and UpdateItemSpawnSpeed needs it to be present in
		// the scene.
		itemSpawner = FindObjectOfType<ItemSpawner>();




	}
	public void UpdateWithWave(int CurrentWave)
	{
		UpdateArrowExactly(CurrentWave);
		UpdateEnemyNumber(CurrentWave);
		if (CurrentWave == StartMovePlayerStone)
		{
			StartMoveStonePlayer();
		}


		//Control Scene Mid Stone
		if (CurrentWave % MidStoneLoop == MidStoneAppear)
		{
			// With loop 12 and appear 7, the stone appears at waves 7, 19 and 31 and fades at
			// waves 12, 24 and 36.
			midStone.Appear();
		}
		if (CurrentWave == MidStoneRotate)
		{
			// Rotation fires only at this single wave, not on every loop.
			midStone.Rotate();
		}
		if (CurrentWave % MidStoneLoop == 0)
		{
			midStone.FadeExit();
		}
		//Controll Wind
		if (CurrentWave == WindAppear)
		{
			// This matches only the exact wave, so the endless wind loop starts once, and its
			// first change comes WindChangeTime seconds later.
			StartCoroutine(ChangeWindRoutine(WindChangeTime));
		}

		UpdateItemSpawnSpeed(CurrentWave);
		UpdateEnemyShootSpeed(CurrentWave);
	}

	private void UpdateItemSpawnSpeed(int CurrentWave)
	{
		// With the default values, wave 20 gives 5 - 20 * 0.05 = 4 seconds; from wave 60 on, the
		// interval stays at the 2 second floor.
		float timeSpawn = MaxSpawnItemTime - CurrentWave * ReduceTime;
		if (timeSpawn < MinSpawnItemTime)
		{
			timeSpawn = MinSpawnItemTime;
		}
		itemSpawner.Rate = timeSpawn;
		// Spawning starts only when the wave equals ItemSpawnStartWave; earlier calls just set
		// Rate.
		if (CurrentWave == ItemSpawnStartWave)
		{
			itemSpawner.Spawn();
		}
	}

	private void UpdateEnemyShootSpeed(int currentWave)
	{
		// Wave n reads entry n-1, up to the last entry; wave 0 would index -1.
		if (currentWave <= waveToShootSpeed.Count)
		{
			EnemyShootSpeed = waveToShootSpeed[currentWave - 1].Speed;
		}
		else
		{
			EnemyShootSpeed = DefaultSpeed;
		}
		// The scale applies to both table and default speeds; for example, a default of 1 with
		// scale 1.5 gives 1.5.
		EnemyShootSpeed *= ScaleSpeedFix;
	}


	void StartMoveStonePlayer()
	{
		// The map starts moving even when there is no current player stone; only the stone call is
		// guarded.
		MapSpawner.Instance.SetMove(true);
		if (SingleGame.Instance.currentPlayerStone != null)
		{
			SingleGame.Instance.currentPlayerStone.SetMove(StoneMoveType.Verticle);
		}


	}
	#region Wind Appear Control
	void MakeRandomWindSpeed()
	{
		// Direction is a coin flip, and the magnitude is drawn between 1 and MaxWindSpeed.
		int dir = Random.value > 0.5f ? 1 : -1;
		float maxSpeed = dir * Random.Range(1f, MaxWindSpeed);
		// WindSpeed multiplies by ScaleWindForce while the weather force divides by it; for
		// example, speed -3 with scale 10 gives a WindSpeed of -30 and a weather force of -0.3.
		WindSpeed = maxSpeed * ScaleWindForce;
		SingleGameUI.Instance.DisplayWind(maxSpeed, MaxWindSpeed);
		float ScaleWind = maxSpeed / ScaleWindForce;
		WeatherController.Instance.SetFore(ScaleWind);

	}
	IEnumerator ChangeWindRoutine(float delay)
	{


		while (true)
		{
			yield return new WaitForSeconds(delay);
			MakeRandomWindSpeed();
		}
	}


	#endregion

	#region EnemyNumber And ArrowExactly

	void UpdateEnemyNumber(int currentWave)
	{
		Debug.Log("UpdateEnemyNumber :" + currentWave);
		foreach (var item in wavesToEnemyNumber)
		{
			// Only the first entry matching the exact wave applies, and waves with no entry keep
			// the previous EnemyNumber.
			if (item.Wave == currentWave)
			{
				EnemyNumber = item.EnemyNumber;
				break;
			}
		}

	}

	void UpdateArrowExactly(int currentWave)
	{
		// Waves beyond the table use accuracy 1, which gives the minimum radius.
		float exactly = 1;
		if (currentWave <= wavesToExactly.Count)
		{
			exactly = wavesToExactly[currentWave - 1].Exactly;
		}
		// Higher accuracy shrinks the radius: with a minimum of 5, accuracy 0.5 gives 10, accuracy
		// 1 gives 5, and accuracy 0.1 gives 50.
		ExactlyRadius = MinExactlyRadius / exactly;
		if (ExactlyRadius == 0)
		{
			// A zero radius, which occurs only when MinExactlyRadius is 0, is replaced by 0.9.
			ExactlyRadius = 0.9f;
		}
	}
	#endregion



}
