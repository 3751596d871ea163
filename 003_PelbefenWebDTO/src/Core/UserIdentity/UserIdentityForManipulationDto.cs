/*
 * Editable fields of a user identity with DataAnnotations limits, shared by the creation input.
 * Name must be present and is capped at 255 characters; Description is optional and capped at 512.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.Common;
using System.ComponentModel.DataAnnotations;
using System;


namespace Pelbefen.Web.DTO.Core.UserIdentity;

public class UserIdentityForManipulationDto : BaseDto
{
    [Required(ErrorMessage = "You should fill out a {0}.")]
    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string Name { get; set; }

    [MaxLength(512, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string Description { get; set; }

    public Guid? LogoFileResourceId { get; set; }

    /// <summary>
    /// Nullable, so an omitted person binds to null and Required rejects it; {0} becomes the
    /// property name, giving "You should fill out a PersonId."
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid? PersonId { get; set; }
}
