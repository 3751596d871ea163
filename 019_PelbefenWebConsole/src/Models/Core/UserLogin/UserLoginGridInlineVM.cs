/*
 * Flat row model for the user login grid, filled from the matching transfer object; the Display
 * names give each field its label.
 */
using Pelbefen.Web.DTO.Core.UserLogin;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.UserLogin;

public class UserLoginGridInlineVM
{
	public UserLoginGridInlineVM() { }

	/// <summary>
	/// Copies each of the nine fields one to one; Roles arrives as a single string, not a list, so
	/// it is shown exactly as the transfer object holds it.
	/// </summary>
	public UserLoginGridInlineVM(UserLoginGridInlineDto dto)
	{
		Id = dto.Id;
		ProviderName = dto.ProviderName;
		Username = dto.Username;
		DomainControllerName = dto.DomainControllerName;
		Disabled = dto.Disabled;
		LastLoginDate = dto.LastLoginDate;
		Roles = dto.Roles;
		IsAgent = dto.IsAgent;
		EmailAddress = dto.EmailAddress;
	}

	public Guid? Id { get; set; }

	[Display(Name = "Provider name")]
	public string ProviderName { get; set; }

	[Display(Name = "Username")]
	public string Username { get; set; }

	[Display(Name = "Domain controller name")]
	public string DomainControllerName { get; set; }

	[Display(Name = "Active")]
	public bool Disabled { get; set; }

	[Display(Name = "Last login date")]
	public DateTime? LastLoginDate { get; set; }

	[Display(Name = "Roles")]
	public string Roles { get; set; }

	[Display(Name = "Agent")]
	public bool IsAgent { get; set; }

	[Display(Name = "Email")]
	public string EmailAddress { get; set; }
}
