/// <summary>
/// Result a billing request hands to its callback.
/// </summary>
public enum PurchaseResponse
{
	RESULT_OK,
	RESULT_USER_CANCEL,
	RESULT_ITEM_ALREADY_OWNED,
	RESULT_ERROR
}
