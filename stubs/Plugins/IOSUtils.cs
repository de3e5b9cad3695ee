// Stand-in for the native iOS utilities plug-in: alert dialogs, the activity indicator and the bundle version.
// Plain and in memory: a shown dialog stays open until the host answers it; the activity indicator is a flag.
public static class IOSUtils
{
	static bool dialogShowing;
	static bool dialogResult;

	public static void ShowOKAlertDialog(string title, string msg)
	{
		ShowDialog(title, msg, false);
	}

	public static void ShowYesNoAlertDialog(string title, string msg)
	{
		ShowDialog(title, msg, true);
	}

	static void ShowDialog(string title, string msg, bool yesNo)
	{
		dialogTitle = title;
		dialogMessage = msg;
		dialogIsYesNo = yesNo;
		dialogResult = false;
		dialogShowing = true;
	}

	public static bool IsAlertDialogShowing()
	{
		return dialogShowing;
	}

	// true = Yes (or OK); the answer of the last dialog closed.
	public static bool GetAlertDialogResult()
	{
		return dialogResult;
	}

	// The bool picks the indicator's look on the device (the game passes both); either way it shows.
	public static void ShowActivityIndicator(bool option)
	{
		activityIndicatorShowing = true;
	}

	public static void HideActivityIndicator()
	{
		activityIndicatorShowing = false;
	}

	public static string GetBundleVersion()
	{
		// A fixed value here, while on a device this is the app bundle's version.
		return "1.0";
	}

	// ---- For the host, not part of the plug-in: what the open dialog says, and the user's answer. ----
	public static string dialogTitle, dialogMessage;
	public static bool dialogIsYesNo;
	public static bool activityIndicatorShowing;

	// Closes the open dialog with this answer (an OK dialog is closed either way).
	public static void AnswerDialog(bool yes)
	{
		if (!dialogShowing)
			return;
		dialogResult = yes;
		dialogShowing = false;
	}

	// For the host, not part of the plug-in: a new run of the program starts from nothing.
	public static void Reset()
	{
		dialogShowing = false; dialogResult = false; dialogTitle = dialogMessage = null; dialogIsYesNo = false; activityIndicatorShowing = false;
	}
}
