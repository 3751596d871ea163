using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    /// <summary>
    /// Language settings: which languages users may choose and the application default.
    /// </summary>
    public class LocalizationConfigurationVM
    {
        [Display(Name = "User avalaible languages")]
        [Required]
        [MinLength(1)]
        public List<LanguageCode> UserAvalaibleLanguages { get; set; }


        /// <summary>
        /// Not checked against UserAvalaibleLanguages here.
        /// </summary>
        [Display(Name = "Application default language")]
        public LanguageCode AppDefaultLanguage { get; set; }


        public SelectList AvalaibleLanguages { get; set; }

        public LocalizationConfigurationVM()
        {
            // Only these seven languages are offered, shown by short code and bound by the enum's
            // integer.
            AvalaibleLanguages = new SelectList(new List<SelectListItem>()
            {
                new SelectListItem("EN", ((int)LanguageCode.English).ToString()),
                new SelectListItem("PL", ((int)LanguageCode.Polish).ToString()),
                new SelectListItem("DE", ((int)LanguageCode.German).ToString()),
                new SelectListItem("ES", ((int)LanguageCode.Spanish).ToString()),
                new SelectListItem("FR", ((int)LanguageCode.French).ToString()),
                new SelectListItem("VI", ((int)LanguageCode.Vietnamese).ToString()),
                new SelectListItem("NL", ((int)LanguageCode.Dutch).ToString()),
            }, "Value", "Text");
        }
    }
}
