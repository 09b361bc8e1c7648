
/// <summary>
/// Holds the app's fixed settings as static read-only fields on top of OGKeyTech: store SKU, device
/// and store names, system font path and scale, share text, on/off flags for the OG integrations
/// and for logs, and a developer flag. Because they are readonly, none can change at runtime;
/// SplashVersion has no initializer, so it keeps its type's default value.
/// </summary>
public class OGKey : OGKeyTech {

	public static readonly string Sku = "tiles99";
	public static readonly string AppShortNameOnDevice = "Sliding Puzzle"; // Your app name
	public static readonly string AppStoreTitle = "Sliding Puzzle with Facebook Friends"; // App name on AppStore and GooglePlay

	public static readonly string SystemFontResourcePath = "Font/SystemFont";
	public static readonly float SystemFontScaleMultipler = 1;

	public static readonly string OGNativeShareMessage = "Think you can do better? Download now! #Games";

	#region OG Feature Enabling Flags
	public static readonly bool EnableTech = true;
	public static readonly bool EnableOGRateUs = true;
	public static readonly bool EnableOGFacebook = true;
	public static readonly bool EnableOGAdMgrBanner = true;
	public static readonly bool EnableOGAdMgrVideo = true;
	public static readonly bool EnableOGCrossSell = false;
	public static readonly bool EnableOGAdMgrRectangle = false;
    public static readonly bool EnableOGIap = false;

	public static readonly bool EnableTechLogs = false;
	public static readonly bool EnableGameLogs = false;

	public static readonly SplashVersion SplashVersion;
	#endregion

	public static readonly bool isDeveloper = false;
}
