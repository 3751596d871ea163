/*
 * View model for general appearance and address settings. Four images (Logo, MenuLogo,
 * MenuLogoAlt, LoginBackground) each appear as a string, an ImageUploadVM upload field and a
 * matching *_alt string. Favicon is a string only. The constructor builds the menu-colour
 * dropdown.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class GeneralConfigurationVM
    {
        public GeneralConfigurationVM()
        {
            // Offers only Dark and Base, each posting the enum member's integer as a string so it
            // binds back to MenuColor.
            AvalaibleMenuColors = new SelectList(new List<SelectListItem>() { new SelectListItem("Dark", ((int)MainMenuColor.Dark).ToString()), new SelectListItem("Base", ((int)MainMenuColor.Base).ToString()) }, "Value", "Text");
        }


        [Display(Name = "Logo")]
        public string Logo { get; set; }


        /// <summary>
        /// Shares the label "Logo" with the string property above, so both render with the same
        /// caption.
        /// </summary>
        [Display(Name = "Logo")]
        public ImageUploadVM File { get; set; }


        [Display(Name = "MenuLogo")]
        public string MenuLogo { get; set; }


        [Display(Name = "MenuLogo")]
        public ImageUploadVM MenuLogoFile { get; set; }


        [Display(Name = "MenuLogoAlt")]
        public string MenuLogoAlt { get; set; }


        [Display(Name = "MenuLogoAlt")]
        public ImageUploadVM MenuLogoAltFile { get; set; }


        [Display(Name = "LoginBackground")]
        public string LoginBackground { get; set; }


        [Display(Name = "LoginBackgroundFullScreen")]
        public bool LoginBackgroundFullScreen { get; set; }


        [Display(Name = "LoginBackground")]
        public ImageUploadVM LoginBackgroundFile { get; set; }


        [Display(Name = "HideNotifficationsForClient")]
        public bool HideNotifficationsForClient { get; set; }


        [Display(Name = "HideNavigationSearch")]
        public bool HideNavigationSearch { get; set; }


        [Display(Name = "CreateAnonymousIssuesFromLoginPage")]
        public bool CreateAnonymousIssuesFromLoginPage { get; set; }


        [Display(Name = "MainMenuTitle")]
        public string MainMenuTitle { get; set; }


        [Display(Name = "Theme")]
        public string Theme { get; set; }

        [Display(Name = "Menu color")]
        public MainMenuColor MenuColor { get; set; }


        [Display(Name = "BaseURL")]
        public string BaseURL { get; set; }


        [Display(Name = "WebApiBaseURL")]
        public string WebApiBaseURL { get; set; }


        [Display(Name = "URL Helix API")]
        public string HelixApiURL { get; set; }

        /// <summary>
        /// Labelled only "TLS"; the property name ties it to the Helix API URL above.
        /// </summary>
        [Display(Name = "TLS")]
        public bool HelixApiTLSEnabled { get; set; }


        [Display(Name = "Favicon")]
        public string Favicon { get; set; }


        [Display(Name = "Page title")]
        public string PageTitle { get; set; }


        /// <summary>
        /// These four strings have no Display attribute, so any generated label falls back to the
        /// property name.
        /// </summary>
        public string Logo_alt { get; set; }
        public string LoginBackgroundFile_alt { get; set; }

        public string MenuLogoFile_alt { get; set; }

        public string MenuLogoAltFile_alt { get; set; }


        /// <summary>
        /// Get-only, so it always holds the list built in the constructor.
        /// </summary>
        public SelectList AvalaibleMenuColors { get; }

    }
}
