// Stand-in for FULVStoreKitGUIManager, the outside in-app store that PlaneSelectUI hands the product to buy: it buys
// nothing and records no purchase, so a paid pack stays locked.
public class FULVStoreKitGUIManager
{
	public static string productToBuy = string.Empty;
}
