/*
 * Relays shop actions. The Buy methods forward to BillingMgr, and the PurchaseComplete methods
 * grant ruby packs through SystemMgr.BuyRubyA and BuyRubyB.
 */
using UnityEngine;

public class ShopMgr : MonoBehaviour 
{
    public static ShopMgr _shopMgr;

    void Awake()
    {
        // The static field is set in Awake so callers can reach this instance through
        // ShopMgr._shopMgr.
        _shopMgr = this;
    }

    void Start()
    {

    }

    public void BuyPurchaseItemA()
    {
        BillingMgr._billingMgr.BuyPurchaseItemA();
    }

    public void BuyPurchaseItemB()
    {
        BillingMgr._billingMgr.BuyPurchaseItemB();
    }

    public void PurchaseCompleteItemA()
    {
        SystemMgr._systemMgr.BuyRubyA(); 
    }

    public void PurchaseCompleteItemB()
    {
        SystemMgr._systemMgr.BuyRubyB(); 
    }
}
