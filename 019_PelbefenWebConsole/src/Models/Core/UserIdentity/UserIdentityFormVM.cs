/*
 * Modal form for a user identity, rendered through the UserIdentities/UserIdentityForm partial. It
 * holds the identity, the candidate persons, an image upload, the selected role ids and the roles
 * on offer.
 */
using AutoMapper;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.Core.Role;
using Pelbefen.Web.DTO.Core.Role;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.UserIdentity;

public class UserIdentityFormVM() : ModalContentVM("UserIdentities/UserIdentityForm")
{
    public UserIdentityVM Identity { get; set; }
    public List<PersonVM> Persons { get; set; }
    public ImageUploadVM ImageUpload { get; set; }

    [Display(Name = "Roles")]
    public List<Guid> SelectedRoles { get; set; } = new();
    public List<RoleVM> AvalaibleRoles { get; set; }

    /// <summary>
    /// Replaces AvalaibleRoles with AutoMapper output built from allRoles; until this is called,
    /// the list stays null.
    /// </summary>
    public void UpdateAvalaibleRoles(IEnumerable<RoleDto> allRoles, IMapper mapper)
    {
        AvalaibleRoles = mapper.Map<List<RoleVM>>(allRoles);
    }
}
