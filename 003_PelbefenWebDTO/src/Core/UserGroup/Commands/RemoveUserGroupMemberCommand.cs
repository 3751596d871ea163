/*
 * Removes one person from one user group, building on DeleteCommand.
 */
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserGroup.Commands
{
	public class RemoveUserGroupMemberCommand : DeleteCommand
	{
		/// <summary>
		/// {0} becomes the property name, giving "You should fill out a PersonId."
		/// </summary>
		[Required(ErrorMessage = "You should fill out a {0}.")]
		public Guid PersonId { get; set; }

		/// <summary>
		/// Likewise gives "You should fill out a UserGroupId." on failure.
		/// </summary>
		[Required(ErrorMessage = "You should fill out a {0}.")]
		public Guid UserGroupId { get; set; }
	}
}
