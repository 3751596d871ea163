/*
 * Holds the username, password, instance URL and DralaDexId used to synchronize data with another
 * instance, and reads them from JSON with Newtonsoft. The password is kept only in encrypted form.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    /// <summary>
    /// Parameters for synchronizing data with another Pelbefen instance.
    /// </summary>
    public class PelbefenSynchronizeDataParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => (int)RuleActionTypeEnum.PelbefenSynchronizeData;

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<PelbefenSynchronizeDataParamsVM>(value);
        }

        [Display(Name = "Data source")]
        public string[]? DataSource { get; set; }
        [Required(ErrorMessage = "Username is required!")]
        [Display(Name = "Username")]
        public string Username { get; set; }

        /// <summary>
        /// Required applies to the encrypted form. It is filled either directly or by the Password
        /// setter.
        /// </summary>
        [Required(ErrorMessage = "Password is required!")]
        public string EncryptedPassword { get; set; }

        /// <summary>
        /// The getter always returns an empty string. The setter encrypts only while
        /// EncryptedPassword is still empty, so once a value is stored, later Password values are
        /// ignored. When JSON lists EncryptedPassword before Password, the stored value wins.
        /// </summary>
        [Display(Name = "Password")]
        public string? Password
        {
            get => string.Empty;
            set
            {
                if (String.IsNullOrEmpty(this.EncryptedPassword))
                {
                    this.EncryptedPassword = SecretCryptography.Encrypt(value);
                }
            }
        }
        [Required(ErrorMessage = "Pelbefen API url is required!")]
        [Display(Name = "Pelbefen API url")]
        public string PelbefenInstanceUrl { get; set; }
        [Required(ErrorMessage = "DralaDexId is required!")]
        [Display(Name = "DralaDexId")]
        public Guid DralaDexId { get; set; }
        [Display(Name = "Disable SSL")]
        public bool DisableSSL { get; set; }
    }
}
