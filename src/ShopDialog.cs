/*
 * Wires the shop's buttons in Awake: the close button asks SingleGameUI to close the shop, and
 * button i buys coinPacks[i] through Purchaser.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopDialog : BaseDialog
{
    private static readonly string[] coinPacks =
    {
        Purchaser.CoinPack01, Purchaser.CoinPack02, Purchaser.CoinPack03,
        Purchaser.CoinPack04, Purchaser.CoinPack05, Purchaser.CoinPack06
    };

    [SerializeField] private Button closeButton;

    /// <summary>
    /// One button per coin pack, in the packs' order.
    /// </summary>
    [SerializeField] private Button[] coinPackButtons;

    private void Awake()
    {
        closeButton.onClick.AddListener(() => SingleGameUI.Instance.CloseShop());
        for (int i = 0; i < coinPackButtons.Length; i++)
        {
            // Copied on each pass so every click buys its own pack; a lambda that captured i would
            // read the loop's final count. More than six buttons would index past coinPacks.
            string productId = coinPacks[i];
            coinPackButtons[i].onClick.AddListener(() => Purchaser.Instance.BuyProductID(productId));
        }
    }

    public BaseDialog Show(Action completion, bool isBooter)
    {
        return Show(completion);
    }
}
