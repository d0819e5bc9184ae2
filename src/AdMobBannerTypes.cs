/// <summary>
/// Enumerates banner screen anchor positions and the Android banner size choices.
/// </summary>
public enum AdMobAdPlacement { TopLeft, TopCenter, TopRight, Centered, BottomLeft, BottomCenter, BottomRight }

public enum AdMobAndroidAd { phone320x50, tablet300x250, tablet468x60, tablet728x90, smartBanner }
