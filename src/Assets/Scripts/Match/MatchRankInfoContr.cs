/*
 * Fills one row of a ranking list through write-only properties that push values straight into
 * NGUI widgets.
 */
using UnityEngine;

public class MatchRankInfoContr : MonoBehaviour
{
    public UILabel ranking;
    public UISprite rankSprite;
    public UILabel name;
    public UILabel signature;
    public UISprite headSprite;
    public UITexture headTexture;
    public GameObject headBG;

    #region set操作
    /// <summary>
    /// The text goes on the label as given. If it parses as an integer of 3 or less, the rank
    /// sprite becomes match_top_{n} (for example, "2" gives match_top_2); otherwise the sprite is
    /// hidden.
    /// </summary>
    public string Ranking
    {
        set
        {
            ranking.text = value;

            // The rank sprite is optional; rows without one only set the label.
            if (rankSprite != null)
            {
                int rank;
                if (int.TryParse(ranking.text, out rank) && rank <= 3)
                {
                    rankSprite.spriteName = string.Format("match_top_{0}", rank);
                    rankSprite.enabled = true;
                }
                else
                {
                    rankSprite.enabled = false;
                }
            }
        }
    }

    public string Name
    {
        set
        {
            name.text = value;
        }
    }

    public string Signature
    {
        set
        {
            signature.text = value;
        }
    }

    public string HeadSprite
    {
        set
        {
            headSprite.spriteName = value;
        }
    }

    public Texture HeadTexture
    {
        set
        {
            headTexture.mainTexture = value;
        }
    }
    #endregion
}
