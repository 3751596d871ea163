using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Shared;
using Pelbefen.Shared.DataFilters;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.Document;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class DocumentDAORepository : CRUDDAORepository<Domain.Entities.Core.Documents.Document, DocumentEF>
{

    /// <summary>
    /// Returns the five summary fields for one document. The result is failed, not thrown, when the
    /// lookup or the mapping raises.
    /// </summary>
    public async Task<DataAccessResult<DocumentWidgetAttributeDto>> GetDocumentAttributeWidget(Guid documentId)
    {
        try
        {
            // IgnoreQueryFilters drops every global filter on DocumentEF, so the tenant
            // restriction is applied again by hand. When _thirdPartyId is null, no tenant
            // restriction is applied at all.
            var document = await _context.Set<DocumentEF>()
                .IgnoreQueryFilters()
                .Where(x => x.Id == documentId && (_thirdPartyId == null || x.TenantId == _thirdPartyId))
                .Select(x => new
                {
                    DocumentNo = x.DocumentNo,
                    DocumentTypeName = x.DocumentType.Name,
                    WorkflowStateCode = x.WorkflowStateCode,
                    DocumentInternalStatusName = x.DocumentInternalStatus.Name,
                    ClientName = x.ClientTenant.Name

                }).FirstOrDefaultAsync();

            // An unknown id, or one outside the tenant, leaves document null. The first member
            // access then throws a NullReferenceException, which the catch turns into a Failure
            // result.
            var response = new DocumentWidgetAttributeDto
            {
                DocumentNo = document!.DocumentNo,
                DocumentTypeName = document.DocumentTypeName,
                WorkflowStateCode = document.WorkflowStateCode,
                DocumentInternalStatusName = document.DocumentInternalStatusName,
                ClientName = document.ClientName!
            };

            return DataAccessResult<DocumentWidgetAttributeDto>.Success(_command, response);
        }
        catch (Exception e)
        {
            return DataAccessResult<DocumentWidgetAttributeDto>.Failure(_command, e);
        }
    }
}
