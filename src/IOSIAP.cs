/// <summary>
/// The phone store's gold packages, in package order, and the inventory the store reported (none
/// until it does, so the widgets fall back to Data.mobilePrices).
/// </summary>
public static class IOSIAP {
	public static string[] SKU = {"sku_140_gold", "sku_300_gold", "sku_750_gold", "sku_1600_gold", "sku_3400_gold", "sku_9000_gold", "sku_20000_gold"};
	public static OnePF.Inventory _inventory;
}
