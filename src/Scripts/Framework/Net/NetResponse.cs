/// <summary>
/// Holds a reply's numeric code and its text body.
/// </summary>
public class NetResponse
{
	public short Code;
	public string Body;
}
