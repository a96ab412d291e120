using UnityEngine;

/// <summary>
/// Asks the store for the paid items; the rubies are granted only when the store answers paid.
/// </summary>
public class BillingMgr : MonoBehaviour
{
	public static BillingMgr _billingMgr;

	void Awake()
	{
		_billingMgr = this;
	}

	public void BuyPurchaseItemA()
	{
		if(BillingStore.Purchase("ItemA"))
		{
			ShopMgr._shopMgr.PurchaseCompleteItemA();
		}
	}

	public void BuyPurchaseItemB()
	{
		if(BillingStore.Purchase("ItemB"))
		{
			ShopMgr._shopMgr.PurchaseCompleteItemB();
		}
	}
}
