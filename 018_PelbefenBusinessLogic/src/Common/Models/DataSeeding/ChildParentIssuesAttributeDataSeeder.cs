/*
 * Adds two system attributes, for child issues and for parent issues, to the CMDB AssetCI object,
 * each as a numeric multi-select. Both are built up front, and each is added only if no attribute
 * with its system code is stored yet. One commit at the end saves whatever was queued.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Dodanie atrybutu podzędnych i nadrzędnych zgłoszeń na potrzeby realizacji zależności pomiędzy zgłoszeniami
    /// </summary>
    public class ChildParentIssuesAttributeDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The two definitions differ only in system code, code name and labels; every other
            // argument is the same.
            List<AttributeDefinition> attributes =
            [
                AttributeDefinition.CreateSystem(
                    context.DralaDexId,
                    MHModule.CMDB,
                    BusinessObjectType.AssetCI,
                    AttributeDataType.Numeric,
                    AttributeControlType.MultiSelect,
                    SystemAttributeCode.IssueChildIssue,
                    "ChildIssues",
                    "Podrzędne zgłoszenia",
                    "Child tickets",
                    "Kinderfragen",
                    "Entradas para niños",
                    false,
                    true, //isSystem
                    true,  //isActive
                    false),
                AttributeDefinition.CreateSystem(
                    context.DralaDexId,
                    MHModule.CMDB,
                    BusinessObjectType.AssetCI,
                    AttributeDataType.Numeric,
                    AttributeControlType.MultiSelect,
                    SystemAttributeCode.IssueParentIssue,
                    "ParentIssues",
                    "Nadrzędne zgłoszenia",
                    "Parent tickets",
                    "Elternfragen",
                    "Entradas para padres",
                    false,
                    true, //isSystem
                    true,  //isActive
                    false),
            ];

            foreach (var attribute in attributes)
            {
                // Re-running skips any attribute already present, so after a partial earlier run
                // only the missing one is added, with Unique and UserDefined forced to false just
                // before it is queued.
                if (!await context.AttributeDefinitionDAORepository.ExistsBySystemCode(attribute.SystemAttributeCode!.Value))
                {
                    attribute.Unique = false;
                    attribute.UserDefined = false;

                    await context.AttributeDefinitionDAORepository.AddAsync(attribute);
                }
            }

            await context.CommitAsync();
        }
    }
}
