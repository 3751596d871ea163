/*
 * List query for document form definitions, optionally narrowed to one document type.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.Core.FormDefinition.Queries
{
    public class GetDocumentFormDefinitionListQuery : BaseListQuery
    {
        public Guid? DocumentTypeId { get; set; }
    }
}
