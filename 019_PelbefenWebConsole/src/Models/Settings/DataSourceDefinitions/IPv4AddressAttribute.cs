/*
 * Validation attribute for dotted IPv4 strings on NetworkDefinitionVM. It skips the second address
 * when the model covers an entire subnet. Missing or non-string values get the required message.
 * Otherwise the value must split into exactly four parts, each of which parses as a byte.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using Pelbefen.Web.Console.Resources.Models;

namespace Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions
{
    /// <summary>
    /// Validates that a property contains a valid IPv4 address format (x.x.x.x with 0-255 octets).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IPv4AddressAttribute : ValidationAttribute
    {
        private readonly string? _dependentProperty;

        public IPv4AddressAttribute(string? dependentProperty = null)
        {
            _dependentProperty = dependentProperty;
        }

        protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
        {
            // When IsEntireSubnet is set, Ipv4Address2 is not needed, so its check passes whatever
            // the value.
            if (validationContext.ObjectInstance is NetworkDefinitionVM networkDefinition &&
                validationContext.MemberName == nameof(NetworkDefinitionVM.Ipv4Address2) &&
                networkDefinition.IsEntireSubnet)
            {
                return ValidationResult.Success;
            }

            if (value is not string ipAddress || string.IsNullOrWhiteSpace(ipAddress))
            {
                return new ValidationResult(ValidationMessages.IPv4Required);
            }

            var octets = ipAddress.Split('.');
            if (octets.Length != 4 || !octets.All(IsValidOctet))
            {
                return new ValidationResult(ValidationMessages.IPv4Invalid);
            }

            return ValidationResult.Success;
        }

        private static bool IsValidOctet(string octet)
        {
            return byte.TryParse(octet, NumberStyles.None, CultureInfo.InvariantCulture, out _);
        }
    }
}
