// The project's string hash: Mono's String.GetHashCode (h = 31*h + c over the UTF-16 chars, 32-bit wrap), the one
// the product numbers in LaneSplitterPurchases were taken from on the device; .NET's own is randomised per run.
public static class StringHash {

	public static int MonoHashCode (this string s) {
		int h = 0;
		foreach (char c in s)
			h = unchecked(h * 31 + c);
		return h;
	}
}
