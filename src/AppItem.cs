/// <summary>
/// Value type holding one app's name, text, image URLs, store URL and package.
/// </summary>
public struct AppItem {
	public string AppName;
	public string Description;
	public string IconUrl;
	public string PreviewUrl;
	public string StoreUrl;
	public string Package;
}
