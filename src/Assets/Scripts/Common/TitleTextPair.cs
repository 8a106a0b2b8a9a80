// A title by key; Refresh(index) switches to the index-th of its keys.
public class TitleTextPair : LanguageBasicTextPair
{
    public string[] keys;

    public void Refresh(int index)
    {
        key = keys[index];
        Refresh();
    }
}
