/*
 * Supplies dialog texts by key. Translate looks a key up in Translations, and
 * PopulateFromDefaultTranslations replaces that dictionary with built-in words for a language
 * code.
 */
using System.Collections.Generic;

namespace BelnoTra.Hybrid.Utilities
{
	public static class TranslationHelper
	{
		/// <summary>
		/// Public and replaceable, so other code may load its own texts; a key missing from it is
		/// shown as the key itself.
		/// </summary>
		public static Dictionary<string, string> Translations = new Dictionary<string, string>();

		/// <summary>
		/// Keys and each language's array are matched by position, so both must keep the same order
		/// and length.
		/// </summary>
		private static readonly string[] Keys = { "CloseAppTitle", "CloseAppMessage", "Yes", "No" };

		private static readonly Dictionary<string, string[]> DefaultTranslations = new Dictionary<string, string[]>()
		{
			{ "no", new[] { "Lukk appen", "Vil du lukke appen?", "Ja", "Nei" } },
			{ "en", new[] { "Close app", "Do you want to close the app?", "Yes", "No" } },
			{ "sv", new[] { "Stäng appen", "Vill du stänga appen?", "Ja", "Nej" } },
			{ "da", new[] { "Luk appen", "Vil du lukke appen?", "Ja", "Nej" } },
			{ "es", new[] { "Cerrar la aplicación", "¿Desea cerrar la aplicación?", "Sí", "No" } }
		};

		/// <summary>Fills Translations with the framework's own dialog words; an unknown language gets English.</summary>
		public static void PopulateFromDefaultTranslations(string language)
		{
			// A null language counts as unknown; for example, "de" gets the English words.
			var words = DefaultTranslations.TryGetValue(language ?? "", out var found) ? found : DefaultTranslations["en"];
			// A new dictionary replaces the old one, dropping any texts set before.
			Translations = new Dictionary<string, string>();
			for (int i = 0; i < Keys.Length; i++)
			{
				Translations[Keys[i]] = words[i];
			}
		}

		public static string Translate(string key)
		{
			// For example, Translate("Yes") gives "Ja" after populating with "no", and "Yes" if
			// nothing was loaded.
			return Translations.TryGetValue(key, out var text) ? text : key;
		}
	}
}
