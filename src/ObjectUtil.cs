/*
 * Static helpers that parse a fixed-width integer field, format seconds as clock text, pad numbers
 * with zeros, and pick random sizes and positions per difficulty. The time formatters reuse static
 * digit arrays and StringBuilders, overwriting digits of a template in place, so these buffers are
 * shared state across calls. The position helpers read bounds from ObjectConfigConstants and draw
 * from one shared System.Random.
 */
using UnityEngine;
using System;
using System.Text;

public class ObjectUtil {
	
	private static readonly int[] timeDigitsWithHour = new int[5]; 
	private static readonly int[] timeDigitsWithoutHour = new int[4]; 
	private static readonly StringBuilder timeWithHourStringBuffer = new StringBuilder("0:00:00");
	private static readonly StringBuilder timeWithoutHourStringBuffer = new StringBuilder("00:00");
	private static readonly System.Random rand = new System.Random();
	
	/// <summary>
	/// This reads field number elemNumber, each field elemSize characters wide. Example: "001023"
	/// with size 3 and number 1 gives "023", which parses to 23. Out-of-range or non-numeric input
	/// is logged and returns 0, the same result as a parsed zero.
	/// </summary>
	public static int getIntFromString(string sourceString, int elemSize, int elemNumber){
		try {
			string Element = sourceString.Substring(elemNumber*elemSize, elemSize);
			return int.Parse(Element);
		}catch (Exception e) {
			Debug.Log ("GET_INT_FROM_STRING" + e);
		}
		return 0;
	}
	
	public static string formatTime(int totalTimeSeconds){
		// Example: 3725 seconds gives hour 1, minutes 2 and secs 5, formatted as "1:02:05". Hours
		// wrap at 24.
		int hour = totalTimeSeconds / 3600 % 24;
		int minutes = totalTimeSeconds / 60 % 60;
		int secs = totalTimeSeconds % 60;
		
		if (hour >= 1) {
			return formatTimeWithHour (hour, minutes, secs);
		}

		return formatTimeWithoutHour (minutes, secs);

	}
	
	private static string formatTimeWithHour(int hours, int minutes, int secs){
		
		// The "0:00:00" template has a single hour slot, so only hours % 10 is written.
		timeDigitsWithHour [0] = hours % 10;
		timeDigitsWithHour [1] = minutes / 10;
		timeDigitsWithHour [2] = minutes % 10;
		timeDigitsWithHour [3] = secs / 10;
		timeDigitsWithHour [4] = secs % 10;
		
		
		
		// The index i + (i+1)/2 skips the colons: i from 0 to 4 maps to positions 0, 2, 3, 5 and 6
		// of "0:00:00". Each Remove followed by an Insert at the same index swaps one character,
		// so the length and colons stay fixed.
		for (int i = 0; i < timeDigitsWithHour.Length; i++) {
			timeWithHourStringBuffer.Remove(i + (i+1)/2, 1);
			timeWithHourStringBuffer.Insert(i + (i+1)/2, (char)('0' + timeDigitsWithHour[i]));
		}
		
		return timeWithHourStringBuffer.ToString();
	}

	private static string formatTimeWithoutHour(int minutes, int secs){
			
		timeDigitsWithoutHour [0] = minutes / 10;
		timeDigitsWithoutHour [1] = minutes % 10;
		timeDigitsWithoutHour [2] = secs / 10;
		timeDigitsWithoutHour [3] = secs % 10;
		
		// The index i + i/2 maps i from 0 to 3 to positions 0, 1, 3 and 4 of "00:00".
		for (int i = 0; i < timeDigitsWithoutHour.Length; i++) {
			timeWithoutHourStringBuffer.Remove(i + i/2, 1);
			timeWithoutHourStringBuffer.Insert(i + i/2, (char)('0' + timeDigitsWithoutHour[i]));
		}
		
		return timeWithoutHourStringBuffer.ToString();
	}

