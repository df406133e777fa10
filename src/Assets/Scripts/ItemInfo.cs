/// <summary>
/// Pairs an item with its count; the person's storage list holds these.
/// </summary>
public class ItemInfo
{
    public Item item;
    public int num;

    public ItemInfo(Item item,int nums)
    {
        this.item = item;
        this.num = nums;
    }
}
