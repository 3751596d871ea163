/*
 * MediatR request carrying an object id, its business object type and a required access level; its
 * handler answers with an ICommandResult.
 */
using MediatR;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.Core.UserConditionalGroup.Queries
{
	/// <summary>
	/// Implements IRequest directly instead of deriving from BaseQuery, so it carries none of that
	/// base's members.
	/// </summary>
	public class GetUserHasAccessToBusinessObjectQuery : IRequest<ICommandResult>
	{
		#region Public Properties

		public Guid ObjectId { get; set; }
		public BusinessObjectType ObjectType { get; set; }
		public AccessLevel RequiredAccessLevel { get; set; }

		#endregion Public Properties
	}
}
