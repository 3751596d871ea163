using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Web.DTO.CMDB.CIRelationAttributeValue.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.CIRelationAttributeValue.CommandHandlers
{
    /// <summary>
    /// Handles the creation of new attribute value records within the CMDB module.
    /// </summary>
    /// <remarks>This handler processes commands to add attribute values, leveraging the CreateCommandHandler
    /// infrastructure for DAO context, logging, and mapping. It is typically invoked as part of a CQRS pattern to ensure
    /// that attribute values are persisted and managed consistently. Use this handler to create new attribute values in
    /// response to user or system commands.</remarks>
    public class CreateCIRelationAttributeValueCommandHandler : CreateCommandHandler<CreateCIRelationAttributeValueCommand, Domain.Entities.CMDB.Relations.CIRelationAttributeValue>
    {
        public CreateCIRelationAttributeValueCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        protected override ICRUDDAORepository<Domain.Entities.CMDB.Relations.CIRelationAttributeValue> GetCRUDDAORepository()
        {
            var DAORepository = _context.CIRelationAttributeValueDAORepository;
            return DAORepository;
        }


        public override async Task<ICommandResult> Handle(CreateCIRelationAttributeValueCommand request, CancellationToken cancellationToken)
        {
            // The owning relation is loaded so that the new value can be attached to it as Parent.
            var ciRelationResult = await _context.CIRelationRepository.GetAsync(request.CIRelationId);
            Domain.Entities.CMDB.Relations.CIRelation relation = ciRelationResult.Data.FirstOrDefault();

            var cmdbModel = mapper.Map<Domain.Entities.CMDB.Relations.CIRelationAttributeValue>(request);
            // The id is created here rather than taken from the mapped request, so the caller
            // always receives a new id.
            cmdbModel.Id = Guid.NewGuid();
            // Every new value is stamped with the DralaDexId of the current context.
            cmdbModel.DralaDexId = _context.DralaDexId;
            cmdbModel.Parent = relation;

            await GetCRUDDAORepository().AddAsync(cmdbModel);
            await _context.CommitAsync();

            // The new id is returned so the caller can refer to the created record.
            return new CommandResult(cmdbModel.Id);
        }
    }
}
