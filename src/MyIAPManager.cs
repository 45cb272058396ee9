/*
 * Registers coin packs, VIP unlocks and offer packs with Unity Purchasing, then grants in-game
 * rewards when the store reports a purchase. Start refreshes the UI, builds the product catalog
 * and starts asynchronous initialization. OnInitialized stores the controller that
 * OnPurchaseClicked later uses to start purchases. ProcessPurchase validates the receipt, posts
 * each validated receipt to serverAPIURL in a coroutine, and then maps the product id to a reward.
 * Coin rewards go through increaseCoins, which saves the coins in Config, refreshes the shop and
 * VIP UI, plays a sound and triggers an account sync.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.UI;
using UnityEngine.Purchasing.Security;

public class MyIAPManager : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Assigned only in OnInitialized, so it stays null until the store finishes initializing;
	/// IsInitialized tests for this.
	/// </summary>
	private IStoreController myController;
	private IExtensionProvider myExtensions;

	public Text messageUI;
	public Button vip1Btn;
	public Button vip2Btn;
	public Text vip1Txt;
	public Text vip2Txt;

	public string serverAPIURL;

	/// <summary>
	/// _updateUI runs before initialization, so the VIP buttons reflect the saved VIP level even if
	/// the store never initializes.
	/// </summary>
	void Start()
	{
		_updateUI();

		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		builder.AddProduct("na_coin_1k", ProductType.Consumable);
		builder.AddProduct("na_coin_5k", ProductType.Consumable);
		builder.AddProduct("na_coin_25k", ProductType.Consumable);
		builder.AddProduct("na_coin_100k", ProductType.Consumable);
		builder.AddProduct("na_coin_500k", ProductType.Consumable);
		builder.AddProduct("na_coin_2m", ProductType.Consumable);
		
		// The VIP products join the catalog only when Config.isIOS() is false.
		if (!Config.isIOS())
		{
			builder.AddProduct("na_vip1", ProductType.NonConsumable);
			builder.AddProduct("na_vip2", ProductType.NonConsumable);
		}

		builder.AddProduct("na_offerpack1", ProductType.Consumable);
		builder.AddProduct("na_offerpack2", ProductType.Consumable);

		// Initialization finishes later, through OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize(this, builder);

		// This runs right after the asynchronous Initialize call, so an OnInitializeFailed message
		// arriving later replaces this default text.
		resetMessageUI();
	}

    /// <summary>
    /// VIP levels are cumulative: level 2 passes both checks and locks both buttons, while level 1
    /// locks only the first.
    /// </summary>
    private void _updateUI()
    {
		ShopSkillUI.instance.updateCoinUI();
		if (Config.getVIP() > 0)
		{
			vip1Txt.text = "READY";
			vip1Btn.enabled = false;
		}
		if (Config.getVIP() > 1)
		{
			vip2Txt.text = "READY";
			vip2Btn.enabled = false;
		}
	}

	void resetMessageUI()
	{
		messageUI.text = "(*) Buy any coin pack will include REMOVE ADS!";
	}

	void setMessageUI(string t)
	{
		messageUI.text = t;
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		myController = controller;
		myExtensions = extensions;

		myExtensions.GetExtension<IAppleExtensions>().RestoreTransactions((result) =>
		{
			if (result)
			{

			}
			else
			{

			}
		});
	}

	private bool IsInitialized()
	{
		return myController != null && myExtensions != null;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		setMessageUI("NOT INIT: " + error.ToString());
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs pea)
	{
		// The validator is built for each purchase from both stores' tangle data and the app
		// identifier; Validate throws IAPSecurityException when the receipt does not check out.
		var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
		try
		{
			var result = validator.Validate(pea.purchasedProduct.receipt);

			// One report coroutine starts per validated receipt, and the reward below does not
			// wait for any of them.
			foreach (IPurchaseReceipt productReceipt in result)
			{
				StartCoroutine(ProcessSendReport(productReceipt.productID, productReceipt.purchaseDate.ToString(), productReceipt.transactionID));
			}
		}
		catch (IAPSecurityException)
		{
			setMessageUI("Invalid receipt, not unlocking content");
			// Returning Complete here finishes the transaction without granting any content.
			return PurchaseProcessingResult.Complete;
		}

		// Ids are compared ordinally against the catalog; for example, na_coin_25k grants 25000
		// coins.
		if (String.Equals(pea.purchasedProduct.definition.id, "na_coin_1k", StringComparison.Ordinal))
		{
			increaseCoins(1000);
			
		}
		else if (String.Equals(pea.purchasedProduct.definition.id, "na_coin_5k", StringComparison.Ordinal))
		{
			increaseCoins(5000);

		}
		else if (String.Equals(pea.purchasedProduct.definition.id, "na_coin_25k", StringComparison.Ordinal))
		{
			increaseCoins(25000);

		}
		else if (String.Equals(pea.purchasedProduct.definition.id, "na_coin_100k", StringComparison.Ordinal))
		{
			increaseCoins(100000);

		}
		else if (String.Equals(pea.purchasedProduct.definition.id, "na_coin_500k", StringComparison.Ordinal))
		{
			increaseCoins(500000);

		}
		else if (String.Equals(pea.purchasedProduct.definition.id, "na_coin_2m", StringComparison.Ordinal))
		{
			increaseCoins(2000000);

		}
		else if (String.Equals(pea.purchasedProduct.definition.id, "na_vip1", StringComparison.Ordinal))
		{
			// setVIP runs before increaseCoins, so the _updateUI call inside increaseCoins locks
			// the VIP button at once; VIP2 gives 50000 coins and a multiple of 5.
			Config.setVIP(1);
			increaseCoins(5000);
			Config.setCoinMultiple(2);

		}
		else if (String.Equals(pea.purchasedProduct.definition.id, "na_vip2", StringComparison.Ordinal))
		{
			Config.setVIP(2);
			increaseCoins(50000);
			Config.setCoinMultiple(5);

		}
		else if (String.Equals(pea.purchasedProduct.definition.id, "na_offerpack1", StringComparison.Ordinal))
		{
			increaseCoins(5000);
			WeaponManager.instance.addNumberOfShuriken(1000);
			WeaponManager.instance.setShurikenLevel(WeaponManager.instance.getShurikenLevel() + 1);

		}
		else if (String.Equals(pea.purchasedProduct.definition.id, "na_offerpack2", StringComparison.Ordinal))
		{

		}
		else {
			// An unrecognised id still returns Complete below.
			Config.showInfoBox("Unknown Error!");
		}

		return PurchaseProcessingResult.Complete;
	}

	/// <summary>
	/// Posts act=reportpurchase with the product id, date and transaction id to serverAPIURL, then
	/// yields until the request ends.
	/// </summary>
	IEnumerator ProcessSendReport(string productid, string purchasedate, string transactionid)
	{
		WWWForm form = new WWWForm();
		form.AddField("act", "reportpurchase");
		form.AddField("productid", productid);
		form.AddField("purchasedate", purchasedate);
		form.AddField("transactionid", transactionid);
		WWW w = new WWW(serverAPIURL, form);
		yield return w;
		if (!string.IsNullOrEmpty(w.error))
		{

		}
		else
		{

		}
	}

	void increaseCoins(int numOfCoins)
	{
		Config.addCoin(numOfCoins);
		_updateUI();
		SoundManager.instance.playCatchedDiamond();
		AccountManager.instance.autoUpdateToServer();
	}

	/// <summary>
	/// Only two reasons get custom text; any other reason shows its enum name.
	/// </summary>
	public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
	{
		string errorMessage;
		if (p == PurchaseFailureReason.PurchasingUnavailable)
		{
			errorMessage = "IAP may be disabled in device settings.";
		}
		else if (p == PurchaseFailureReason.PaymentDeclined)
		{
			errorMessage = "Payment Declined";
		}
		else
		{
			errorMessage = p.ToString();
		}
		setMessageUI(errorMessage);
	}

	public void OnPurchaseClicked(string productId)
	{
		// The store must already be initialized, since myController is assigned only in
		// OnInitialized.
		myController.InitiatePurchase(productId);
	}

	public void RestorePurchases()
	{

	}

	static Action<bool> po;
}
