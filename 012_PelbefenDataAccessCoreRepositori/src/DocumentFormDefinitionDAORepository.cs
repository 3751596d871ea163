/*
 * Reads the links between document types and form definitions. Each query runs directly against
 * the DocumentFormDefinition set. One method checks whether a document type is already tied to
 * another form. The others list the links for a type or the type ids for a form.
 */
using System;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class DocumentFormDefinitionDAORepository : CRUDDAORepository<DocumentFormDefinition, DocumentFormDefinitionEF>
    {

        public DocumentFormDefinitionDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<DocumentFormDefinitionEF> GetEntityRepository()
        {
            return _context.DocumentFormDefinition;
        }

        /// <summary>
        /// True when the type is linked to any form other than the given one. If type T is linked
        /// only to form F, this returns false for F and true for form G.
        /// </summary>
        public async Task<bool> ExistsForm(Guid documentTypeId, Guid formDefinitionId)
        {
            return await _context.DocumentFormDefinition.AnyAsync(x => x.DocumentTypeId == documentTypeId && x.FormDefinitionId != formDefinitionId);
        }
        public async Task<DataAccessResult<DocumentFormDefinition>> GetAllDocumentFormDefinition(GetDocumentFormDefinitionListQuery request)
        {
            // Returns every link for the type, with no paging, or an empty list when there are
            // none.
            var data = await _context.DocumentFormDefinition.Where(x => x.DocumentTypeId == request.DocumentTypeId).ToListAsync();
            return new DataAccessResult<DocumentFormDefinition>(MapEntityList(data));
        }
        public async Task<List<Guid>> GetAllDocumentTypeForFormDefinition(Guid formId)
        {

            // The same type id appears once per stored link, since no Distinct is applied.
            var data = await _context.DocumentFormDefinition.Where(x => x.FormDefinitionId == formId).Select(x => x.DocumentTypeId).ToListAsync();

            return data;
        }
    }
}
