/*
 * Flat row for the login grid. Roles are held as one string rather than the id list of the full
 * login model, and the domain controller appears only by name.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Person;
using System;

namespace Pelbefen.Web.DTO.Core.UserLogin;

public class UserLoginGridInlineDto
{
    public Guid? Id { get; set; }
    public string ProviderName { get; set; }
    public string Username { get; set; }
    public string EmailAddress { get; set; }
    public string DomainControllerName { get; set; }
    public bool Disabled { get; set; }
    public DateTime? LastLoginDate { get; set; }
    public string Roles { get; set; }
    public bool IsAgent { get; set; }
}
