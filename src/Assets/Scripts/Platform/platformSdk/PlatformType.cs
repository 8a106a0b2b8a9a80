// Platform kind reported by an ISDKPlatform (no platform is built here).
public enum PlatformType { }
