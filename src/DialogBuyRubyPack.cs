/// <summary>
/// Offers the ruby pack store item. Purchase goes through the store; when it answers, bought or
/// not, the dialog closes and runs the data's callback. Close does the same without buying.
/// </summary>
public class DialogBuyRubyPack : DialogBase
{
	public tk2dUIItem purchaseButton;
	public tk2dUIItem closeButton;
	public TMPro.TextMeshPro nameLabel;
	public TMPro.TextMeshPro priceLabel;
	
	
	private DialogDataBuyRubyPack mData;
	
	
	private void OnEnable()
	{
		purchaseButton.OnClick += HandlePurchaseClicked;
		closeButton.OnClick += HandleCloseClicked;
	}
	
	
	private void OnDisable()
	{
		purchaseButton.OnClick -= HandlePurchaseClicked;
		closeButton.OnClick -= HandleCloseClicked;
	}
	
	
	public override void SetData( IGuiData theDialogData )
	{
		base.SetData(theDialogData);
		mData = theDialogData as DialogDataBuyRubyPack;
		
		nameLabel.text = mData.cashStoreItemDef.name;
		// e.g. "2.99 USD"
		priceLabel.text = mData.cashStoreItemDef.price.ToString("0.00") + " " + mData.cashStoreItemDef.currency;
	}
	
	
	private void HandlePurchaseClicked()
	{
		Singleton<IapManager>.Instance.PurchaseItem(mData.cashStoreItemDef, PurchaseFinished);
	}
	
	
	/// <summary>
	/// A successful purchase has already been applied by IapManager; the caller's callback checks it.
	/// </summary>
	private void PurchaseFinished( bool purchased )
	{
		Session.Log("DialogBuyRubyPack purchase of {0} finished: {1}", mData.cashStoreItemDef.productId, purchased);
		CloseDialog();
		mData.onClosed();
	}
	
	
	private void HandleCloseClicked()
	{
		CloseDialog();
		mData.onClosed();
	}
}
