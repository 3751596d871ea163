/*
 * Builds country names in the app's language from Nager.Country data. Each lookup maps the app
 * language code to a Nager translation language, asks the translation provider for the name, and
 * falls back to the country's common name when no translation comes back. GetCountries produces
 * dropdown items, and GetCountryName resolves a single code.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Nager.Country;
using Nager.Country.Translation;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.Web.Console.Helpers
{
	public class CountryHelper
	{
		public static IEnumerable<SelectListItem> GetCountries(Pelbefen.Shared.LanguageCode languageCode)
		{
			var countryProvider = new CountryProvider();
			var translationProvider = new TranslationProvider();
			var countries = countryProvider.GetCountries();
			// The Select is lazy, so names are translated again each time the sequence is
			// enumerated; each item's value is the alpha-2 code.
			return countries.Select(country => {
				var name = translationProvider.GetCountryTranslatedName(country.Alpha2Code, MapToNagerLanguage(languageCode)) ?? country.CommonName;
				return new SelectListItem(name, country.Alpha2Code.ToString());
			});
		}
		public static string GetCountryName(string alpha2Code, Pelbefen.Shared.LanguageCode languageCode)
		{
			var countryProvider = new CountryProvider();
			var translationProvider = new TranslationProvider();
			var country = countryProvider.GetCountry(alpha2Code);
			// A code for which the provider yields null is returned as given.
			if (country == null)
				return alpha2Code;
			return translationProvider.GetCountryTranslatedName(country.Alpha2Code, MapToNagerLanguage(languageCode)) ?? country.CommonName;
		}

		/// <summary>
		/// Any app language code not listed here falls back to English.
		/// </summary>
		private static Nager.Country.Translation.LanguageCode MapToNagerLanguage(Pelbefen.Shared.LanguageCode appLanguage) => appLanguage switch
		{
			Pelbefen.Shared.LanguageCode.EN_US => Nager.Country.Translation.LanguageCode.En,
			Pelbefen.Shared.LanguageCode.PL_PL => Nager.Country.Translation.LanguageCode.Pl,
			Pelbefen.Shared.LanguageCode.DE_DE => Nager.Country.Translation.LanguageCode.De,
			Pelbefen.Shared.LanguageCode.ES_ES => Nager.Country.Translation.LanguageCode.Es,
			Pelbefen.Shared.LanguageCode.FR_FR => Nager.Country.Translation.LanguageCode.Fr,
			Pelbefen.Shared.LanguageCode.VI_VN => Nager.Country.Translation.LanguageCode.Vi,
			Pelbefen.Shared.LanguageCode.NL_NL => Nager.Country.Translation.LanguageCode.Nl,
			_ => Nager.Country.Translation.LanguageCode.En
		};
	}
}
