// Stand-in for the native AdMob plug-in: the banner ad.
// Plain and in memory: the ad is shown or hidden (a flag); after Shutdown nothing shows until Init is called again.
public static class Admob
{
	// Time.frameCount of the last UpdateAdCycle (AdHider compares it with the current frame).
	public static int lastCycleUpdateFrame;

	// ---- For the host, not part of the plug-in: the ad's state. ----
	public static bool adShowing;
	public static bool initialized;
	public static bool isShutDown;
	public static int adCycles;
	public static string publisherId;

	public static void Init(string publisherId)
	{
		Admob.publisherId = publisherId;
		initialized = true;
		isShutDown = false;
	}

	public static void ShowAd()
	{
		if (initialized && !isShutDown)
			adShowing = true;
	}

	public static void HideAd()
	{
		adShowing = false;
	}

	public static void UpdateAdCycle()
	{
		lastCycleUpdateFrame = UnityEngine.Time.frameCount;
		if (initialized && !isShutDown)
			adCycles++;
	}

	public static void Shutdown()
	{
		isShutDown = true;
		adShowing = false;
	}

	// For the host, not part of the plug-in: a new run of the program starts from nothing.
	public static void Reset()
	{
		lastCycleUpdateFrame = 0; adShowing = false; initialized = false; isShutDown = false; adCycles = 0; publisherId = null;
	}
}
