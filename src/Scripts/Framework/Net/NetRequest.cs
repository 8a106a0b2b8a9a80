public class NetRequest
{
	public short Code;
	public string Body;
	public string IP;
	public int Port;
	public bool RequestZip;
	public bool ResponseZip;
	public bool Develop;

	public void SetRequestZip(bool value)
	{
		RequestZip = value;
	}

	public void SetResponseZip(bool value)
	{
		ResponseZip = value;
	}

	public void SetDevelop(bool value)
	{
		Develop = value;
	}
}
