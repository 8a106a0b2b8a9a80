// Base of the platform SDK bridges (QQSDK): the last one made is the instance.
public class SDK
{
    protected static SDK instance_ = null;

    public SDK()
    {
        // Every constructor overwrites instance_, so the newest SDK is the shared one.
        instance_ = this;
    }

    public virtual void Quit()
    {
    }
}
