/*
 * Checks a new password against a policy whose limits are read from configuration, and turns any
 * breaches into one localized error message. Validate returns null when there is nothing to
 * report: a generated password, a domain user, an empty password, or a password that passes.
 * Otherwise it returns an UnprocessableEntity CommandResult with the text attached under
 * errorMessageField. The checks themselves are done by UserLogin.ValidatePasswordPolicy, whose
 * result is a collection of breached rules, or None when the password passes.
 */
namespace Pelbefen.BusinessLogic.Core.UserLogin
{
    using global::Pelbefen.BusinessLogic.Common.Commands;
    using global::Pelbefen.DataAccess.Core.Context;
    using global::Pelbefen.Domain.Entities.Users;
    using global::Pelbefen.Shared;
    using global::Pelbefen.Web.DTO.Core.UserLogin.Commands;
    using Microsoft.Extensions.Localization;
    using System.Text;

    public class UserLoginPasswordPolicyValidator
    {
        private readonly DAOContext _context;
        private readonly IStringLocalizer _localizer;

        public UserLoginPasswordPolicyValidator(DAOContext context, IStringLocalizer localizer)
        {
            _context = context;
            _localizer = localizer;
        }

        public async Task<CommandResult> Validate(string password, string errorMessageField, bool isPasswordAutomaticallyGenerated, bool domainUser = false)
        {            
            // Generated passwords and domain users skip the policy entirely, before any
            // configuration is read.
            if (isPasswordAutomaticallyGenerated || domainUser) return null;

            // Each limit uses the default passed here when the configuration supplies none: 12 to
            // 128 characters and at least one of each character class. A stored value that is not
            // an integer makes int.Parse throw FormatException, which is not caught in this
            // method.
            var minPasswordLength = int.Parse((await _context.Configuration.GetValueByKey(ConfigurationKey.UserLogin_PasswordPolicy_MinPasswordLength, "12")).ToLower());
            var maxPasswordLength = int.Parse((await _context.Configuration.GetValueByKey(ConfigurationKey.UserLogin_PasswordPolicy_MaxPasswordLength, "128")).ToLower());
            var minUpperCase = int.Parse((await _context.Configuration.GetValueByKey(ConfigurationKey.UserLogin_PasswordPolicy_MinUpperCase, "1")).ToLower());
            var minLowerCase = int.Parse((await _context.Configuration.GetValueByKey(ConfigurationKey.UserLogin_PasswordPolicy_MinLowerCase, "1")).ToLower());
            var minNumeric = int.Parse((await _context.Configuration.GetValueByKey(ConfigurationKey.UserLogin_PasswordPolicy_MinNumeric, "1")).ToLower());
            var minSymbols = int.Parse((await _context.Configuration.GetValueByKey(ConfigurationKey.UserLogin_PasswordPolicy_MinSymbols, "1")).ToLower());
            var minLetters = int.Parse((await _context.Configuration.GetValueByKey(ConfigurationKey.UserLogin_PasswordPolicy_MinLetters, "1")).ToLower());
            // The flag is on only when the stored text equals "true" ignoring case, so values such
            // as "1" or "yes" leave the popular-password search off.
            var searchInTopPopularPasswords = (await _context.Configuration.GetValueByKey(ConfigurationKey.UserLogin_PasswordPolicy_SearchInTopPopularPasswords, Boolean.FalseString)).ToLower() == Boolean.TrueString.ToLower();

            // A null or empty password falls through to the final null, meaning no error, even
            // though the limits were already read.
            if (!String.IsNullOrEmpty(password))
            {
                var validationResult = await new UserLogin().ValidatePasswordPolicy(password, minPasswordLength, maxPasswordLength, minUpperCase, minLowerCase, minNumeric, minSymbols, minLetters, searchInTopPopularPasswords);

                // A result containing None counts as passing, and only otherwise is an error
                // result built.
                if (!validationResult.Contains(EUserLoginPasswordPolicyValidation.None))
                {
                    var validationCommandResult = new CommandResult { CommandStatus = Utilities.ResultStatus.UnprocessableEntity };

                    // One line is appended per breached rule, always in this order. Under the
                    // default limits and English texts, a 7-character password that lacks only
                    // digits gets "- Minimum password length: 12" followed by "- Minimum numeric
                    // digits: 1".
                    StringBuilder errors = new StringBuilder();
                    // Each text holds a {0} placeholder that receives the configured limit (with no
                    // resource for the key, the localizer answers the key itself).
                    if (validationResult.Contains(EUserLoginPasswordPolicyValidation.MinPasswordLength)) errors.AppendLine(_localizer["- Minimum password length: {0}"].Value.Replace("{0}",minPasswordLength.ToString()));
                    if (validationResult.Contains(EUserLoginPasswordPolicyValidation.MaxPasswordLength)) errors.AppendLine(_localizer["- Maximum password length: {0}"].Value.Replace("{0}", maxPasswordLength.ToString()));
                    if (validationResult.Contains(EUserLoginPasswordPolicyValidation.MinUpperCase)) errors.AppendLine(_localizer["- Minimum uppercase letters: {0}"].Value.Replace("{0}", minUpperCase.ToString()));                    
                    if (validationResult.Contains(EUserLoginPasswordPolicyValidation.MinLowerCase)) errors.AppendLine(_localizer["- Minimum lowercase letters: {0}"].Value.Replace("{0}", minLowerCase.ToString()));                    
                    if (validationResult.Contains(EUserLoginPasswordPolicyValidation.MinNumeric)) errors.AppendLine(_localizer["- Minimum numeric digits: {0}"].Value.Replace("{0}", minNumeric.ToString()));                    
                    if (validationResult.Contains(EUserLoginPasswordPolicyValidation.MinSymbols)) errors.AppendLine(_localizer["- Minimum special symbols: {0}"].Value.Replace("{0}", minSymbols.ToString()));                    
                    if (validationResult.Contains(EUserLoginPasswordPolicyValidation.MinLetters)) errors.AppendLine(_localizer["- Minimum letters (upper + lower): {0}"].Value.Replace("{0}", minLetters.ToString()));                    
                    // This text has no placeholder, so no limit is inserted into it.
                    if (validationResult.Contains(EUserLoginPasswordPolicyValidation.Popular)) errors.AppendLine(_localizer["- Password cannot be popular"].Value);                                                

                    // All breach lines go in as a single message under the caller's field name,
                    // ending with the line break left by the last AppendLine.
                    validationCommandResult.AddErrorMessage(errorMessageField, errors.ToString());

                    return validationCommandResult;
                }
            }

            // Callers must treat this null as success; only a non-null result carries errors.
            return null;
        }
    }

}
