using System;
using System.Text;

namespace PritaTra
{
	/// <summary>
	/// Utility class for breaking out the tokens of a string.
	/// </summary>
	public class StringTokenizer
	{
		/// <summary>
		/// The delimiter for separating tokens in a string.
		/// </summary>
		public char Delimiter
		{
			get { return mDelimiter; }
			set { mDelimiter = value; }
		}

		/// <summary>
		/// A string of characters to ignore while parsing. Any character contained
		/// in the IgnoreCharacters string will simply be skipped instead of added
		/// to the parsed string.
		/// </summary>
		public string IgnoreCharacters
		{
			get { return mIgnoreCharacters; }
			set { mIgnoreCharacters = value; }
		}
		
		/// <summary>
		/// When true, the delimiter character will be treated as a separate
		/// token rather than being considered the end of a token. Default value
		/// is false.
		/// </summary>
		public bool DelimiterIsAToken
		{
			get { return mDelimiterIsAToken; }
			set { mDelimiterIsAToken = value; }
		}

		public StringTokenizer(string line, char delimiter)
		{
			mLine = line;
			mDelimiter = delimiter;
			mIndex = 0;
			mDelimiterIsAToken = false;
		}
		
		
		/// <summary>
		/// Advances the read pointer to the end of the next consecutive series of delimiter characters.
		/// Has no effect if the read pointer is pointing at a non-delimiter character.
		/// </summary>
		public void SkipToDelimiter()
		{
			while(mIndex < mLine.Length && mLine[mIndex] == mDelimiter)
				mIndex++;
		}

		/// <summary>
		/// Reads the next token from the string.
		/// </summary>
		/// <returns></returns>
		public string GetNextToken()
		{
			StringBuilder newString = new StringBuilder();

			// With DelimiterIsAToken set, a run of delimiters comes back as a single token, so
			// ",,a" gives ",," and then "a".
			while(mIndex < mLine.Length && mLine[mIndex] == mDelimiter)
			{
				// Delimiter is a token
				if (mDelimiterIsAToken)
					newString.Append(mLine[mIndex]);
				mIndex++;
			}
			if (mDelimiterIsAToken && newString.ToString().Length > 0)
				// We need to return the delimiter token and stop
				return newString.ToString();

			
			while(mIndex < mLine.Length && mLine[mIndex] != mDelimiter)
			{
				// Ignored characters are dropped from the token but do not end it, so with ignore
				// set to "-", "a-b" gives "ab".
				if (mIgnoreCharacters == null || mIgnoreCharacters.IndexOf(mLine[mIndex]) == -1)	// Ignore list is null or char is not in the ignore string
					newString.Append(mLine[mIndex]);
				mIndex++;
			}

			if (newString.Length > 0)
				return newString.ToString();
			// A token of nothing but ignored characters is passed over; null means the end of the
			// line.
			if (mIndex < mLine.Length)
				return GetNextToken();
			return null;
		}
		

		/// <summary>
		/// Reads a quoted string starting from the read pointer.
		/// Ignores leading tokens and stops reading at the end quote or
		/// end of the string.
		/// </summary>
		/// <returns></returns>
		public string GetQuotedString()
		{
			StringBuilder newString = new StringBuilder();
			
			// Only delimiters are skipped before the opening quote; any other character makes the
			// method return null without moving past it.
			while (mIndex < mLine.Length && (mLine[mIndex] == mDelimiter && mLine[mIndex] != '"'))
				mIndex++;

			if (mIndex < mLine.Length && mLine[mIndex] == '"')
			{
				// We found the start of a quoted string
				mIndex++;
				// An unmatched opening quote reads through to the end of the line.
				while(mIndex < mLine.Length && mLine[mIndex] != '"')
				{
					newString.Append(mLine[mIndex]);
					mIndex++;
				}
				if (mIndex < mLine.Length && mLine[mIndex] == '"')
					mIndex++;	// Advance so the read ptr is past the ending quote
			}

			// An empty pair of quotes gives null, the same result as finding no quote at all.
			if (newString.Length > 0)
				return newString.ToString();
			return null;
		}

		/// <summary>
		/// Gets the remaining text from the point in the parsed line where
		/// the read pointer (mIndex) is pointing.
		/// </summary>
		/// <returns></returns>
		public string GetRemainingText()
		{
			while (mIndex < mLine.Length && mLine[mIndex] == mDelimiter)
				mIndex++;	// Skip leading delimiters
			// At end of line this returns an empty string, never null.
			return mLine.Substring(mIndex);
		}
		
		
		
		
		
		// Private fields
		
		private string	mLine;
		private char	mDelimiter;


		// Next char to read
		private	int		mIndex;

		private string	mIgnoreCharacters;
		private	bool	mDelimiterIsAToken;
	}
}
