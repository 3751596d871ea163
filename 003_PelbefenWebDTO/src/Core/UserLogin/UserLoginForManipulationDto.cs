/*
 * Shared editable fields of a login for the creation and update inputs, with the same required and
 * length rules as the login commands. It also carries role ids, which neither command has.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.Common;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System;

namespace Pelbefen.Web.DTO.Core.UserLogin;


public class UserLoginForManipulationDto : BaseDto
{
    [Required(ErrorMessage = "You should fill out a {0}.")]
    [MaxLength(64, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string ProviderName { get; set; }

    [Required(ErrorMessage = "You should fill out a {0}.")]
    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string Username { get; set; }

    [DataType(DataType.Password)]
    [MaxLength(64, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string Password { get; set; }

    public Guid? DefaultUserIdentityId { get; set; }

    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string ProviderKey { get; set; }

    /// <summary>
    /// Declared virtual, so a derived input may override it. Null and an empty sequence both pass
    /// validation here.
    /// </summary>
    public virtual IEnumerable<Guid> UserIdentitiesIds { get; set; }
    public bool IsPasswordAutomaticallyGenerated { get; set; }
    public bool Disabled { get; set; }
    public List<Guid> Roles { get; set; }
}
