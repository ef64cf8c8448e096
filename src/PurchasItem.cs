/// <summary>
/// Mutable record of one store product: id, title, description and price text.
/// </summary>
public class PurchasItem {
	public PurchasItem() {
	}

	public string Identifer
	{
		get;set;
	}

	public string Title
	{
		get;set;
	}

	public string Description
	{
		get;set;
	}

	public string Price
	{
		get;set;
	} 
}
