/*
 * Holds one combo tier. Load copies the JSON object's "id", "count" and "add" fields, and the
 * getters return them unchanged.
 */
using MiniJson;

public class ComboConfig {
	private int id_;
	//该级需要的连击次数
	private int count_;
	//升级时的加分
	private float add_;

	public void Load(JsonValue json) {
		id_ = json.Get("id").GetInt();
		count_ = json.Get("count").GetInt();
		add_ = json.Get("add").GetFloat();
	}

	public int ID { get { return id_; } }

	public int Count { get { return count_; } }

	public float Add { get { return add_; } }
}
