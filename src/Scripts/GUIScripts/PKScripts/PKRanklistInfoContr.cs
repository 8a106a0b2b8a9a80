/*
 * Fills one rank-list row: each write-only setter pushes its value straight into the linked label,
 * sprite or texture and keeps no copy, so nothing can be read back. SetPKInfo hands level display
 * to the level widget.
 */
using UnityEngine;

public class PKRanklistInfoContr : MonoBehaviour
{
	public UILabel ranking;
	public UILabel nameLb;
	public UILabel prestige;
	public UILabel winTotal;
	public UILabel winRate;
	public PKLevelWidget levelWidget;
	public UISprite headSprite;
	public UITexture headTexture;
	public GameObject headBG;

	public string Ranking { set { ranking.text = value; } }
	public string Name { set { nameLb.text = value; } }
	public int Prestige { set { prestige.text = value.ToString(); } }
	public string WinTotal { set { winTotal.text = value; } }
	public string WinRate { set { winRate.text = value; } }
	public string HeadSprite { set { headSprite.spriteName = value; } }
	public Texture2D HeadTexture { set { headTexture.mainTexture = value; } }

	public void SetPKInfo(int pkLevel, string pkLevelName)
	{
		levelWidget.SetPKInfo(pkLevel, pkLevelName);
	}
}
