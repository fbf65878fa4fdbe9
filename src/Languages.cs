using System;

/// <summary>
/// Language indexes as TextManager.GetLanguage returns them; the index also picks the entry of
/// TextManager.langs and of LogoLang.logos.
/// </summary>
[Serializable]
public class Languages
{
	public const int ENGLISH = 0;
	
	/// <summary>
	/// ULabel mirrors left alignments for this language.
	/// </summary>
	public const int ARABIC = 3;
}
