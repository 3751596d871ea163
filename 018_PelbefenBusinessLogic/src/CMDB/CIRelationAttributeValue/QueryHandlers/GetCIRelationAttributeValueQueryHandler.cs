using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Web.DTO.CMDB.CIRelationAttributeValue.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.CIRelationAttributeValue.QueryHandlers
{
    /// <summary>
    /// Handles the retrieval of a CI Relation Attribute Value based on the specified identifier.
    /// </summary>
    /// <remarks>This query handler retrieves attribute value metadata from the data access layer and returns
    /// the result as a command result. All query processing is asynchronous and respects cancellation tokens as defined
    /// by the MediatR pipeline.</remarks>
    public class GetCIRelationAttributeValueQueryHandler : GetQueryHandler<GetCIRelationAttributeValueQuery, Domain.Entities.CMDB.Relations.CIRelationAttributeValue>
    {
        /// <summary>
        /// Single-item lookup by id, handled entirely by GetQueryHandler.
        /// </summary>
        public GetCIRelationAttributeValueQueryHandler(DAOContext context, IMapper mapper) 
            : base(context, mapper)
        {
        }
        /// <summary>
        /// This reads through _context, while the list handler reads through _context.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.CMDB.Relations.CIRelationAttributeValue> GetReadDAORepository()
        {
            return _context.CIRelationAttributeValueDAORepository;
        }
    }
}
