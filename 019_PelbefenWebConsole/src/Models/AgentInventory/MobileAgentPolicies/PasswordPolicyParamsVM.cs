/*
 * Holds the password section of a mobile device policy as form fields and converts it to and from
 * JSON through PasswordPolicyToSerialized. One constructor parses such JSON, and
 * GetSerializedParams writes it back. InitPasswordQualities fills the list of selectable quality
 * levels with localized labels, and the list stays null until that method runs; the constructors
 * taking a localizer call it for you. Validate checks the selected quality and the minimum length.
 */
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared.AgentsInventory;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentPolicies
{
    public class PasswordPolicyParamsVM
    {
        [Display(Name = "Minimum length")]
        public int minLength { get; set; }

        [Display(Name = "Minimum uppercase letters")]
        public int minUpperCase { get; set; }

        [Display(Name = "Minimum lowercase letters")]
        public int minLowerCase { get; set; }

        [Display(Name = "Minimum numeric characters")]
        public int minNumeric { get; set; }

        [Display(Name = "Minimum special characters")]
        public int minSymbols { get; set; }

        [Display(Name = "Minimum letters")]
        public int minLetters { get; set; }

        /// <summary>
        /// This list is filled only by InitPasswordQualities and is never serialized, so it must be
        /// rebuilt after parsing or model binding.
        /// </summary>
        public List<PasswordQualityPolicyVM> PasswordQualities { get; set; }

        [Display(Name = "Password quality")]
        [Required(ErrorMessage = "Password quality is required!")]
        public int SelectedPasswordQuality { get; set; }

        [Display(Name = "Interval forcing password to be changed [days]")]
        public int? passwordChangeInterval { get; set; }

        [Display(Name = "Number of passwords in history")]
        public int? numberOfPasswordsInHistory { get; set; }

        [Display(Name = "Maximum failed password attempts for wipe")]
        public int? maxFailedAttemptsForWipe { get; set; }

        public bool numericPasswordComplex { get; set; } = false;


        /// <summary>
        /// This constructor does not build the quality list, so PasswordQualities stays null until
        /// InitPasswordQualities is called.
        /// </summary>
        public PasswordPolicyParamsVM() : base() { }

        public PasswordPolicyParamsVM(IStringLocalizer localizer) : base()
        {
            this.InitPasswordQualities(localizer);
        }

        /// <summary>
        /// parameters must be JSON in the shape of PasswordPolicyToSerialized. Keys missing from it
        /// keep the DTO defaults, such as 0 for the minimums and null for the optional settings. If
        /// the text is the JSON literal null, deserialization returns null and the field reads
        /// below throw.
        /// </summary>
        public PasswordPolicyParamsVM(string parameters, IStringLocalizer localizer) : base()
        {
            PasswordPolicyToSerialized serialized = JsonConvert.DeserializeObject<PasswordPolicyToSerialized>(parameters);
            this.minLength = serialized.minLength;
            this.minUpperCase = serialized.minUpperCase;
            this.minLowerCase = serialized.minLowerCase;
            this.minNumeric = serialized.minNumeric;
            this.minSymbols = serialized.minSymbols;
            this.minLetters = serialized.minLetters;
            this.SelectedPasswordQuality = serialized.passwordQuality;
            this.passwordChangeInterval = serialized.passwordChangeInterval;
            this.numberOfPasswordsInHistory = serialized.numberOfPasswordsInHistory;
            this.maxFailedAttemptsForWipe = serialized.maxFailedAttemptsForWipe;
            this.numericPasswordComplex = serialized.numericPasswordComplex;
            // The quality list comes from the localizer, not the JSON, which holds only the
            // selected value.
            this.InitPasswordQualities(localizer);
        }

        public string GetSerializedParams()
        {
            // Copies every setting into the plain DTO, so the JSON carries the values but not the
            // localized quality list.
            PasswordPolicyToSerialized forSerialization = new PasswordPolicyToSerialized()
            {
                minLength = this.minLength,
                minUpperCase = this.minUpperCase,
                minLowerCase = this.minLowerCase,
                minNumeric = this.minNumeric,
                minSymbols = this.minSymbols,
                minLetters = this.minLetters,
                passwordQuality = this.SelectedPasswordQuality,
                passwordChangeInterval = this.passwordChangeInterval,
                numberOfPasswordsInHistory = this.numberOfPasswordsInHistory,
                maxFailedAttemptsForWipe = this.maxFailedAttemptsForWipe,
                numericPasswordComplex = this.numericPasswordComplex,
            };
            return JsonConvert.SerializeObject(forSerialization);
        }

        /// <summary>
        /// Builds six entries in a fixed order, each sharing the same localizer. Calling it again
        /// replaces the list.
        /// </summary>
        public void InitPasswordQualities(IStringLocalizer localizer) {
            this.PasswordQualities = new List<PasswordQualityPolicyVM> {
                    new PasswordQualityPolicyVM(MobileDevicePolicyPasswordQuality.NONE, localizer),
                    new PasswordQualityPolicyVM(MobileDevicePolicyPasswordQuality.SOMETHING, localizer),
                    new PasswordQualityPolicyVM(MobileDevicePolicyPasswordQuality.NUMERIC, localizer),
                    new PasswordQualityPolicyVM(MobileDevicePolicyPasswordQuality.ALPHABETIC, localizer),
                    new PasswordQualityPolicyVM(MobileDevicePolicyPasswordQuality.ALPHANUMERIC, localizer),
                    new PasswordQualityPolicyVM(MobileDevicePolicyPasswordQuality.COMPLEX, localizer),
                };
        }

        /// <summary>
        /// Returns true only when both checks pass. errorMessages is always a new list, even when
        /// the result is true.
        /// </summary>
        public bool Validate(out List<String> errorMessages)
        {
            errorMessages = new List<String>();
            // SOMETHING is refused at once without adding any message, so the caller gets false
            // with an empty list.
            if (this.SelectedPasswordQuality == (int)MobileDevicePolicyPasswordQuality.SOMETHING)
            {
                return false;
            }
            // Any quality other than NONE needs a minimum length of at least 4. For example,
            // NUMERIC with minLength 3 adds the message and returns false, while NONE with
            // minLength 0 passes. No other minimum is checked.
            if (this.SelectedPasswordQuality != (int)MobileDevicePolicyPasswordQuality.NONE && this.minLength < 4)
            {
                errorMessages.Add("Minimum password length should not be less than 4!");
            }
            if (errorMessages.Count > 0)
            {
                return false;
            }
            return true;
        }
    }
}
