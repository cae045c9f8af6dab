/*
 * Produces and checks 11-character keys that encode a number. Each key carries two values written
 * in the letters alphabet: the number and its complement against maxKeyIndex. The digits of the
 * two values are interleaved, and the random rotation offset is appended as the final letter.
 * decryptKey normalises the input, strips the offset, and splits the digits back apart. It accepts
 * the key only when the two decoded values add up to maxKeyIndex.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CryptScript : MonoBehaviour
{
	public CryptScript()
	{
		this.letters = "Z1P2L345A6D7E8H9BKMRSTVWXY";
		this.lettersLower = "z1p2l345a6d7e8h9bkmrstvwxy";
		this.maxKeyIndex = 9999999;
	}

	/// <summary>
	/// Writes number in base length-of-letters, shifting each digit by rindex with wrap-around. It
	/// always emits at least one digit. For example, number 0 yields letters[rindex].
	/// </summary>
	public virtual string convertToString(int number, int rindex)
	{
		string result = string.Empty;
		for (;;)
		{
			int digit = number % Extensions.get_length(this.letters);
			number /= Extensions.get_length(this.letters);
			digit += rindex;
			if (digit >= Extensions.get_length(this.letters))
			{
				digit -= Extensions.get_length(this.letters);
			}
			result = RuntimeServices.op_Addition(this.letters.Substring(digit, 1), result);
			if (number <= 0)
			{
				break;
			}
		}
		// Pads on the left with letters[rindex], which is the rotated form of digit 0, up to five
		// characters. convertKeyBack therefore reads the padding as leading zeros.
		while (Extensions.get_length(result) < 5)
		{
			result = RuntimeServices.op_Addition(this.letters.Substring(rindex, 1), result);
		}
		return result;
	}

	public virtual string generateKey(int numKey)
	{
		int rindex = UnityEngine.Random.Range(0, Extensions.get_length(this.letters));
		string firstPart = this.convertToString(numKey, rindex);
		// With numKey between 0 and maxKeyIndex, both parts fit five digits. Interleaving them and
		// appending the offset letter gives 5+5+1 = 11 characters, the length decryptKey requires.
		string secondPart = this.convertToString(this.maxKeyIndex - numKey, rindex);
		string key = string.Empty;
		for (int i = 0; i < Extensions.get_length(firstPart); i++)
		{
			key = RuntimeServices.op_Addition(RuntimeServices.op_Addition(key, firstPart.Substring(i, 1)), secondPart.Substring(i, 1));
		}
		key = RuntimeServices.op_Addition(key, this.letters.Substring(rindex, 1));
		return key;
	}

	public virtual string checkLetter(string letter)
	{
		// A lowercase letter maps to the letter at the same index in letters. Any character in
		// neither alphabet becomes empty, so separators such as dashes are dropped before the
		// length check.
		int index = this.letters.IndexOf(letter);
		string result;
		if (index >= 0)
		{
			result = letter;
		}
		else
		{
			int lowerIndex = this.lettersLower.IndexOf(letter);
			result = ((lowerIndex >= 0) ? this.letters.Substring(lowerIndex, 1) : string.Empty);
		}
		return result;
	}

	public virtual int convertKeyBack(string key, int rindex)
	{
		int value = 0;
		for (int i = 0; i < Extensions.get_length(key); i++)
		{
			int digit = this.letters.IndexOf(key.Substring(i, 1));
			// This undoes the rotation from convertToString. For example, with rindex 3, a stored
			// index of 1 is restored to 26 + 1 - 3 = 24.
			if (rindex > digit)
			{
				digit = Extensions.get_length(this.letters) + digit - rindex;
			}
			else
			{
				digit -= rindex;
			}
			if (digit >= 0)
			{
				value = value * Extensions.get_length(this.letters) + digit;
			}
		}
		return value;
	}

	public virtual string decryptKey(string key)
	{
		string cleaned = string.Empty;
		for (int i = 0; i < Extensions.get_length(key); i++)
		{
			cleaned = RuntimeServices.op_Addition(cleaned, this.checkLetter(key.Substring(i, 1)));
		}
		string result;
		// The length is counted after invalid characters are removed, so a key typed with extra
		// separators can still pass.
		if (Extensions.get_length(cleaned) != 11)
		{
			result = "Error: Illegal Length";
		}
		else
		{
			string indexLetter = cleaned.Substring(Extensions.get_length(cleaned) - 1, 1);
			int rindex = this.letters.IndexOf(indexLetter);
			cleaned = cleaned.Substring(0, Extensions.get_length(cleaned) - 1);
			string firstHalf = string.Empty;
			string secondHalf = string.Empty;
			// Even positions hold the digits of the number, and odd positions hold the digits of
			// its complement, matching the interleaving in generateKey.
			for (int j = 0; j < Extensions.get_length(cleaned); j += 2)
			{
				firstHalf = RuntimeServices.op_Addition(firstHalf, cleaned.Substring(j, 1));
				if (Extensions.get_length(cleaned) > j + 1)
				{
					secondHalf = RuntimeServices.op_Addition(secondHalf, cleaned.Substring(j + 1, 1));
				}
			}
			int firstValue = this.convertKeyBack(firstHalf, rindex);
			int secondValue = this.convertKeyBack(secondHalf, rindex);
			// A valid key returns the decoded number as a string. Otherwise the result is an error
			// message, so callers must tell the two apart by content.
			result = ((firstValue + secondValue == this.maxKeyIndex) ? firstValue.ToString() : "Error: Illegal Key");
		}
		return result;
	}

	public virtual void Start()
	{
	}

	public virtual void Main()
	{
	}

	private string letters;

	private string lettersLower;

	private int maxKeyIndex;
}
