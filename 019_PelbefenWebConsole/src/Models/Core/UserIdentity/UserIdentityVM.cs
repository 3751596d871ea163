/*
 * Editable view model of a user identity, with required and length rules on its fields. Read-only
 * strings flatten the related logins and roles for grid display.
 */
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.Console.Models.Core.UserLogin;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Pelbefen.Web.Console.Models.Core.UserIdentity;

public class UserIdentityVM : ModalContentVM
{
    public Guid? Id { get; set; }
    [Display(Name = "Name")]
    [Required(ErrorMessage = "Name is required.")]
    [MaxLength(255, ErrorMessage = "The name shouldn't have more than {1} characters.")]
    public string Name { get; set; }
    [Display(Name = "Description")]
    [MaxLength(512, ErrorMessage = "The description shouldn't have more than {1} characters.")]
    public string Description { get; set; }
    [Display(Name = "Logo")]
    public Guid? LogoFileResourceId { get; set; }

    /// <summary>
    /// Nullable, so a missing selection binds as null and fails Required instead of defaulting to
    /// an empty Guid that would pass.
    /// </summary>
    [Required(ErrorMessage = "Person is required.")]
    [Display(Name = "Person")]
    public Guid? PersonId { get; set; }
    [Display(Name = "Person")]
    public string PersonFullName { get; set; }
    public Guid? PersonPhotoFileResourceId { get; set; }

    public List<UserLoginVM> UserLogin { get; set; }
    [Display(Name = "UserLoginName")]
    public string UserLoginName => UserLogin is null ? "" : string.Join(";", UserLogin.Select(x => x.Username));

    public List<UserIdentityRoleVM> UserIdentityRole { get; set; }
    [Display(Name = "UserRoleName")]
    public string UserRoleName => UserIdentityRole is null ? "" : string.Join(";", UserIdentityRole.Select(x => x.Role.Name));

    [Display(Name = "DomainControllerName")]
    public string DomainControllerName => UserLogin is null ? "" : string.Join(";", UserLogin.Select(x => x.DomainController?.Name));

    [Display(Name = "Agent")]
    public bool IsAgent => IsAgentServiceDesk || IsAgentManagement;
    [Display(Name = "Agent Service Desk")]
    public bool IsAgentServiceDesk { get; set; }
    [Display(Name = "Agent Management")]
    public bool IsAgentManagement { get; set; }
    [Display(Name = "Business approver")]
    public bool BusinessApprover { get; set; }
    [Display(Name = "Last login date")]
    public DateTime? LastLoginDate { get; set; }
    
}
