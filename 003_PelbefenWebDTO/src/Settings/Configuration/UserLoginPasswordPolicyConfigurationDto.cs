/*
 * Maps password policy settings between a flat key/value dictionary and typed properties.
 * FromValues reads each known key, defaulting a missing count to 0 and a missing flag to false.
 * GetValues emits the same nine keys back as ConfigurationDto entries, writing counts with
 * int.ToString and flags with bool.ToString. That is exactly the text FromValues parses, so
 * feeding GetValues output back through FromValues gives the same values.
 */
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Settings.Configuration
{
    public class UserLoginPasswordPolicyConfigurationDto : ConfigurationModelDto
    {
        public int MinPasswordLength { get; set; }
        public int MaxPasswordLength { get; set; }
        public int MinUpperCase { get; set; }
        public int MinLowerCase { get; set; }
        public int MinNumeric { get; set; }
        public int MinSymbols { get; set; }
        public int MinLetters { get; set; }
        public bool SearchInTopPopularPasswords { get; set; }
        public bool ForcePasswordChangeOnFirstLogin { get; set; }

        /// <summary>
        /// Missing keys fall back to "0" or "False", but a present value must parse: an empty or
        /// non-numeric count makes int.Parse throw a FormatException. Example: a dictionary holding
        /// only MinUpperCase "2" gives MinUpperCase 2 and every other count 0.
        /// </summary>
        public static UserLoginPasswordPolicyConfigurationDto FromValues(Dictionary<string, string> values)
        {

            // Flags compare against true.ToString(), which is "True", using ordinal case-sensitive
            // string equality. A stored "True" becomes true, while "true" or "1" becomes false.
            return new UserLoginPasswordPolicyConfigurationDto()
            {
                MinPasswordLength = int.Parse(values.GetValueOrDefault(ConfigurationKey.UserLogin_PasswordPolicy_MinPasswordLength) ?? "0"),
                MaxPasswordLength = int.Parse(values.GetValueOrDefault(ConfigurationKey.UserLogin_PasswordPolicy_MaxPasswordLength) ?? "0"),
                MinUpperCase = int.Parse(values.GetValueOrDefault(ConfigurationKey.UserLogin_PasswordPolicy_MinUpperCase) ?? "0"),
                MinLowerCase = int.Parse(values.GetValueOrDefault(ConfigurationKey.UserLogin_PasswordPolicy_MinLowerCase) ?? "0"),
                MinNumeric = int.Parse(values.GetValueOrDefault(ConfigurationKey.UserLogin_PasswordPolicy_MinNumeric) ?? "0"),
                MinSymbols = int.Parse(values.GetValueOrDefault(ConfigurationKey.UserLogin_PasswordPolicy_MinSymbols) ?? "0"),
                MinLetters = int.Parse(values.GetValueOrDefault(ConfigurationKey.UserLogin_PasswordPolicy_MinLetters) ?? "0"),
                SearchInTopPopularPasswords = (values.GetValueOrDefault(ConfigurationKey.UserLogin_PasswordPolicy_SearchInTopPopularPasswords, false.ToString())) == true.ToString(),
                ForcePasswordChangeOnFirstLogin = (values.GetValueOrDefault(ConfigurationKey.UserLogin_PasswordPolicy_ForcePasswordChangeOnFirstLogin, false.ToString())) == true.ToString(),
            };
        }

        /// <summary>
        /// Lazy iterator: property values are read while the result is enumerated, not when
        /// GetValues is called, so changes made in between appear in the output.
        /// </summary>
        public override IEnumerable<ConfigurationDto> GetValues()
        {
            yield return new ConfigurationDto() { Key = ConfigurationKey.UserLogin_PasswordPolicy_MinPasswordLength, Value = MinPasswordLength.ToString() };
            yield return new ConfigurationDto() { Key = ConfigurationKey.UserLogin_PasswordPolicy_MaxPasswordLength, Value = MaxPasswordLength.ToString() };
            yield return new ConfigurationDto() { Key = ConfigurationKey.UserLogin_PasswordPolicy_MinUpperCase, Value = MinUpperCase.ToString() };
            yield return new ConfigurationDto() { Key = ConfigurationKey.UserLogin_PasswordPolicy_MinLowerCase, Value = MinLowerCase.ToString() };
            yield return new ConfigurationDto() { Key = ConfigurationKey.UserLogin_PasswordPolicy_MinNumeric, Value = MinNumeric.ToString() };
            yield return new ConfigurationDto() { Key = ConfigurationKey.UserLogin_PasswordPolicy_MinSymbols, Value = MinSymbols.ToString() };
            yield return new ConfigurationDto() { Key = ConfigurationKey.UserLogin_PasswordPolicy_MinLetters, Value = MinLetters.ToString() };
            yield return new ConfigurationDto() { Key = ConfigurationKey.UserLogin_PasswordPolicy_SearchInTopPopularPasswords, Value = SearchInTopPopularPasswords.ToString() };
            yield return new ConfigurationDto() { Key = ConfigurationKey.UserLogin_PasswordPolicy_ForcePasswordChangeOnFirstLogin, Value = ForcePasswordChangeOnFirstLogin.ToString() };
        }
    }
}
