// A question of a data manager, by id and difficulty.
public class BaseConfig
{
    protected string id_;
    protected int difficulty_;

    public string Id { get { return id_; } }
    public int Difficulty { get { return difficulty_; } }
}
