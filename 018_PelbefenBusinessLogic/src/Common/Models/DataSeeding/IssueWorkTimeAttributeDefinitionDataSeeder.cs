/*
 * Creates one system numeric attribute definition for issue worklogs in the CMDB module, with
 * labels in several languages. It is saved with a single commit.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class IssueWorkTimeAttributeDefinitionDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var atd = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.IssueWorklog, AttributeDataType.Numeric, AttributeControlType.SingleLineText, SystemAttributeCode.IssueWorkTime, "IssueWorkTime", "Czas pracy", "Issue work time", "Arbeitszeit", "Tiempo de trabajo", false, true, true);
        await context.AttributeDefinitionDAORepository.AddAsync(atd);
        // AddAsync only stages the definition. This commit is what persists it.
        await context.CommitAsync();
    }
}
