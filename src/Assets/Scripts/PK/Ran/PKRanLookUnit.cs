/*
 * Holds a background sprite and a content label as public fields for other code or the editor to
 * set. It has no behaviour of its own.
 */
using UnityEngine;

public class PKRanLookUnit : MonoBehaviour
{
    public UISprite bgSprite;
    public UILabel contentLabel;
}
