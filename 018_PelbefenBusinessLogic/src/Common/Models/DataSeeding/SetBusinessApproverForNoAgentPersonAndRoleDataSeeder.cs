/*
 * Runs two repository updates that set the business approver for no agent, first on persons and
 * then on roles. This method does not call CommitAsync after either update.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.Roles;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class SetBusinessApproverForNoAgentPersonAndRoleDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            await context.PersonDAORepository.SetBusinessApproverForNoAgent();
            await context.Roles.SetBusinessApproverForNoAgent();
        }
    }
}
