/*
 * Read model of one user identity sent to clients. It holds the name, description and optional
 * logo reference, the linked person, agent and approver flags, and the last login time. It also
 * nests lists of removed issues, logins and identity roles.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.UserLogin;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserIdentity;

public class UserIdentityDto : BaseDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public Guid? LogoFileResourceId { get; set; }
    public PersonDto Person { get; set; }
    public bool IsAgentServiceDesk { get; set; }
    public bool IsAgentManagement { get; set; }
    public bool BusinessApprover { get; set; }
    public DateTime? LastLoginDate { get; set; }
    public List<IssueDto> RemovedIssues { get; set; }
    public List<UserLoginDto> UserLogin { get; set; }
    public List<UserIdentityRoleDto> UserIdentityRole { get; set; }
}
