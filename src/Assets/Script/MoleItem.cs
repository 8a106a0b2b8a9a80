using UnityEngine;

public class MoleItem : MonoBehaviour {
    int index_;
    UIEventListener.VoidDelegate clickfunc_;

    public UIEventListener.VoidDelegate readyUpFunc;
    public UILabel lbWord;
    public GameObject obj;
    public UISprite equipment;
    /// <summary>
    /// The setter only stores a handler while info_ is null, so once UpdateItem has run, later
    /// assignments are silently ignored.
    /// </summary>
    public UIEventListener.VoidDelegate Clickfunc
    {
        get { return clickfunc_; }
        set
        {
            if(info_==null)
                clickfunc_ = value;
        }    
    }
    Animator animator_;
    MoleItemInfo info_;
    AnimatorHelper aniHelper_;
    void Awake()
    {
        // The Animator and AnimatorHelper are read from obj, not from this object, and the
        // animation plays at twice normal speed.
        animator_ = obj.GetComponent<Animator>();
        aniHelper_ = obj.GetComponent<AnimatorHelper>();
        animator_.speed = 2;
    }
    public void Init(int index)
    {
        index_ = index; 
    }
    public void UpdateItem(MoleItemInfo info)
    {
        info_ = info;
        lbWord.text = info.Char;
        // Each update picks a fresh equipment sprite from the factory.
        equipment.spriteName = MoleFactory.GetInstance().GetRandomEquipmentType();
    }

    public MoleItemInfo GetItemInfo()
    {
        return info_;
    }

    public AnimatorHelper GetAniHelper()
    {
        return aniHelper_;
    }

    void OnClick()
    {
        // The handler receives this item's gameObject, and a click does nothing if no handler is
        // set.
        if (clickfunc_ != null) clickfunc_(gameObject);
    }
   

}
