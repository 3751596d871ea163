using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Roles;
using Pelbefen.Domain.Entities.Roles;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
	/// <summary>
	/// This dynamic class Sets up a repository for all the available methods and queries for the Data Access layer
	/// </summary>
	public partial class RolePermissionDAORepository
	{
		/// <summary> The Context Variable for the Repository </summary>
		private readonly EntityContext context;

		/// <summary>
		/// This is the Repository Constructor it sets up the Context
		/// </summary>
		/// <param name="context"></param>
		/// <param name="mapper"></param>
		public RolePermissionDAORepository(EntityContext context, IMapper mapper)
		{
			this.context = context;
		}

		/// <summary>
		/// Deletes requested RolePermission Entity
		/// </summary>
		/// <param name="roleId">role ID</param>
		/// <param name="permissionId">permission ID</param>
		public void Remove(Guid roleId, Guid permissionId)
		{
			// Find matches the arguments to the key in the order the model declares it, so roleId
			// then permissionId. It checks entities already tracked by the context before
			// querying.
			RolePermissionEF? item = context.RolePermission.Find(roleId, permissionId);
			context.RolePermission.Remove(item);
		}

		public async Task RemoveByRoleIdAsync(Guid roleId)
		{
			// The rows are loaded and marked deleted, and nothing is removed until the caller
			// saves. A role with no links gives an empty list and stages nothing.
			var items = await context.RolePermission.Where(x => x.RoleId == roleId).ToListAsync();
			context.RolePermission.RemoveRange(items);
		}

	}
}
