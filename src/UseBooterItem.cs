/*
 * This booster button uses an owned booster if one is in stock, otherwise buys one use with gold,
 * otherwise opens the shop. DisplayBooster reloads the stock count and shows either the count, a
 * yellow price or a plus icon. It runs on wake, after each click and whenever gold changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UseBooterItem : MonoBehaviour
{

	public BoosterType Type;


	private Text numberText;
	private Button boosterButton;




	public GameObject plusGo;
	private int currentNumber;
	private int price;
	/// <summary>
	/// Time since the last accepted click, increased every frame in Update.
	/// </summary>
	private float clickDuration;
	[SerializeField] private float ThreshClickTime = 0.2f;

	// Use this for initialization
	void Awake()
	{
		price = BoosterItem.GetPrice(Type);
		boosterButton = GetComponent<Button>();
		numberText = GetComponentInChildren<Text>();
		boosterButton.onClick.AddListener(OnBoosterButtonClicked);
		DisplayBooster();
		Game.OnGoldChanged += Game_OnGoldChanged;
	}

	void OnDestroy()
	{
		// Unsubscribing here stops the static event from calling back into a destroyed button.
		Game.OnGoldChanged -= Game_OnGoldChanged;
	}

	void Game_OnGoldChanged(int obj)
	{
		DisplayBooster();
	}

	void Update()
	{
		clickDuration += Time.deltaTime;
	}

	void OnBoosterButtonClicked()
	{
		// Clicks that come within ThreshClickTime of the previous accepted click are ignored.
		if (clickDuration < ThreshClickTime) return;
		clickDuration = 0;

		if (currentNumber > 0)
		{
			SingleGame.Instance.UsingBooster(Type);
			currentNumber--;
			// The stored count is written back before the refresh, because DisplayBooster reloads
			// currentNumber from storage.
			BoosterItem.SetNumberItem(Type, currentNumber);
			if (currentNumber == 0)
			{
				numberText.text = "-" + price;
			}
		}
		else if (Game.Gold >= price)
		{
			// Buying with gold uses the booster at once without adding it to stock.
			Game.Gold -= price;
			SingleGame.Instance.UsingBooster(Type);
		}
		else
		{
			SingleGameUI.Instance.ShowShop(false);
		}
		DisplayBooster();
	}



	public void DisplayBooster()
	{
		currentNumber = BoosterItem.GetNumberItem(Type);
		if (currentNumber > 0)
		{
			numberText.color = Color.white;
			numberText.text = currentNumber.ToString();
			numberText.gameObject.SetActive(true);
			plusGo.gameObject.SetActive(false);
		}
		else if (Game.Gold >= price)
		{
			numberText.color = Color.yellow;
			numberText.text = "-" + price;
			plusGo.gameObject.SetActive(false);
			numberText.gameObject.SetActive(true);
		}
		else
		{
			numberText.color = Color.white;
			plusGo.gameObject.SetActive(true);
			numberText.gameObject.SetActive(false);
		}

	}
}
