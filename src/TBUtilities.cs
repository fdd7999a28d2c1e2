using UnityEngine;

public static class TBUtilities
{
	public static int IntFromString(string text)
	{
		return IntFromString(text, 0);
	}
	
	/// <summary>
	/// The first integer written in the text from startIndex on: characters before its first digit are
	/// skipped, a '-' right before that digit makes it negative. "F2" from index 1 gives 2, "12" gives 12,
	/// "abc" or an index past the end gives 0.
	/// </summary>
	public static int IntFromString(string text, int startIndex)
	{
		if(text == null)
			return 0;
		
		int start = startIndex > 0 ? startIndex : 0;
		int i = start;
		while(i < text.Length && !IsDigit(text[i]))
			i++;
		
		bool negative = i > start && text[i - 1] == '-';
		int value = 0;
		while(i < text.Length && IsDigit(text[i]))
		{
			value = value * 10 + (text[i] - '0');
			i++;
		}
		
		if(negative)
			value = -value;
		return value;
	}
	
	static bool IsDigit(char c)
	{
		return c >= '0' && c <= '9';
	}
}
