/*
 * Asset data: an icon, a title, sections of heading, text and link, and a loadedLayout flag.
 */
using System;
using UnityEngine;

public class Readme : ScriptableObject
{
	public Texture2D icon;
	public string title;

	[Serializable]
	public class Section
	{
		public string heading, text, linkText, url;
	}

	public Section[] sections;

	public bool loadedLayout;
}
