/// <summary>
/// Plain data for one request: command code, body, host and port.
/// </summary>
public class NetRequest
{
	public short Code;
	public string Body;
	public string IP;
	public int Port;
	public bool RequestZip;

	public void SetRequestZip(bool value)
	{
		RequestZip = value;
	}

	// the reply's flag byte says whether it is zipped
	public void SetResponseZip(bool value)
	{
	}

	public void SetDevelop(bool value)
	{
	}
}
