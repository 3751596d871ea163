/*
 * Parameters for passing an issue to another instance: user name, password, API URL, DralaDexId
 * and an SSL switch. Only EncryptedPassword holds the password, and it is both the required field
 * and the one saved in JSON.
 */
using Pelbefen.Shared.Cryptography;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class PelbefenTransferIssueParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => 128;

        [Required(ErrorMessage = "Username is required!")]
        [Display(Name = "Username")]
        public string? Username { get; set; }

        /// <summary>
        /// Reading always yields an empty string, so the password is never shown again; any
        /// assignment replaces EncryptedPassword with its encrypted form.
        /// </summary>
        [Display(Name = "Password")]
        public string? Password { get => string.Empty; set => EncryptedPassword = SecretCryptography.Encrypt(value); }
        [Required(ErrorMessage = "Password is required!")]
        public string? EncryptedPassword { get; set; }
        [Required(ErrorMessage = "Pelbefen API url is required!")]
        [Display(Name = "Pelbefen API url")]
        public string? PelbefenInstanceUrl { get; set; }

        [Required(ErrorMessage = "DralaDexId is required!")]
        [Display(Name = "DralaDexId")]
        public string? DralaDexId { get; set; }

        [Display(Name = "Disable SSL")]
        public bool DisableSSL { get; set; }

        public override PelbefenTransferIssueParamsVM FromJson(string value)
        {
            EncryptedPassword = string.Empty;
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PelbefenTransferIssueParamsVM>(value)!;
        }
    }
}
