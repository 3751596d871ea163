/*
 * Request to create a login. Provider name and username are required; password and provider key
 * are optional but length-capped. The login can be tied to existing identities by id, or to a new
 * default identity given inline.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserIdentity;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System;

namespace Pelbefen.Web.DTO.Core.UserLogin.Commands;

public class CreateUserLoginCommand : CreateCommand
{
    [Required(ErrorMessage = "You should fill out a {0}.")]
    [MaxLength(64, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string ProviderName { get; set; }

    [Required(ErrorMessage = "You should fill out a {0}.")]
    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string Username { get; set; }

    /// <summary>
    /// DataType.Password only marks the field for display as a password. The 64-character cap is
    /// the sole check here, so null passes and a 65-character value fails.
    /// </summary>
    [DataType(DataType.Password)]
    [MaxLength(64, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string Password { get; set; }

    public Guid? DefaultUserIdentityId { get; set; }

    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string ProviderKey { get; set; }

    public bool Disabled { get; set; }
    public bool IsPasswordAutomaticallyGenerated { get; set; }
    public virtual IEnumerable<Guid> UserIdentitiesIds { get; set; }
    public UserIdentityForCreationDto DefaultUserIdentity { get; set; }
}
