/*
 * Drives one day cell of the idiom-story calendar grid owned by ClassicalIdiomStoriesPanel and
 * switches it between four looks: opened, openable (free or paid), not yet openable, and empty.
 * The opened and openable setters update the labels and enable the button, then rebind its click
 * to exactly one of three Select handlers, removing the other two first so a reused cell keeps
 * only the handler for its current state. Every Select handler makes this cell the panel's
 * selection and asks the panel to show either the story with a share button or the dialogue view
 * with a buy button. SetHotState replays the last bound handler so the panel can preselect a cell
 * without a click.
 */
using UnityEngine;

public class ClassicalIdiomCenterItem : MonoBehaviour {

    public ClassicalIdiomStoriesPanel parPanel;
    public UIButton itemBtn;
    public UISprite hotSpt;
    public UILabel openLb;
    public UILabel superscriptLb;

    /// <summary>
    /// Label colours: the first is for opened and free cells, the second for paid cells, the third
    /// for days that cannot be opened yet.
    /// </summary>
    private Color32 openColor_ = new Color32(0x3d, 0xbC, 0x00, 0xff);
    private Color32 offColor_ = new Color32(0x86, 0x51, 0x00, 0xff);
    private Color32 cantOpenColor_ = new Color32(0xbf,0xaf,0xc0,0xff);

    private ClassicalIdiomStoryConfig config_ = null;
    /// <summary>
    /// The 1-based day of month this cell shows. The panel writes the chosen story into the month
    /// array at DayNum - 1.
    /// </summary>
    private int dayNum_ = 0;
    private bool free_ = false;
    public int DayNum {
        get {
            return dayNum_;
        }
    }

    public bool Free {
        get {
            return free_;
        }
        set {
            free_ = value;
        }
    }

    private UIEventListener.VoidDelegate hotStateCall_;
    public void SetOpenItem(ClassicalIdiomStoryConfig config, int num = 0)
    {
        config_ = config;
        dayNum_ = num;

        // With no day number, the superscript copies openLb's current text, which is the day
        // number an earlier SetCanOpenItem wrote. For example, a cell showing "12" that the buy
        // flow opens keeps "12" as its superscript while openLb switches to the idiom's first
        // character.
        if (num == 0)
        {
            superscriptLb.text = openLb.text;
        }
        else
        {
            superscriptLb.text = string.Empty + num;
        }
        superscriptLb.gameObject.SetActive(true);
        // Only the first character of the idiom name is shown on the cell.
        openLb.text = config_.name.Substring(0, 1);
        openLb.color = openColor_;
        openLb.gameObject.SetActive(true);

        EventDelegate.Remove(itemBtn.onClick, SelectOpenStory);
        EventDelegate.Remove(itemBtn.onClick, SelectFreeStory);
        EventDelegate.Add(itemBtn.onClick,SelectStory);

        itemBtn.isEnabled = true;
        // Remembered so SetHotState can trigger the same action as a click.
        hotStateCall_ = SelectStory;
    }

    public void SetCanOpenItem(int num,bool free)
    {
        dayNum_ = num;
        free_ = free;

        superscriptLb.gameObject.SetActive(false);

        openLb.text = string.Empty + num;
        openLb.gameObject.SetActive(true);
        itemBtn.isEnabled = true;
        // Free and paid cells differ only in colour and handler. The panel reads Free to choose
        // the button label and dialogue lines.
        if (free_)
        {
            openLb.color = openColor_;

            EventDelegate.Remove(itemBtn.onClick, SelectStory);
            EventDelegate.Remove(itemBtn.onClick, SelectOpenStory);
            EventDelegate.Add(itemBtn.onClick,SelectFreeStory);
            hotStateCall_ = SelectFreeStory;
        }
        else
        {
            openLb.color = offColor_;

            EventDelegate.Remove(itemBtn.onClick, SelectStory);
            EventDelegate.Remove(itemBtn.onClick, SelectFreeStory);
            EventDelegate.Add(itemBtn.onClick,SelectOpenStory);
            hotStateCall_ = SelectOpenStory;
        }
    }

    public void SetCantOpenItem(int num)
    {
        dayNum_ = num;

        superscriptLb.gameObject.SetActive(false);

        openLb.text = string.Empty + num;
        openLb.color = cantOpenColor_;
        openLb.gameObject.SetActive(true);
        // Future days show the day number in the third colour with a disabled button and no
        // superscript.
        itemBtn.isEnabled = false;
    }

    /// <summary>
    /// Cells that fall outside the month hide both labels and disable the button.
    /// </summary>
    public void SetNullItem()
    {
        superscriptLb.gameObject.SetActive(false);
        openLb.gameObject.SetActive(false);
        itemBtn.isEnabled = false;
    }

    public void SelectStory(GameObject go = null)
    {
        // Assigning SelItem moves the highlight sprite from the previously selected cell to this
        // one.
        parPanel.SelItem = this;
        parPanel.SetShareBtn();
        parPanel.ShowStory(config_);
    }
    public void SelectOpenStory(GameObject go = null)
    {
        parPanel.SelItem = this;
        parPanel.SetBuyBtn();
        parPanel.ShowTalk();
    }
    /// <summary>
    /// The body matches SelectOpenStory. The free/paid difference comes from the panel reading this
    /// cell's Free flag in SetBuyBtn and ShowTalk.
    /// </summary>
    public void SelectFreeStory(GameObject go = null)
    {
        parPanel.SelItem = this;
        parPanel.SetBuyBtn();
        parPanel.ShowTalk();
    }

    public void SetHotState()
    {
        // This stays null until SetOpenItem or SetCanOpenItem has run, so cells never set up as
        // opened or openable ignore the call.
        if(hotStateCall_ != null)
        {
            hotStateCall_(null);
        }
    }
}
