/// <summary>
/// The languages the settings offer; BBChangeLanguageAction maps them to "en", "fr" and "es".
/// </summary>
public enum BBLanguage {
	ENGLISH,
	FRENCH,
	SPANISH
}
