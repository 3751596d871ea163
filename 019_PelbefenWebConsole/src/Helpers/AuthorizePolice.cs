/*
 * Attributes that turn permission values into authorization policy names. A permission code
 * becomes its numeric string, a module permission becomes "ModulePermission." plus its number, and
 * a bool picks "IsAgent" or "IsClient". The two Marked attributes each require a fixed policy of
 * the same name and carry a note, an optional proposed permission and, for the unsecured one, a
 * risk level. Each name only works when a policy with exactly that name is registered.
 */
using Microsoft.AspNetCore.Authorization;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Helpers;

public class AuthorizePolice : AuthorizeAttribute
{
	/// <summary>
	/// For example, a code whose value is 5 requires the policy named "5".
	/// </summary>
	public AuthorizePolice(PermissionCode permission) : base(((int)permission).ToString()) { }
	/// <summary>
	/// The int overload casts to the enum and reuses the numeric name, so 5 and the matching code
	/// give the same policy.
	/// </summary>
	public AuthorizePolice(int permission) : this((PermissionCode)permission) { }
	public AuthorizePolice(ModulePermission modulePermission) : base($"ModulePermission.{(int)modulePermission}") { }
	public AuthorizePolice(bool isAgent) : base(isAgent ? "IsAgent" : "IsClient") { }
}

public class MarkedAsSecured : AuthorizeAttribute
{
	public string Note { get; }
	public string? ProposedPermission { get; }

	public MarkedAsSecured(string note = "This action is secured internally.", PermissionCode proposedPermission = PermissionCode.None, string? proposedPermissionStr = null) : base("MarkedAsSecured")
	{
		this.Note = note;
		// None means no proposal, and a non-null string overrides the enum, so passing both keeps
		// the string.
		this.ProposedPermission = proposedPermission == PermissionCode.None ? null : proposedPermission.ToString();
		if (proposedPermissionStr != null)
			this.ProposedPermission = proposedPermissionStr;
	}
}
public class MarkedAsNotSecured : AuthorizeAttribute
{
	public string Note { get; }
	public SecurityRisk RiskLevel { get; }
	public string? ProposedPermission { get; set; }

	public MarkedAsNotSecured(string note = "This action is not secured.", SecurityRisk riskLevel = SecurityRisk.Medium, PermissionCode proposedPermission = PermissionCode.None, string? proposedPermissionStr = null) : base("MarkedAsNotSecured")
	{
		this.Note = note;
		this.RiskLevel = riskLevel;
		this.ProposedPermission = proposedPermission == PermissionCode.None ? null : proposedPermission.ToString();
		if (proposedPermissionStr != null)
			this.ProposedPermission = proposedPermissionStr;
	}
}
