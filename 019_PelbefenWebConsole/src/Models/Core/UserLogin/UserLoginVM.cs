/*
 * Edit model for a single user login shown in a modal, with validation rules on username, provider
 * key, provider name and roles.
 */
namespace Pelbefen.Web.Console.Models.Core.UserLogin;

using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions;
using System.Collections.Generic;

public class UserLoginVM : ModalContentVM
{
    public Guid? Id { get; set; }

    /// <summary>
    /// The {1} in the message is filled with the limit, giving "more than 255 characters".
    /// </summary>
    [Display(Name = "Username")]
    [Required(ErrorMessage = "Username is required.")]
    [MaxLength(255, ErrorMessage = "The username shouldn't have more than {1} characters.")]
    public string Username { get; set; }

    /// <summary>
    /// No Required rule, so validation accepts an empty password.
    /// </summary>
    [Display(Name = "Password")]
    [DataType(DataType.Password)]
    public string? Password { get; set; }

    [Display(Name = "Provider key")]
    [MaxLength(255, ErrorMessage = "The provider key shouldn't have more than {1} characters.")]
    public string? ProviderKey { get; set; }

    [Display(Name = "Default user identity")]
    public Guid? DefaultUserIdentityId { get; set; }

    [Display(Name = "Default user identity")]
    public string? DefaultUserIdentityName { get; set; }

    [Display(Name = "Default user is agent")]
    public bool DefaultUserIdentityIsAgent { get; set; }

    [Display(Name = "User identities")]
    public List<Guid>? UserIdentitiesIds { get; set; }

    public Guid? DomainControllerId { get; set; }
    public DomainControllerVM? DomainController { get; set; }

    [Display(Name = "Disabled")]
    public bool Disabled { get; set; }

    [Display(Name = "Enable 2FA")]
    public bool Enable2FAuth { get; set; }

    [Display(Name = "Password generated automatically")]
    public bool IsPasswordAutomaticallyGenerated { get; set; }

    [Display(Name = "Last login date")]
    public DateTime? LastLoginDate { get; set; }

    /// <summary>
    /// Required only rejects a null list, so an empty Roles list still passes validation.
    /// </summary>
    [Display(Name = "Roles")]
    [Required(ErrorMessage = "Roles are required.")]
    public List<Guid> Roles { get; set; }

    /// <summary>
    /// Defaults to "Database" when not set otherwise, and is limited to 64 characters.
    /// </summary>
    [Required(ErrorMessage = "Provider name is required.")]
    [MaxLength(64, ErrorMessage = "The provider name shouldn't have more than {1} characters.")]
    public string ProviderName { get; set; } = "Database";

    public string? RolesFormatted { get; set; }

    /// <summary>
    /// Starts UserIdentitiesIds as an empty list so callers can add to it without a null check;
    /// Roles is not initialised here.
    /// </summary>
    public UserLoginVM()
    {
        UserIdentitiesIds = new List<Guid>();
    }
}
