public class Message
{
	public string head;//标题，购买前可见
	public string body;//内容，购买后可见
	public int price;//价格
	public int lingshiKind;//灵石种类 ItemController.LingShiString的下标 0:极品 1:上品 2:中品 3:下品
	public bool hasBought = false;//是否已购买

	public Message(string head, string body, int price, int lingshiKind)
	{
		this.head = head;
		this.body = body;
		this.price = price;
		this.lingshiKind = lingshiKind;
	}
}
