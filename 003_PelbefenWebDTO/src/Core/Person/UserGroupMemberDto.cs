/*
 * Links a person to a user group by both ids, with the group also available as a nested
 * UserGroupDto that may be left unset.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.UserGroup;
using System;

namespace Pelbefen.Web.DTO.Core.Person;

public class UserGroupMemberDto : BaseDto
{
    public Guid UserGroupId { get; set; }
    public Guid PersonId { get; set; }

    public UserGroupDto UserGroup { get; set; }
}
