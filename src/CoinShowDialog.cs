using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the coins just bought. It starts active so that Instance is set, then hides itself.
/// </summary>
public class CoinShowDialog : BaseDialog
{
    public static CoinShowDialog Instance;

    [SerializeField] private Text coinText;
    [SerializeField] private Button okButton;

    private void Awake()
    {
        Instance = this;
        okButton.onClick.AddListener(() => Hide());
        gameObject.SetActive(false);
    }

    public void Show(int coin)
    {
        coinText.text = coin.ToString();
        Show();
    }
}
