/*
 * Adds one system attribute definition for issues in the CMDB module and commits it. The attribute
 * is a reference value shown as a text link, with labels in several languages.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ProjectIssueAttributesDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Arguments after the control type are passed by position: the system code, the key name,
        // the translated labels and four flags, in the order CreateSystem expects.
        var attr = AttributeDefinition.CreateSystem(
            dralaDexId: context.DralaDexId,
            module: Shared.Common.MHModule.CMDB,
            businessObjectType: Shared.Common.BusinessObjectType.Issue,
            AttributeDataType.Reference,
            AttributeControlType.TextLink,
            SystemAttributeCode.IssueProjects,
            "IssueProjects",
            "Projekty",
            "Projects",
            "Projekte",
            "Proyectos",
            "Projets",
            "Các dự án",
            "Projecten",
            false,
            true,
            true,
            false
        );

        // Tracked by the repository and saved by the commit that follows.
        await context.AttributeDefinitionDAORepository.AddAsync(attr);
        await context.CommitAsync();
    }
}
