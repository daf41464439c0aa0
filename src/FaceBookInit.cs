using System.Collections.Generic;
using Facebook.Unity;

public class FaceBookInit : Singleton<FaceBookInit>
{
    public void PostBuyInAppEvent(string productId, float price, string currency)
    {
        FB.LogPurchase(price, currency, new Dictionary<string, object> { { "productId", productId } });
    }
}