	/// <summary>
	/// Example: 4 digits for 42 takes the last 4 characters of "000000000000042", giving "0042".
	/// Only the last totalDigits characters are kept, so 12345 with 3 digits gives "345".
	/// </summary>
	public static string getNumberWithLeadingZeros(int totalDigits, int number){
		string leadingZeros = "0000000000000" + number;
		leadingZeros = leadingZeros.Substring (leadingZeros.Length - totalDigits);
		return leadingZeros;
		
	}


	public static int getObjectSize(ObjectDifficultyType diff){
		// Next(61) gives a value from 0 to 60. VERYEASY replaces it with 20 plus 0–39, giving
		// 20–59, but the first draw is still used up.
		int objectSize = rand.Next(61);

		if (diff == ObjectDifficultyType.VERYEASY) {
			objectSize = 20 + rand.Next(40);
		}			

		return objectSize;
		
	}		
		
	public static float getRandomElementXPosition(ObjectDifficultyType diff){
		float randXPosition = 0.0f;
		if (diff == ObjectDifficultyType.VERYEASY || diff == ObjectDifficultyType.EASY ){
			// Example for easy: 2550 - 1.5*260 = 2160, so Next gives 0–2159. Adding 3700 + 130
			// places x between 3830 and 5989.
			randXPosition = (rand.Next((int)(ObjectConfigConstants.WORLD_EASY_VISIBLE_WIDTH - 1.5f * ObjectConfigConstants.WORLD_ELEMENT_BASE_SIZE))) + 10.0f*ObjectConfigConstants.EASY_MIN_X_POS + ObjectConfigConstants.WORLD_ELEMENT_BASE_SIZE/2.0f;
			return randXPosition;
		} 
		
		if (diff == ObjectDifficultyType.MEDIUM) {
			randXPosition = (rand.Next((int)(ObjectConfigConstants.WORLD_MEDIUM_VISIBLE_WIDTH - 1.5f * ObjectConfigConstants.WORLD_ELEMENT_BASE_SIZE))) +  10.0f*ObjectConfigConstants.MEDIUM_MIN_X_POS + ObjectConfigConstants.WORLD_ELEMENT_BASE_SIZE/2.0f;
			return randXPosition;
		} 
		// Any difficulty other than VERYEASY, EASY and MEDIUM falls through to the hard bounds.
		// Here x runs from 1380 to 8489.
		randXPosition = (rand.Next((int)(ObjectConfigConstants.WORLD_HARD_VISIBLE_WIDTH - 1.5f * ObjectConfigConstants.WORLD_ELEMENT_BASE_SIZE))) + 10.0f*ObjectConfigConstants.HARD_MIN_X_POS + ObjectConfigConstants.WORLD_ELEMENT_BASE_SIZE/2.0f;
		
		return randXPosition;
	}

	public static float getRandomElementYPosition(ObjectDifficultyType diff){
		float randYPosition = 0.0f;
		if (diff == ObjectDifficultyType.VERYEASY || diff == ObjectDifficultyType.EASY ){
			
			// Unlike x, y adds no half-size offset. For easy, 3200 - 390 = 2810, so y runs from
			// 3400 to 6209.
			randYPosition = (rand.Next((int)(ObjectConfigConstants.WORLD_EASY_VISIBLE_HEIGHT - 1.5f * ObjectConfigConstants.WORLD_ELEMENT_BASE_SIZE ))) + 10.0f*ObjectConfigConstants.EASY_MIN_Y_POS;
			return randYPosition;
		}
		if (diff == ObjectDifficultyType.MEDIUM) {			

			randYPosition = (rand.Next((int)(ObjectConfigConstants.WORLD_MEDIUM_VISIBLE_HEIGHT - 1.5f * ObjectConfigConstants.WORLD_ELEMENT_BASE_SIZE))) + 10.0f*ObjectConfigConstants.MEDIUM_MIN_Y_POS;
			return randYPosition;
		} 
		randYPosition = (rand.Next((int)(ObjectConfigConstants.WORLD_HARD_VISIBLE_HEIGHT - 1.5f * ObjectConfigConstants.WORLD_ELEMENT_BASE_SIZE))) + 10.0f*ObjectConfigConstants.HARD_MIN_Y_POS ;
		
		return randYPosition;
	}
}
