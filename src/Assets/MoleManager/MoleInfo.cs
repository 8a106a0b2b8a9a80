/*
 * Copies the id, challenge, difficulty, name, candidates and answer from a FourShortConfig into
 * the inherited fields. It then adds per-round state on top: a pass flag, a type, a color value
 * and a model type.
 */
using UnityEngine;

public class MoleInfo : FourShortConfig {
	
	/// <summary>
	/// Starts false, and type_ starts at 0, until a caller sets them.
	/// </summary>
	private bool isPassed_;
	private int type_;
	private int colorValue_ = -1;//-1表示无颜色资源
	private int modelType_ = -1;//-1无模型 boss成就打死为1

	
	public MoleInfo (FourShortConfig config) {
		id_		= config.ID;
		challenge_ = config.Challenge;
		difficulty_ = config.Difficulty;
		name_	= config.Name;
		candidates_	= config.Candidates;
		answer_	= config.Answer;
	}

	public bool IsPass {
		get {
			return isPassed_;
		}
		set {
			isPassed_ = value;
		}
	}

	public int Type {
		get {
			return type_;
		}
		set {
			type_ = value;
		}
	}

	public int ColorValue {
		get {
			return colorValue_;
		}
		set {
			colorValue_ = value;
		}
	}

	public int ModelType {
		get {
			return modelType_;
		}
		set {
			modelType_ = value;
		}
	}

}
