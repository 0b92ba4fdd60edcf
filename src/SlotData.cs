/// <summary>
/// One item: its Item_Type, an item id (or an old value) and an amount (or a new value).
/// </summary>
public class SlotData {
	public int Type;
	public int ExtraData;
	public int Amount;
}
