// Login/payment platform of the build.
public enum LoginType { kingnet, qihoo }
