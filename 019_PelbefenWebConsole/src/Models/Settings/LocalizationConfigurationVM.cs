/*
 * Language settings: the languages users may choose and the application default, plus a fixed
 * dropdown of seven languages built in the constructor.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class LocalizationConfigurationVM
    {
        /// <summary>
        /// Required fails on a null list and MinLength(1) on an empty one, so at least one language
        /// must be posted.
        /// </summary>
        [Display(Name = "User avalaible languages")]
        [Required]
        [MinLength(1)]
        public List<LanguageCode> UserAvalaibleLanguages { get; set; }


        [Display(Name = "Application default language")]
        public LanguageCode AppDefaultLanguage { get; set; }


        /// <summary>
        /// Unlike the dropdowns in the other settings models, this one has a setter.
        /// </summary>
        public SelectList AvalaibleLanguages { get; set; }

        public LocalizationConfigurationVM()
        {
            // Each option shows a two-letter code and posts the integer of the matching
            // LanguageCode, so "PL" posts the value of PL_PL.
            AvalaibleLanguages = new SelectList(new List<SelectListItem>()
            {
                new SelectListItem("EN", ((int)LanguageCode.EN_US).ToString()),
                new SelectListItem("PL", ((int)LanguageCode.PL_PL).ToString()),
                new SelectListItem("DE", ((int)LanguageCode.DE_DE).ToString()),
                new SelectListItem("ES", ((int)LanguageCode.ES_ES).ToString()),
                new SelectListItem("FR", ((int)LanguageCode.FR_FR).ToString()),
                new SelectListItem("VI", ((int)LanguageCode.VI_VN).ToString()),
                new SelectListItem("NL", ((int)LanguageCode.NL_NL).ToString()),
            }, "Value", "Text");
        }
    }
}
