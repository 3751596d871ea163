using Pelbefen.DataAccess.Entities.Models.Roles;
using Pelbefen.Domain.Entities.Roles;
using System;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
	public partial class RolePermissionDAORepository
	{
		/// <summary>
		/// Creates a new RolePermission Entity
		/// </summary>
		/// <param name="dao">The DAO Object we want to Create</param>
		/// <returns></returns>
		public async Task AddAsync(RolePermission dao)
		{
			// Only stages the insert in the context; the row is written when the caller saves.
			// Each ID is copied from the domain object unchanged.
			await context.RolePermission.AddAsync(new RolePermissionEF()
			{
				PermissionId = dao.PermissionId,
				PermissionType = (int)dao.PermissionType,
				RoleId = dao.RoleId,
				DralaDexId = dao.DralaDexId,
			});
		}
	}
}
