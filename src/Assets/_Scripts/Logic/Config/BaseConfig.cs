/// <summary>
/// BaseConfig
/// </summary>
public class BaseConfig
{
	protected string id_;
	/// <summary>
	/// 难度：1．简单 2．一般 3．困难 4．专家
	/// </summary>
	protected int difficulty_;
	/// <summary>
	/// Read-only accessors. Subclasses are expected to fill id_ and difficulty_.
	/// </summary>
	public string Id
	{
		get
		{
			return id_;
		}
	}
	public int Difficulty
	{
		get
		{
			return difficulty_;
		}
	}
}
