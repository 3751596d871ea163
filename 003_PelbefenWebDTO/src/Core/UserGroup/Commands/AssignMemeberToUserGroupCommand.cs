/*
 * Adds a list of people to one user group in a single command built on CreateCommand.
 */
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserGroup.Commands
{
	public class AssignMemeberToUserGroupCommand : CreateCommand
	{
		/// <summary>
		/// {0} becomes the property name, so a failure reads "You should fill out a UserGroupId."
		/// </summary>
		[Required(ErrorMessage = "You should fill out a {0}.")]
		public Guid UserGroupId { get; set; }

		/// <summary>
		/// A null list gives "You should fill out a PersonIds."; an empty list passes validation.
		/// </summary>
		[Required(ErrorMessage = "You should fill out a {0}.")]
		public List<Guid> PersonIds { get; set; }
	}
}
