/*
 * Sets up Unity IAP with consumable products taken from the type 3 shops, and on each purchase
 * sends the receipt to the game server over HTTP. The server's answer is passed to the top
 * controller's IAP handler; a failed request is only logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class PurchaserIAP : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set only in OnInitialized, so BuyConsumable must wait until initialization has succeeded.
    /// </summary>
    private IStoreController storeController;

    void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (ShopModel shop in BaseGameController.ListShop)
        {
            if (shop.Type == 3)
            {
                foreach (ItemShopModel item in shop.ListShopModel)
                {
                    // Product ids are the shop item ids as text, so the store's ids must match
                    // them.
                    builder.AddProduct(item.Id.ToString(), ProductType.Consumable);
                }
            }
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyConsumable(string productId)
    {
        storeController.InitiatePurchase(productId);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IAP initialize failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        StartCoroutine(SendReceipt(args.purchasedProduct));
        // The purchase is reported complete straight away, before the receipt request has
        // finished.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("Buy productID:" + product.definition.id + " failed: " + failureReason);
    }

    // The server checks the receipt, credits the money and answers with its message and the new money.
    IEnumerator SendReceipt(Product product)
    {
        // The host comes from the GAME_SERVER_HOST environment variable, and GetStringHttpRequest
        // encodes the request JSON into the query string.
        WWW request = new WWW("http://" + (Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "cardgame.example") + ":8282/webhandler?"
            + RequestDataModel.GetStringHttpRequest(GetIapMoney(product.definition.id, product.receipt)));
        yield return request;
        if (request.error == null)
        {
            BaseGameController.topController.PasterDataIapMoney((IDictionary)MiniJSON.Json.Deserialize(request.text));
        }
        else
        {
            Debug.Log("WWW Error: " + request.error);
        }
    }

    public static JSONObject GetIapMoney(string productId, string receipt)
    {
        JSONObject jsonReq = new JSONObject(JSONObject.Type.OBJECT);
        // Command 68, with the uid, product id and receipt under keys 3, a and b.
        jsonReq.AddField("0", 68);
        jsonReq.AddField("3", BaseGameController.myPlayer.Uid);
        jsonReq.AddField("a", productId);
        jsonReq.AddField("b", receipt);
        return jsonReq;
    }
}
