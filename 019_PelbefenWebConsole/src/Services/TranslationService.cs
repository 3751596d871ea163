/*
 * Resolves "#{key}" markers in text to the current tenant's translation for the request culture.
 * If there is none, it falls back to English and then to the bare key. Translations and
 * localization settings are both kept in the shared IMemoryCache, so repeated calls skip the API
 * until an entry expires or is removed. Translate calls GetLanguage once per call, before it scans
 * the text.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Caching.Memory;
using System.Collections.Concurrent;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.Console.Services
{
    public class TranslationService
    {
        private readonly ApiContext apiContext;
        private readonly IMemoryCache memoryCache;
        private readonly IHttpContextAccessor httpContextAccessor;

        public TranslationService(ApiContext apiContext, IMemoryCache memoryCache, IHttpContextAccessor httpContextAccessor)
        {
            this.apiContext = apiContext;
            this.memoryCache = memoryCache;
            this.httpContextAccessor = httpContextAccessor;
        }
        /// <summary>
        /// Кешированный запрос на получение настроек локализации
        /// </summary>
        public Task<LocalizationConfigurationDto> GetLocalizationSettings()
        {
            // Cached under "LocalizationSettings" with a 20-minute sliding expiration, so any read
            // within 20 minutes of the last one reuses the same settings;
            // InvalidateLocalizationSettings must remove this same key to force a refetch.
            return memoryCache.GetOrCreateAsync("LocalizationSettings", async entry =>
            {
                entry.SlidingExpiration = TimeSpan.FromMinutes(20);
                return await apiContext.Configuration.GetSection<LocalizationConfigurationDto>("localization");
            });
        }
        /// <summary>
        /// Удалить кешированный запрос на получение настроек локализации
        /// </summary>
        public void InvalidateLocalizationSettings()
        {
            memoryCache.Remove("LocalizationSettings");
        }
        /// <summary>
        /// Caps the marker loop in Translate, so text whose replacements keep producing new markers
        /// stops after 100 passes.
        /// </summary>
        private const int MaxReplacements = 100;
        public async Task<string> Translate(string? input, Guid? tenantId = default)
        {
            // Null input comes back as null, and without an HTTP context the text is returned with
            // its markers untouched.
            if (input is null)
                return input;
            if (this.httpContextAccessor.HttpContext is null)
                return input;
            var culture = this.GetLanguage();

            // An explicit tenant wins; otherwise it is read from the current user, and an
            // unresolved tenant throws even when the text holds no markers.
            if (!tenantId.HasValue)
                tenantId = this.httpContextAccessor.HttpContext.User.GetDralaDexId();
            if (!tenantId.HasValue)
                throw new InvalidOperationException("Tenant could not be determined.");

            for (int i = 0; i < MaxReplacements; i++)
            { 
                // Each pass takes the first "#{" and the first "}" anywhere in the string; if that
                // "}" comes before the "#{", scanning stops and the text is returned as it is.
                var markerStart = input.IndexOf("#{");
                var markerEnd = input.IndexOf("}");
                if (markerStart == -1 || markerEnd == -1 || markerEnd <= markerStart)
                    return input;
                // For "Hi #{greet}!" the span is "#{greet}" and the key is "greet"; the Replace
                // below then swaps every copy of that span at once.
                var markerContent = input.Substring(markerStart, markerEnd - markerStart + 1);
                var markerName = markerContent.Replace("#{", "").Replace("}", "");
                // The "Translations" entry holds one list per tenant, so each tenant gets its own
                // list and removing that entry still drops them all.
                var tenantTranslations = await this.memoryCache.GetOrCreateAsync("Translations", (entry) =>
                {
                    entry.SlidingExpiration = TimeSpan.FromHours(1);
                    return Task.FromResult(new ConcurrentDictionary<Guid, List<TranslationDto>>());
                });
                if (!tenantTranslations.TryGetValue(tenantId.Value, out var tranaslations))
                    tranaslations = tenantTranslations[tenantId.Value] = await this.apiContext.Translations.GetAllForTenantAsync(tenantId.Value);
                var localized = tranaslations.FirstOrDefault(x => x.Key == markerName)?.Entries?.FirstOrDefault(x => x.LanguageCode == culture)?.Text;
                // Missing or empty text in the request language falls back to EN_US, and if both
                // are missing the key itself is inserted, so "#{greet}" becomes "greet".
                if (string.IsNullOrEmpty(localized) && culture != LanguageCode.EN_US)
                    localized = tranaslations.FirstOrDefault(x => x.Key == markerName)?.Entries?.FirstOrDefault(x => x.LanguageCode == LanguageCode.EN_US)?.Text;
                input = input.Replace(markerContent, localized ?? markerName);
            }
            return input;
        }

        /// <summary>
        /// Получает текущий язык
        /// </summary>
        public LanguageCode GetLanguage()
        {
            if (this.httpContextAccessor.HttpContext is null)
                return LanguageCode.EN_US;
            var cultureCode = this.httpContextAccessor.HttpContext.Features.Get<Microsoft.AspNetCore.Localization.IRequestCultureFeature>().RequestCulture.Culture.ToString().ToLower();
            // The substring checks run in the listed order and the first match wins, so "fr-fr"
            // gives FR_FR, while "en-us" or any unlisted culture falls through to EN_US.
            return cultureCode switch
            {
                string s when s.Contains("pl") => LanguageCode.PL_PL,
                string s when s.Contains("de") => LanguageCode.DE_DE,
                string s when s.Contains("es") => LanguageCode.ES_ES,
                string s when s.Contains("fr") => LanguageCode.FR_FR,
                string s when s.Contains("vi") => LanguageCode.VI_VN,
                string s when s.Contains("nl") => LanguageCode.NL_NL,
                _ => LanguageCode.EN_US
            };
        }
    }
}
