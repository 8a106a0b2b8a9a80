/// <summary>
/// One balloon's data; ModelType indexes the factory's sprite names, SpecifyModelName a buff's.
/// </summary>
public class BalluteItemInfo {
	//词语id
	public int ID { get; set; }
	//1为buff
	public int Type { get; set; }
	public string SpecifyModelName { get; set; }
	public string Char { get; set; }
	public int ModelType { get; set; }
	public int Score { get; set; }
}
