/*
 * Renames the child-issue and parent-issue system attributes to plural names and sets both to
 * single-select controls. An attribute that is not found is skipped, and one commit at the end
 * saves whatever was edited.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;

public class UpdateChildParentIssuesAttributeDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var childIssue = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueChildIssue);
        // A null result means the attribute is absent, so it is skipped and the parent attribute
        // is still handled.
        if (childIssue != null)
        {
            childIssue.Name = "IssueChildIssues";
            childIssue.ControlType = AttributeControlType.SingleSelect;
            await context.AttributeDefinitionDAORepository.EditAsync(childIssue);
        }

        var parentIssue = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueParentIssue);
        if(parentIssue != null)
        {
            parentIssue.Name = "IssueParentIssues";
            parentIssue.ControlType = AttributeControlType.SingleSelect;
            await context.AttributeDefinitionDAORepository.EditAsync(parentIssue);
        }

        // The commit runs even when neither attribute was found, in which case there is nothing to
        // save.
        await context.CommitAsync();
    }
}
