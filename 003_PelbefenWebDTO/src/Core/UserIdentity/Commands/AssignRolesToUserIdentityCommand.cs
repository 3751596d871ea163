/*
 * MediatR request that pairs one user identity id with a list of role ids; its handler answers
 * with a bool.
 */
using MediatR;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserIdentity.Commands
{
	public class AssignRolesToUserIdentityCommand : IRequest<bool>
	{
		#region Properties

		public Guid UserIdentityId { get; set; }

		/// <summary>
		/// No validation attributes are present, so a null or empty list passes.
		/// </summary>
		public List<Guid> RoleIds { get; set; }

		#endregion Properties
	}
}
