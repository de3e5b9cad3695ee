// The menu's online parts. The alert needs no object of its own (MMGlobalState fetches it); on iPhone the news
// button sits under the menu, in the online region (x > 3, y > 0).
using UnityEngine;

static partial class MainMenu
{
	static partial void OnlineParts()
	{
		if (!Game.iPhone) return;
		var news = global::Build.Touchable("NewsButton", root.transform, new Vector3(6.5f, 4.5f, 0), new Vector3(2, 0.8f, 1), typeof(NewsButton));
		global::Build.Add<TextMesh>(news).text = "News";
	}
}
