using System;

namespace UncleGED.Utils 
{											
	public class StringFunctions
	{
		public StringFunctions()
		{
		}

        /// <summary>
        /// Returns the the left of the inputstring strLen charachters.
        /// If strlen is > then the inputstring length the inputstring will be returned unchanged.
        /// </summary>
        /// <param name="inputString">the inputstring</param>
        /// <param name="strLen">the returned string length</param>
        /// <returns></returns>
		public string Left( string inputString, int strLen ) 
		{
			// A null inputString throws here; a strLen equal to or above the length returns the
			// string unchanged.
			if (inputString.Length > strLen) 
			{
			    string tempString = inputString.Substring(0, strLen);
				return tempString; 
			}
            else
            {				return inputString;}
		}


        /// <summary>
        /// Returns the the right of the inputstring strLen charachters.
        /// If strlen is > then the inputstring length the inputstring will be returned unchanged.
        /// </summary>
        /// <param name="inputString">the inputstring</param>
        /// <param name="strLen">the returned string length</param>
        /// <returns></returns>
		public  string Right( string inputString, int strLen ) 
		{
			// For "abcdef" with strLen 2 this returns "ef".
			if (inputString.Length > strLen) 
			{
			    string tempString = inputString.Substring(inputString.Length - strLen, strLen);
				return tempString; 
			}
            else
            {
				return inputString;
			}
		}

          
        /// <summary>
        /// Method to return part of a string.
        /// </summary>
        /// <param name="inputString">the original string</param>
        /// <param name="startIndex">the start chars index (-1 ie 1st char in inputstring = 1)</param>
        /// <param name="strLen">the length of returned string</param>
        /// <returns></returns>
		public string Mid ( string inputString,  int startIndex,  int strLen )
		{      
			// Strings shorter than 2 characters come back whole, whatever startIndex and strLen
			// are.
			if (inputString.Length < 2) 
			{
				return inputString; 
			}
            // startIndex is 1-based: Mid("abcdef", 2, 3) gives "bcd". A start or length past the
            // end throws ArgumentOutOfRangeException.
            string tempString = inputString.Substring( startIndex - 1, strLen );
			return tempString; 

		}

        /// <summary>
        /// Method to return part of a string.
        /// </summary>
        /// <param name="inputString">the original string</param>
        /// <param name="startIndex">the start chars index (-1 ie 1st char in inputstring = 1)</param>      
        /// <returns></returns>
		public string Mid ( string inputString,  int startIndex)
		{      
			if (inputString.Length < 2) 
			{
				return inputString; 
			}
            // startIndex is 1-based: Mid("abcdef", 3) gives "cdef".
            string tempString = inputString.Substring(startIndex - 1);
			return tempString; 

		}
        
        /// <summary>
        /// Returns the lenth of the passed string
        /// </summary>
        /// <param name="inputString">the input string</param>
        /// <returns></returns>
		public int Len (string inputString)
		{      
			return inputString.Length;

		}
        /// <summary>
        /// Method to return a uppercase string
        /// </summary>
        /// <param name="inputString"></param>
        /// <returns></returns>
		public string UCase (string inputString)
		{      
			return inputString.ToUpper();

		}

        /// <summary>
        /// Method to return a lowercase string
        /// </summary>
        /// <param name="inputString"></param>
        /// <returns></returns>
		public string LCase (string inputString)
		{      
			return inputString.ToLower();

		}

        /// <summary>
        ///  Method to return the position of the String2 within String1
        /// </summary>
        /// <param name="String1"></param>
        /// <param name="String2"></param>
        /// <returns></returns>
		public int InStr(string String1, string String2)
		{
			// Gives a 1-based position, 0 when not found: InStr("abcd", "c") is 3.
			int l = String1.IndexOf(String2)+1;
			return l;
		}

        /// <summary>
        /// Method to return the posistion of String2 within String1 from position Start
        /// </summary>
        /// <param name="Start"></param>
        /// <param name="String1"></param>
        /// <param name="String2"></param>
        /// <returns></returns>
		public int InStr(int Start,string String1, string String2)
		{
			// Start is 1-based and converted to 0-based for IndexOf; a Start of 0 or below throws.
			int l = String1.IndexOf(String2,Start-1)+1;
			return l;
		}

        /// <summary>
        /// Method to trim the whitespace from the beginning and end of the string
        /// </summary>
        /// <param name="inputString"></param>
        /// <returns></returns>
		public string Trim(string inputString)
		{
			// A null input throws inside the try and comes back as an empty string.
			try
			{
				if (inputString.Length > 0) 
					{
						return inputString.Trim();
					}
					else 
					{
						return "";
					}
			}
			catch
			{
				return "";
			}
		}
        /// <summary>
        /// method to return a date if the string can parse into a valid date
        /// </summary>
        /// <param name="dateString">the string to check if it is claid date</param>
        /// <returns></returns>
		public DateTime DateValue(string dateString)
		{
			DateTime  myDate;
			// Parses with the current culture and throws FormatException on text it cannot read.
			myDate = DateTime.Parse(dateString);
			return myDate;
		}
		

        /// <summary>
        /// Method to return true if a string can be parsed into a datetime
        /// false if an exception occurs
        /// </summary>
        /// <param name="inValue">The string to parse</param>
        /// <returns>true of false</returns>
		public bool IsDate(string inValue)
		{
		try
			{
			     DateTime myDate;
			     // Parsing follows the current culture, so the same text can give a different
			     // answer on another machine.
			     myDate = DateTime.Parse(inValue);
			     return true;
			 }
		catch
			{
			     return false;
			 }
		}

        /// <summary>
        /// Method to return a the string formated version of a passed float
        /// </summary>
        /// <param name="number">the float to format</param>
        /// <param name="format">the format for the returned string</param>
        /// <returns></returns>
		public string FormatSingle ( float number, string format )
		{      
			string tempString = number.ToString(format);
			return tempString; 
		}

	}
}
