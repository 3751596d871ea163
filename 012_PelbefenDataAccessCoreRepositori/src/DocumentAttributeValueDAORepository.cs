using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// Repository for attribute values attached to documents; ParentId holds the document id.
/// </summary>
public class DocumentAttributeValueDAORepository : CRUDDAORepository<DocumentAttributeValue, AttributeValueEF<DocumentEF>>
{
    public DocumentAttributeValueDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override DbSet<AttributeValueEF<DocumentEF>> GetEntityRepository() => _context.DocumentAttributeValues;

    /// <summary>
    /// Retrieves a data access result containing all document attribute values for a specified document.
    /// </summary>
    /// <param name="documentId">The unique identifier of the document for which to retrieve attribute values.</param>
    /// <param name="dataQuery">The query criteria used to filter and sort the attribute values.</param>
    /// <returns>A task that represents the asynchronous operation. The task result containing a collection of document
    /// attribute values associated with the specified document.</returns>
    public Task<DataAccessResult<DocumentAttributeValue>> GetAllForDocument(Guid documentId, DataQuery dataQuery)
    {
        return GetAllAsync(_context.DocumentAttributeValues.Where(x => x.ParentId == documentId), dataQuery);
    }

    /// <summary>
    /// Retrieves all non-null string attribute values associated with the specified definition identifier.
    /// </summary>
    /// <remarks>The returned collection includes only attribute values that are associated with the specified
    /// definition and have a non-null string value. If no matching attributes are found, an empty list is returned.</remarks>
    /// <param name="definitionId">The unique identifier of the definition whose string attribute values are to be retrieved.</param>
    /// <returns>A list of string values corresponding to all non-null attribute values for the given definition. The list is
    /// empty if no such values exist.</returns>
    public List<string?> GetStringValuesForDefinitionId(Guid definitionId)
    {
        // Runs synchronously and blocks on the database call. Duplicates are kept, so the same
        // string can appear once per attribute value row.
        return GetEntityRepository()
            .Where(x => x.DefinitionId == definitionId && x.StringValue != null)
            .Select(x => x.StringValue)
            .ToList();
    }
}
