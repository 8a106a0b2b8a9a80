/// <summary>
/// Static integer codes for account kinds; Robot is left at zero.
/// </summary>
public class AccountType  {
	
	public static int Robot;
	
	public static int Kingnet=1;
	public static int ND=2;
	public static int Facebook=3;
	public static int QuickGame=4;
	private static int Pc=9;
}
