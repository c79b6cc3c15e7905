/*
 * Strips every '&' and '_' from the text of the input being edited and writes the result back.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIInputCheckIllegal : MonoBehaviour
{
	public void CheckIllegal()
	{
		string str = UIInput.current.value;

		CheckIllegalReflect( ref str );

		UIInput.current.value = str;
	}

	private static readonly List<char> IllegalList = new List<char> 
	{ (char)0x26, //「&」
		(char)0x5f,  //「_」
	};

	public static string CheckIllegalReflect( ref string text )
	{
		// Null or empty input returns an empty string and leaves the ref argument unchanged.
		if( string.IsNullOrEmpty( text ) )
		{
			return string.Empty;
		}

		// Example: "a&b_c" becomes "abc".
		string newString = string.Empty;

		bool hitFlag = false;

		for( int i = 0 , j = text.Length ; i < j ; i ++ )
		{
			hitFlag = false;

			for( int il = 0 , jl = IllegalList.Count ; il < jl ; il ++ )
			{
				if( text[i] == IllegalList[il] )
				{
					hitFlag = true;

					break;
				}
			}

			if( !hitFlag )
			{
				newString += text[i];
			}
		}

		text = newString;

		return text;
	}
}
