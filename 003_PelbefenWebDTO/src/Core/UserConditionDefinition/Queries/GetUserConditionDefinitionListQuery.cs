/*
 * List query that adds an optional conditional group id to what BaseListQuery carries.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.Core.UserConditionDefinition.Queries
{
	public class GetUserConditionDefinitionListQuery : BaseListQuery
	{
		#region Public Properties

		/// <summary>
		/// Null when the caller gives no group id.
		/// </summary>
		public Guid? ConditionalGroupId { get; set; }

		#endregion Public Properties
	}
}
