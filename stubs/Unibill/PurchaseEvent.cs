// Stand-in for the Unibill billing kit's completed purchase: the item bought.
public class PurchaseEvent
{
	public PurchasableItem PurchasedItem { get; private set; }

	public PurchaseEvent(PurchasableItem purchasedItem)
	{
		PurchasedItem = purchasedItem;
	}
}
