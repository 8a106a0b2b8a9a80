/// <summary>
/// Static, writable host and port pairs for a local and a remote server.
/// </summary>
public class SystemConstant
{
	public static bool IS_USE_LOCAL = true;
	public static string LOCAL_HOST = "127.0.0.1";
	public static int LOCAL_PORT = 9100;
	public static string SERVER_HOST = "game-server.invalid";
	public static int SERVER_PORT = 9100;
}
