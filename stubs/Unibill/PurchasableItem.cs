// Stand-in for the Unibill billing kit's store item: its id.
public class PurchasableItem
{
	public string Id { get; private set; }

	public PurchasableItem(string id)
	{
		Id = id;
	}
}
