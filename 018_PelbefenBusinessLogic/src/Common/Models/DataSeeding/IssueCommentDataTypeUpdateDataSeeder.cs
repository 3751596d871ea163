/*
 * Changes the data type of the IssueComment attribute definition to FormattedTextValue. If no such
 * attribute exists, nothing is edited or committed. Running it again only rewrites the same value.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Aktualizuje typ istniejącego atrybutu IssueComment do Unstructured (12).
/// </summary>
public class IssueCommentDataTypeUpdateDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var attribute = await context.AttributeDefinitionDAORepository
            .GetBySystemCode(SystemAttributeCode.IssueComment);

        if (attribute is not null)
        {
            attribute.DataType = AttributeDataType.FormattedTextValue;
            await context.AttributeDefinitionDAORepository.EditAsync(attribute);
            await context.CommitAsync();
        }
    }
}
