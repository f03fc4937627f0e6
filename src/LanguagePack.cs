/*
 * Loads the strings of one language from a binary pack and answers lookups by string ID. Create
 * wraps the stream in a BinaryReader and runs DeserializeLanguagePack, which reads the ID list and
 * then walks every language block in order. It keeps only the selected language and skips the
 * others by their length prefixes. Every count and length in the pack is big-endian, so each one
 * passes through ReverseInt or ReverseShort.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

public static class LanguagePack {
	
	public static string news = null;
	public static string newsHeader = null;
	
	private static int numLanguages = 0;
	/// <summary>
	/// Stays -1 until a Create call parses the whole pack; it is used only in the lookup failure
	/// log.
	/// </summary>
	private static int currentLanguageID = -1;
	private static Dictionary<string, string> StringTranslations;
	/// <summary>
	/// DeSerializeString replaces this array with the one ReadBytes returns, so longer strings are
	/// still read whole.
	/// </summary>
	private static byte[] byteBuffer = new byte[MAX_STRING_LETTERS];
	

	private const int MAX_STRING_LETTERS = 1536;
	
	/// <summary>
	/// Read errors are logged and swallowed. StringTranslations is created before the language
	/// blocks are read, so a failure partway leaves a partly filled table and currentLanguageID
	/// unchanged.
	/// </summary>
	public static void Create(MemoryStream langPack, int selectedLanguage) {
		try {
			BinaryReader readerLanguage = new BinaryReader(langPack);
			DeserializeLanguagePack(readerLanguage, selectedLanguage);
			readerLanguage.Close();
			currentLanguageID = selectedLanguage;
		} catch (System.Exception e) {
			Debug.Log("Error when loading lang pack!");
			Debug.Log(e.StackTrace);
		}
	}
	
	/// <summary>
	/// An unknown ID throws inside the lookup and the ID itself is returned, so an untranslated key
	/// shows as its raw ID.
	/// </summary>
	public static string GetTranslatedString(string stringID) {
		if (StringTranslations == null) {
			Debug.Log("Must use Create() method first!");
			return "NO_LANG";
		}
		try {
			return StringTranslations[stringID];
		} catch (System.Exception) {
			Debug.Log("Exception when taking string: " + currentLanguageID + "," + stringID + ",");
			return stringID;
		}		
	}
	
	/// <summary>
	/// On little-endian hosts this swaps the two bytes: bytes 00 41 read by ReadInt16 give 0x4100,
	/// and the swap turns that into 0x0041.
	/// </summary>
	private static int ReverseShort(System.Int16 val)
	{
		byte[] intAsBytes = BitConverter.GetBytes(val);
		
		if (BitConverter.IsLittleEndian)
	    {
			byte tempByte;
			int lastByte = intAsBytes.Length - 1;
			for (int i = 0; i < intAsBytes.Length / 2; i++)
		    {
				tempByte = intAsBytes[i];
		        intAsBytes[i] = intAsBytes[lastByte];
		        intAsBytes[lastByte] = tempByte;
		        lastByte--;
		    }
		}
		
		return BitConverter.ToInt16(intAsBytes, 0);
	}
	
	/// <summary>
	/// Same swap for four bytes, pairing byte 0 with 3 and 1 with 2: bytes 00 00 00 05 read as
	/// 0x05000000 come back as 5.
	/// </summary>
	private static int ReverseInt(int val)
	{
		byte[] intAsBytes = BitConverter.GetBytes(val);
		
		if (BitConverter.IsLittleEndian)
	    {
			byte tempByte;
			int lastByte = intAsBytes.Length - 1;
			for (int i = 0; i < intAsBytes.Length / 2; i++)
		    {
				tempByte = intAsBytes[i];
		        intAsBytes[i] = intAsBytes[lastByte];
		        intAsBytes[lastByte] = tempByte;
		        lastByte--;
		    }
		}
		
		return BitConverter.ToInt32(intAsBytes, 0);
	}
	
	/// <summary>
	/// ID strings are a byte count followed by that many UTF-8 bytes.
	/// </summary>
	private static string DeSerializeString(BinaryReader dis) {
		int length = LanguagePack.ReverseInt(dis.ReadInt32());
		Debug.Log("Length: " + length);
		byteBuffer = dis.ReadBytes(length);
		return new string(System.Text.Encoding.UTF8.GetChars(byteBuffer, 0, byteBuffer.Length));
	}
	
	/// <summary>
	/// Translated strings are a count of UTF-16 units, each stored as two big-endian bytes.
	/// </summary>
	private static string DeSerializeString2(BinaryReader dis) {
		int length = LanguagePack.ReverseInt(dis.ReadInt32());
	
		Debug.Log("Length: " + length);
		string str = string.Empty;
		for (int i = 0; i < length; i++) {
			str+=(char)LanguagePack.ReverseShort(dis.ReadInt16());
		}
		return str;
	}
	
	private static void DeserializeLanguagePack(BinaryReader dis, int selectedLanguage) {
		int numStringIDs = LanguagePack.ReverseInt(dis.ReadInt32());
		
		Debug.Log("Number of stringIDs = " + numStringIDs);
		Debug.Log("Deserializing IDs");
		List<string> stringIDs = new List<string>();
		for (int i = 0; i < numStringIDs; i++) {
			
			dis.ReadInt32();
		
			string stringID = DeSerializeString(dis);
			Debug.Log("String: " + stringID);
			stringIDs.Add(stringID);
			
			dis.ReadInt32();
			
		}
		
		numLanguages = LanguagePack.ReverseInt(dis.ReadInt32());
		Debug.Log("Number of languages = " + numLanguages);
		StringTranslations = new Dictionary<string, string>();
		Debug.Log("Deserializing translated strings");
		for (int i = 0; i < numLanguages; i++) {
			int languageByteSize =  LanguagePack.ReverseInt(dis.ReadInt32());
			// The header size counts 16-bit units, so twice that many bytes are skipped.
			dis.ReadBytes(languageByteSize*2);
			
			for (int j = 0; j < numStringIDs; j++) {
				// Translations match IDs by position. A repeated ID makes Add throw and stops
				// Create. A selectedLanguage outside the language count leaves the table empty.
				if (selectedLanguage == i) {
					string oneString = DeSerializeString2(dis);
					Debug.Log("Translated string: " + oneString);
					StringTranslations.Add(stringIDs[j], oneString);				
				}
				else {
			
					int charSize =  LanguagePack.ReverseInt(dis.ReadInt32());
					dis.ReadBytes(charSize*2);
				}
			}
			
			// Image entries are skipped by byte size, even for the selected language, so the next
			// block starts in place.
			int numImages =  LanguagePack.ReverseInt(dis.ReadInt32());
			for (int k = 0; k < numImages; k++) {
				int imageSize =  LanguagePack.ReverseInt(dis.ReadInt32());
				dis.ReadBytes(imageSize);
			}			
		}
	}
	
}
