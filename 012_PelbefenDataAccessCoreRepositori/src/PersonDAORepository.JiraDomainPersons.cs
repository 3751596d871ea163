/*
 * Reads the assignee relations of an issue straight from the relation table and projects each one
 * to a lightweight Person that carries only its id, its names and the ids of its identities,
 * without tracking.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AutoMapper.QueryableExtensions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.Person.Queries;
using System.Linq.Expressions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Shared;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Pelbefen.Domain.Entities.Users;
using System.Net.Mail;

#endregion

namespace Pelbefen.DataAccess.Core.Repositories
{
	public partial class PersonDAORepository : CRUDDAORepository<Pelbefen.Domain.Entities.Users.Person, PersonEF>
	{

		/// <summary>
		/// Returns the assignees of one issue, oldest assignment first. Relations without a person
		/// are excluded, so Person can be dereferenced in the projection.
		/// </summary>
		public async Task<List<Person>> RequestJiraDomainControlledPersonsAsync(Guid issueId)
		{
			// Other Person members keep their defaults, so callers can rely only on Id, FirstName,
			// LastName and the identity ids. There is one row per relation, so a person assigned
			// twice appears twice.
			return await _context.IssueRelation
				.Where(x => x.IssueId == issueId
				&& x.PersonId.HasValue
				&& x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee)
				.OrderBy(x => x.CreatedDate)
				.Select(x => new Person
				{
					Id = x.Person!.Id,
					FirstName = x.Person.FirstName,
					LastName = x.Person.LastName,
					UserIdentity = x.Person.UserIdentity != null ? x.Person.UserIdentity.Select(ui => new UserIdentity { Id = ui.Id }).ToList() : new List<UserIdentity>()
				})
				.AsNoTracking()
				.ToListAsync();
		}
	}
}
