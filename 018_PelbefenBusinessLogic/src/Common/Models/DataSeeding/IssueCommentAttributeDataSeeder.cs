/*
 * Adds the system attribute definition IssueComment, then a permission under an existing
 * permission node, and grants it to the admin role and to the issue assignee. The permission is
 * committed before the two role grants run.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Tworzy definicję atrybutu IssueComment oraz uprawnienie 505 (ManageIssueCommentAttributes).
/// </summary>
public class IssueCommentAttributeDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Labels are given in Polish, English, German and Spanish; the definition is a string
        // attribute with a single-line text control.
        var attributeDefinition = AttributeDefinition.CreateSystem(
            context.DralaDexId,
            MHModule.None,
            BusinessObjectType.Undefined,
            AttributeDataType.String,
            AttributeControlType.SingleLineText,
            SystemAttributeCode.IssueComment,
            "IssueComment",
            "Komentarz",
            "Comment",
            "Kommentar",
            "Comentario",
            false, true, true, false);

        await context.AttributeDefinitionDAORepository.AddAsync(attributeDefinition);

        // Dodaj uprawnienie 505 do istniejącego drzewka
        var permissionsModule = (await context.Permissions.GetAll(106)).Data.FirstOrDefault();
        var permission505 = new Permission((int)PermissionCode.PossibilityToSetIssueStatusInComment, PermissionCode.PossibilityToSetIssueStatusInComment.ToString(), context.DralaDexId)
        {
            ParentId = permissionsModule!.Id
        };

        await context.Permissions.AddAsync(permission505);
        await context.CommitAsync();

        // The literal 505 passed to both role grants has to equal the enum value used for the
        // permission created above.
        await MissingRolePermissionsService.AddForAdminRole(context, [505]);
        await MissingRolePermissionsService.AddForIssueAsigneePerson(context, [505]);
    }
}
