/*
 * Sets the static Instance on Awake and loads a fixed word table. Its keys include the
 * GameOverType names Escaped and Timing, each mapped to its display text.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageManager : MonoBehaviour
{
	public static LanguageManager Instance;

	public Language ActiveLanguage;

	void Awake ()
	{
		Instance = this;
		ActiveLanguage = new Language ();
		ActiveLanguage.Words = new Dictionary<string, string> {
			{ "Resume", "Resume" },
			{ "Escaped", "The target escaped!" },
			{ "Timing", "Wrong timing!" }
		};
	}
}

public class Language
{
	public Dictionary<string, string> Words;
}
