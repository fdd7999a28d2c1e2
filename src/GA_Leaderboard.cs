/*
 * Holds one leaderboard's description, built from a parsed server dictionary or from the
 * pipe-delimited text that WriteToString produces, so the two string methods round-trip.
 * FormatScore turns a stored integer score into display text using format and decimals.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public class GA_Leaderboard
{
	public int id;
	public string referenceName;
	public string displayName;
	public string unitSingle;
	public string unitPlural;
	public string format;
	public int    decimals;
	
	public GA_Leaderboard()
	{
	}
	
	/// <summary>
	/// Every value is cast to string, including id and decimals, which are then parsed as integers.
	/// </summary>
	public static GA_Leaderboard LeaderboardFromDictionary (IDictionary data)
	{
		GA_Leaderboard retVal = new GA_Leaderboard();
		
		retVal.referenceName	= (string)data["shortName"];
		retVal.id				= TBUtilities.IntFromString((string)data["id"]);
		retVal.displayName		= (string)data["description"];
		retVal.unitSingle		= (string)data["unitSingle"];
		retVal.unitPlural		= (string)data["unitPlural"];
		retVal.format			= (string)data["format"];
		retVal.decimals			= TBUtilities.IntFromString((string)data["decimals"]);
		
		return retVal;
	}
	
	public string WriteToString()
	{
		return 	this.id.ToString() 	+ "|" + 
				this.referenceName 		+ "|" +
				this.displayName		+ "|" +
				this.unitSingle			+ "|" + 
				this.unitPlural			+ "|" +
				this.format				+ "|" +
				this.decimals.ToString();
	}
	
	/// <summary>
	/// Expects the exact seven-segment order WriteToString writes; a '|' inside any text field
	/// would shift every later segment.
	/// </summary>
	public static GA_Leaderboard CreateFromString(string data)
	{
		GA_Leaderboard retVal 	= new GA_Leaderboard();
		String[] 	   segments	= data.Split('|');
		
		retVal.id 				= TBUtilities.IntFromString(segments[0]);
		retVal.referenceName 	= segments[1];
		retVal.displayName		= segments[2];
		retVal.unitSingle		= segments[3];
		retVal.unitPlural		= segments[4];
		retVal.format			= segments[5];
		retVal.decimals			= TBUtilities.IntFromString(segments[6]);
		
		return retVal;
	}
	
	/// <summary>
	/// Scores are stored as scaled integers: with format "F" and decimals 2, the string becomes
	/// "F2" and score 12345 divides by 100 to print "123.45".
	/// </summary>
	public string FormatScore(int score)
	{
		string formatString = this.format + this.decimals.ToString();
		
		float tmp = score;
		float div = Mathf.Pow(10, this.decimals);
		tmp = tmp / div;
		
		return tmp.ToString(formatString);
	}
}
