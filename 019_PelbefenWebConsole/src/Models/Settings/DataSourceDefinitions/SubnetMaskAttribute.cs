/*
 * Validation attribute checking that a dotted subnet mask is contiguous, applied only to a
 * NetworkDefinitionVM whose IsEntireSubnet is true. Each of the four octets is parsed as a byte
 * and written as eight binary digits. The resulting 32-digit string must be all ones followed by
 * all zeros.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Text.RegularExpressions;
using Pelbefen.Web.Console.Resources.Models;

namespace Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class SubnetMaskAttribute : ValidationAttribute
    {
        /// <summary>
        /// Ones, then zeros, with nothing in between; both the all-zero and the all-one mask match.
        /// </summary>
        private const string CONTIGUOUS_MASK_PATTERN = "^1*0*$";

        protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
        {
            if (validationContext.ObjectInstance is not NetworkDefinitionVM networkDefinition || !networkDefinition.IsEntireSubnet)
            {
                // This rule is not enabled. Skip.
                return ValidationResult.Success;
            }

            if (value is not string mask || string.IsNullOrWhiteSpace(mask))
            {
                return new ValidationResult(ValidationMessages.SubnetMaskRequired);
            }

            var octets = mask.Split('.');
            if (octets.Length != 4)
            {
                return InvalidMask();
            }

            var binaryMask = string.Empty;
            foreach (var octet in octets)
            {
                if (!byte.TryParse(octet, NumberStyles.None, CultureInfo.InvariantCulture, out var partialMask))
                {
                    return InvalidMask();
                }

                binaryMask += Convert.ToString(partialMask, 2).PadLeft(8, '0');
            }

            if (!Regex.IsMatch(binaryMask, CONTIGUOUS_MASK_PATTERN))
            {
                return InvalidMask();
            }

            return ValidationResult.Success;
        }

        private static ValidationResult InvalidMask() =>
          new ValidationResult(ValidationMessages.SubnetMaskInvalid);
    }
}
