using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Web.DTO.CMDB.CIRelationAttributeValue.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.CIRelationAttributeValue.QueryHandlers
{
    /// <summary>
    /// Handles queries to retrieve a filtered list of attribute values for the CMDB module.
    /// </summary>
    /// <remarks>This handler processes requests to obtain attribute values, providing both paginated and
    /// direct results based on the provided query parameters. It uses the mediator pattern to separate the query from
    /// the response logic, and integrates with the application's data access and mapping layers. Typically used to
    /// support attribute value selection and display in user interfaces.</remarks>
    public class GetCIRelationAttributeValuesListQueryHandler : GetListQueryHandler<GetCIRelationAttributeValuesListQuery, Domain.Entities.CMDB.Relations.CIRelationAttributeValue>
    {
        public GetCIRelationAttributeValuesListQueryHandler(DAOContext context, IMapper mapper) 
            : base(context, mapper)
        {
        }
        protected override IReadDAORepository<Domain.Entities.CMDB.Relations.CIRelationAttributeValue> GetReadDAORepository()
        {
            return _context.CIRelationAttributeValueDAORepository;
        }
        /// <summary>
        /// Handles the request to retrieve a predefined list of CI relation attribute values.
        /// </summary>
        public override async Task<ICommandResult> Handle(GetCIRelationAttributeValuesListQuery request, CancellationToken cancellationToken)
        {
            // With a relation id set, every value for that relation is returned and the query's
            // paging and filters are not applied.
            if (request.ciRelationId != null)
            {
                var result = await this._context.CIRelationAttributeValueDAORepository.GetAllForCIRelationAsync((Guid)request.ciRelationId);
                return new CommandResult(result);
            }
            // Without a relation id, the base list handling applies the query's own filtering and
            // paging.
            return await base.Handle(request, cancellationToken);
        }
    }
}
