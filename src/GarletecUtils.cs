using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class GarletecUtils : MonoBehaviour {

	/// <summary>
	/// Leading zero units are dropped but inner ones are kept, and parts are truncated: 3725.9
	/// gives "1h2m5s", 59.9 gives "59s". Days are not capped.
	/// </summary>
	static public string FormatTime(float t)
	{
		int seconds = (int)(t % 60);
		int minutes = (int)(t / 60 % 60);
		int hours = (int)(t / 3600 % 24);
		int days = (int)(t / 86400);
		string s = "";
		if (days != 0)
			s += days + "d" + hours + "h" + minutes + "m" + seconds + "s";
		else if (hours != 0)
			s += hours + "h" + minutes + "m" + seconds + "s";
		else if (minutes != 0)
			s += minutes + "m" + seconds + "s";
		else s += seconds + "s";
		return s;	
	}

	static public bool ShouldUseBigFont()
	{
		// Big font is used when either screen dimension exceeds 480 pixels.
		bool useBigFont = Screen.height > 480;
		if (!useBigFont)
			// if we're on iphone 5 or something, use big font
			useBigFont = Screen.width > 480;
		return useBigFont;
	}


	/// <summary>
	/// Scale swings up to 20% and z rotation up to 2 degrees at half the frequency, both fading
	/// linearly to zero over duration. The original scale and rotation are restored at the end,
	/// even when duration is zero or less.
	/// </summary>
	static public IEnumerator CustomWiggle(Transform tr, float duration, float speed)
	{
		float scale = 1.0f;
		float localTime = 0.0f;
		Vector3 startScale = tr.localScale;
		Vector3 originalEulers = tr.eulerAngles;
		
		while (localTime < duration)
		{
			localTime += Time.deltaTime;
			float percent = 1.0f - localTime / duration;
			scale = 1.0f + Mathf.Sin(localTime * speed) * percent * 0.2f;
			float spin = Mathf.Sin(localTime * speed * 0.5f) * percent * 2.0f;
			tr.localScale = startScale * scale;			
			Vector3 eulers = tr.eulerAngles;
			eulers.z = spin + originalEulers.z;
			tr.eulerAngles = eulers;
			yield return null;
		}
		tr.localScale = startScale;
		tr.eulerAngles = originalEulers;
	}

	/// <summary>
	/// Same as CustomWiggle with duration 1 and speed 30.
	/// </summary>
	static public IEnumerator Wiggle(Transform tr)
	{
		float scale = 1.0f;
		float localTime = 0.0f;
		Vector3 startScale = tr.localScale;
		float duration = 1.0f;
		Vector3 originalEulers = tr.eulerAngles;
		while (localTime < duration)
		{
			localTime += Time.deltaTime;
			float percent = 1.0f - localTime / duration;
			scale = 1.0f + Mathf.Sin(localTime * 30.0f) * percent * 0.2f;
			float spin = Mathf.Sin(localTime * 15.0f) * percent * 2.0f;
			tr.localScale = startScale * scale;			
			Vector3 eulers = tr.eulerAngles;
			eulers.z = spin + originalEulers.z;
			tr.eulerAngles = eulers;
			yield return null;
		}
		tr.localScale = startScale;
		tr.eulerAngles = originalEulers;
	}

	/// <summary>
	/// Same as CustomWiggle with duration 3 and speed 20.
	/// </summary>
	static public IEnumerator LongWiggle(Transform tr)
	{
		float scale = 1.0f;
		float localTime = 0.0f;
		Vector3 startScale = tr.localScale;
		float duration = 3.0f;
		Vector3 originalEulers = tr.eulerAngles;
		while (localTime < duration)
		{
			localTime += Time.deltaTime;
			float percent = 1.0f - localTime / duration;
			scale = 1.0f + Mathf.Sin(localTime * 20.0f) * percent * 0.2f;
			float spin = Mathf.Sin(localTime * 10.0f) * percent * 2.0f;
			tr.localScale = startScale * scale;			
			Vector3 eulers = tr.eulerAngles;
			eulers.z = spin + originalEulers.z;
			tr.eulerAngles = eulers;
			yield return null;
		}
		tr.localScale = startScale;
		tr.eulerAngles = originalEulers;
	}


	/// <summary>
	/// Greedy wrap at spaces that keeps existing newlines. A lineLength of 0 returns the input
	/// unchanged.
	/// </summary>
	public static string WordWrapText (string inputString, int lineLength) {
	    
	    int startWordIndex = 0, i;
	    int endWordIndex = 0;
	    int lastStart = 0;
	    
	    string outputString = "";
	    
	    char[] wordDelims = " ".ToCharArray();
	    char[] lineDelims = "\n".ToCharArray();

		if( lineLength == 0 )
			return inputString;
		
		        
	    // loop thru the entire input string
	    for (i = 0; i < inputString.Length; i++) {

      		// if i has advanced beyond the current line, add a new line
	    	if( i >= endWordIndex ) {
	    		if( i != 0 )
	    			outputString += "\n";
	    		startWordIndex = lastStart;
	    		i = startWordIndex;
	    		
	    		// if we're out of input string, break, WE'RE DONE
	    		if( i >= inputString.Length )
	    			break;
	    	
	    		// now find the next regions where we can split words (word delim) and
	    		// where we must put a new line (line delim)
		    	int current = i;
		    	int currentSpaceCount = 0;
		    	
				int newLineStart = inputString.IndexOfAny(lineDelims, i+1);
				int wordDelimStart;
						
				if( newLineStart == -1 )
					newLineStart = inputString.Length;
						
				// The text up to the next newline fits, so the line ends there and the newline
				// itself is skipped. The loop writes its own "\n" instead.
				if( newLineStart - startWordIndex <= lineLength ) {
						
					endWordIndex = newLineStart;
					lastStart = newLineStart+1;
					
				}
				else {
						
					while( true ) {
			      		wordDelimStart = inputString.IndexOfAny(wordDelims, current+1);
			     			
			     		if( wordDelimStart == -1 )
			     			wordDelimStart = inputString.Length;
			     	
						if( wordDelimStart - startWordIndex >= lineLength ) {
							// No space has fit on this line yet, so the word is cut at exactly
							// lineLength characters and continues on the next line.
							if( currentSpaceCount == 0 ) {	
								endWordIndex = startWordIndex + lineLength;
								lastStart = endWordIndex;
							}
							else {
								// Breaks after the last word that fits and skips the whitespace
								// after it, so the next line does not start with a space.
								endWordIndex = current;
								lastStart = endWordIndex+1;
								while( lastStart < inputString.Length && char.IsWhiteSpace(inputString[lastStart]) ) {
					   				lastStart++;
					   			}
							}
							break;
						}
						else if( wordDelimStart == inputString.Length ) {
							break;
						}						
						current = wordDelimStart;
						++currentSpaceCount;
						
					}
				}
			}

			char letter = inputString[i];			
			outputString += letter;
	    }
	    
	    return outputString;

	}


	// Stores a transform heirarchy into a dictionary.  This is useful for heirarchies that
	// you need to save only a small subset of differences, but will otherwise use a common
	// orientation.  You can then store the dictionary for each snapshot you want to save,
	// and then when you want to restore back to a particular snapshot, call AssignTransformFromDictRecursively,
	// which will set the transform values of the specified transformRoot to the value
	// specified by the dictionary.
	static public void StoreTransformInDictRecursively(Transform transformRoot, Dictionary<string, Transform> dict) {

		// Keys are names, so when names repeat only the last transform visited is kept.
		dict[transformRoot.name] = transformRoot;
		
		foreach (Transform child in transformRoot) {
			StoreTransformInDictRecursively(child,dict);
		}
		
	}

	// See StoreTransformInDictRecursively for explanation
	static public void AssignTransformFromDictRecursively(Transform transformRoot, Dictionary<string, Transform> dict) {

		Transform t = null;

		// Matching is by name only, not by path, which is what lets hierarchies with different
		// parenting be copied. Unmatched nodes keep their values.
		if (dict.TryGetValue(transformRoot.name, out t)) {
			transformRoot.localPosition = t.localPosition;
			transformRoot.localRotation = t.localRotation;
			transformRoot.localScale = t.localScale;
		}			
		
		foreach (Transform child in transformRoot) {
			AssignTransformFromDictRecursively(child,dict);
		}
		
	}	
	
	
	// allows copying skeletons where bones haven't been correctly parented with an equivalent heirarchy
	static public void CopyTransformHeirarchy(Transform sourceTransformRoot, Transform destTransformRoot) {
			
		Dictionary<string,Transform> dictionary = new Dictionary<string,Transform>();		
		
		GarletecUtils.StoreTransformInDictRecursively(sourceTransformRoot, dictionary);
		
		GarletecUtils.AssignTransformFromDictRecursively(destTransformRoot, dictionary);		
		
	}
	
}
