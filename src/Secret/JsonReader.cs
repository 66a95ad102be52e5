using System;
using System.Collections.Generic;
using UnityEngine;


namespace Secret {
public static class JsonReader
{
	/// <summary>
	/// Reads a plist-style file of alternating key and string tags between the dict tags, not JSON.
	/// </summary>
	public static Dictionary<string, string> GetDictionaryFromJson(string json)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>(); 
		
		string contents = (Resources.Load(json) as TextAsset).text;
		
		// Only the text between the first dict open tag and the first dict close tag is parsed.
		int start = contents.IndexOf("<dict>") + 6;
		contents = contents.Substring(start, contents.IndexOf("</dict>")-start) ;
		// Each pass takes the first key and the first string left, so every key must be followed
		// by its own string; whitespace alone ends the loop.
		while(contents.Trim() != string.Empty)
		{	
			// A duplicate key throws from Dictionary.Add.
			dict.Add(GetString(contents, "key"), GetString(contents, "string"));
			//skip to the next string
			contents = contents.Substring(contents.IndexOf("</string>")+9);
		}
		
		return dict;
	}
	
	/// <summary>
	/// Returns the text between the first open and first close tag of the given name; for tag
	/// "key", the offset is 3 plus 2, which is 5, the length of the open tag.
	/// </summary>
	public static string GetString(string text, string tag)
	{
		int start = text.IndexOf("<"+tag+">") + tag.Length + 2;
		// If the close tag is missing, IndexOf gives -1, the length goes negative, and Substring
		// throws.
		int length = text.IndexOf("</"+tag+">") - start;
		
		return text.Substring(start, length);
	}
}
}
