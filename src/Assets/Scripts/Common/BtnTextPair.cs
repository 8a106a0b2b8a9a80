// A button's caption by key.
public class BtnTextPair : LanguageBasicTextPair
{
}
