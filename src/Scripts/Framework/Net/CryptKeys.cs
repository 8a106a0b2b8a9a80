/// <summary>
/// Shared single instance holding the sign field name and the sign key string.
/// </summary>
public class CryptKeys
{
	private static CryptKeys instance_ = new CryptKeys();

	public string CRYPT_SIGN_NAME = "sign";
	public string CRYPT_SIGN = "idiom-bust-sign-key";

	public static CryptKeys Instance()
	{
		return instance_;
	}
}
