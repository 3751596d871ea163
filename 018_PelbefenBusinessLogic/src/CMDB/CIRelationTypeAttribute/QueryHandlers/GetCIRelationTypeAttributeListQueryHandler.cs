/*
 * Provides two read handlers for CI relation-type attributes. The list handler either fetches the
 * attributes of one relation type directly, with their labels translated into the user's language,
 * or falls back to the generic list handler. The single-item handler is fully generic and uses the
 * attribute repository.
 */
using AutoMapper;
using MediatR;
using Pelbefen.Web.DTO.CMDB.CIRelationTypeAttribute.Queries;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Web.DTO.CMDB.CIRelationTypeAttribute;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.CIRelationTypeAttribute.QueryHandlers;

/// <summary>
/// This class serves as a handler for querying a list of CIRelationTypeAttribute command.
/// </summary>
public class GetCIRelationTypeAttributeListQueryHandler : GetListQueryHandler<GetCIRelationTypeAttributeListQuery, Domain.Entities.CMDB.Relations.CIRelationTypeAttribute>, IRequestHandler<GetCIRelationTypeAttributeListQuery, ICommandResult>
{

    /// <summary>
    /// Also used by the base list handler whenever the query does not name a relation type.
    /// </summary>
    public GetCIRelationTypeAttributeListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    protected override IReadDAORepository<Domain.Entities.CMDB.Relations.CIRelationTypeAttribute> GetReadDAORepository()
    {
        return _context.CIRelationTypeAttributeDAORepository;
    }
    /// <summary>
    /// The result depends on whether ciRelationTypeId is set. Only the filtered path fills
    /// LabelTranslated.
    /// </summary>
    public async override Task<ICommandResult> Handle(GetCIRelationTypeAttributeListQuery request, CancellationToken cancellationToken)
    {
        if (request.ciRelationTypeId.HasValue)
        {
               // The request is passed to the repository together with the relation type id, so
               // the rest of the query's options travel with it.
               var attributes = await _context.CIRelationTypeAttributeDAORepository.GetAllForCIRelationTypeAsync(request.ciRelationTypeId.Value, request);
               return new CommandResult(attributes.Convert<CIRelationTypeAttributeDto>(x => {
                var dto = mapper.Map<CIRelationTypeAttributeDto>(x);
                
                // The label is read from the entity x, not from the mapped DTO. A null Label gives
                // a null LabelTranslated, and the code expects dto.Attribute to be set after
                // mapping.
                dto.Attribute.LabelTranslated = (x.Attribute.Label?.GetText(_context.UserLanguage));
                return dto;
            }));
        }
        else
            return await base.Handle(request, cancellationToken);
    }
}

    /// <summary>
    /// This class serves as a handler for querying a single CIRelationTypeAttribute.
    /// </summary>
    public class GetCIRelationTypeAttributeQueryHandler : Pelbefen.BusinessLogic.Common.Handlers.GetQueryHandler<Pelbefen.Web.DTO.CMDB.CIRelationTypeAttribute.Queries.GetCIRelationTypeAttributeQuery, Pelbefen.Domain.Entities.CMDB.Relations.CIRelationTypeAttribute>
    {
        /// <summary>
        /// All work is done by the generic GetQueryHandler, which uses the repository below.
        /// </summary>
        public GetCIRelationTypeAttributeQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

        protected override IReadDAORepository<Domain.Entities.CMDB.Relations.CIRelationTypeAttribute> GetReadDAORepository()
        {
            return this._context.CIRelationTypeAttributeDAORepository;
        }
    }
