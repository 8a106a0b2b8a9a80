/*
 * Pairs one character string with the id of the MoleInfo it belongs to; Init copies that id and
 * stores the string.
 */
using UnityEngine;

public class MoleItemInfo {

	private int id_;

	private string char_ = string.Empty;

	public MoleItemInfo () {
	}

	public void Init (string word, MoleInfo info) {
		id_ = info.ID;
		char_ = word;
	}

	public int ID {
		get {
			return id_;
		}
		set {
			id_ = value;
		}
	}

	public string Char {
		get {
			return char_;
		}
		set {
			char_ = value;
		}
	}
}
