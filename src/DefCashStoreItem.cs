using System;

/// <summary>
/// A real-money store item. productId tells the packs apart (see PlayerDataManager.PurchaseCashStoreItem).
/// </summary>
[Serializable]
public class DefCashStoreItem
{
	public const string PRODUCT_ID_RUBY_PACK = "ruby_pack";
	public const string PRODUCT_ID_STARTER_PACK = "starter_pack";
	public const string PRODUCT_ID_NO_ADS_PACK = "no_ads_pack";

	public int defId;
	public string productId;
	public string name;
	public double price;
	public string currency;
}
