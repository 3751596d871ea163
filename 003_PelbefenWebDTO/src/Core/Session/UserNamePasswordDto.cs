/*
 * Username sign-in payload that accepts either a plain password or a password hash, with an
 * optional 2FA code. Validate adds the rule that at least one of the two must be given.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Core.Session;

public class UserNamePasswordDto : IValidatableObject
{
    public Guid? DralaDexId { get; set; }

    [Required(ErrorMessage = "You should fill out a {0}.")]
    [MaxLength(255)]
    public string Username { get; set; }

    public Guid? AgentId { get; set; }

    [SanitizeIgnore]
    [MaxLength(255)]
    public string Password { get; set; }

    [SanitizeIgnore]
    [MaxLength(255)]
    public string PasswordHash { get; set; }

    [MaxLength(255)]
    public string Code2FA { get; set; }

    public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
    {
        // Fails only when both are null, empty or whitespace; supplying PasswordHash alone, for
        // example, produces no result.
        if (string.IsNullOrWhiteSpace(Password) && string.IsNullOrWhiteSpace(PasswordHash))
        {
            // Because of yield, the localizer is resolved only when an error is actually produced.
            // GetRequiredService throws if no IStringLocalizer is registered.
            var localizer = validationContext.GetRequiredService<Microsoft.Extensions.Localization.IStringLocalizer<UserNamePasswordDto>>();

            yield return new ValidationResult(localizer["You should fill out a {0}."].Value, new[] { nameof(Password) });
        }
    }
}
