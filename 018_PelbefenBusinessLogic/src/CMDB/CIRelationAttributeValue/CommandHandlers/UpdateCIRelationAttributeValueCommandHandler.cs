using AutoMapper;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.CIRelationAttributeValue.Commands;
using Pelbefen.BusinessLogic.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.CIRelationAttributeValue.CommandHandlers
{
    /// <summary>
    /// Handles the update operation for an existing attribute value record within the CMDB.
    /// </summary>
    /// <remarks>This handler processes requests to modify attribute values, ensuring that updates are
    /// validated and persisted according to CMDB business rules. It is typically invoked as part of a CQRS pattern to
    /// separate command processing from queries. This class extends UpdateCommandHandler to leverage common command
    /// handling infrastructure, such as DAO context and mapping services.</remarks>
    internal class UpdateCIRelationAttributeValueCommandHandler : UpdateCommandHandler<UpdateCIRelationAttributeValueCommand, Domain.Entities.CMDB.Relations.CIRelationAttributeValue>
    {
        private readonly CIRelationHistoryService historyService;
        private readonly ILogger<UpdateCIRelationAttributeValueCommandHandler> logger;
        public UpdateCIRelationAttributeValueCommandHandler(DAOContext context, IMapper mapper, 
            CIRelationHistoryService historyService, ILogger<UpdateCIRelationAttributeValueCommandHandler> logger) 
            : base(context, mapper)
        {
            this.historyService = historyService;
            this.logger = logger;
        }
        /// <summary>
        /// Gets the DAO repository for AttributeValue entities.
        /// </summary>
        /// <returns>The AttributeValue DAO repository instance for database operations</returns>
        protected override ICRUDDAORepository<Domain.Entities.CMDB.Relations.CIRelationAttributeValue> GetCRUDDAORepository()
        {
            var DAORepository = _context.CIRelationAttributeValueDAORepository;
            return DAORepository;
        }

        /// <summary>
        /// Applies the update, records the relation's change history, then commits both together.
        /// </summary>
        public override async Task<Web.DTO.Common.Commands.ICommandResult> Handle(UpdateCIRelationAttributeValueCommand request, CancellationToken cancellationToken)
        {
            var ciRelationResult = await _context.CIRelationRepository.GetAsync(request.CIRelationId);
            Domain.Entities.CMDB.Relations.CIRelation relation = ciRelationResult.Data.FirstOrDefault();
            var entityResult = await this._context.CIRelationAttributeValueDAORepository.GetAsync(request.Id);
            Domain.Entities.CMDB.Relations.CIRelationAttributeValue? dao = entityResult.Data.FirstOrDefault();
            // The request is mapped onto the loaded entity, so fields the mapping does not touch
            // keep their stored values.
            mapper.Map(request, dao);
            // Parent is set again from CIRelationId, which lets the value move to a different
            // relation.
            dao.Parent = relation;
            // History is read after the edit so that relation.Changes can reflect the new value.
            await GetCRUDDAORepository().EditAsync(dao);
            try
            {
                // Only page 1 with 10 definitions is loaded, so history is worked out against at
                // most ten attribute definitions.
                var allAttributes = (await _context.AttributeDefinitionDAORepository.GetAllAsync(1, 10, new DataQuery())).Data;
                var oldValues = await this.historyService.GetCIRelationHistory(relation, relation.Changes, allAttributes);
                if (oldValues.Any())
                {
                    foreach (var attributeHistory in oldValues)
                        await _context.ConfigurationItemRelationHistory.AddAsync(attributeHistory);
                }
            }
            catch (Exception ex)
            {
                this.logger.LogError(ex, "Cannot update CI relation attribute change history");
            }
            // One commit saves the edited value and any history rows added above.
            await _context.CommitAsync();
            return new CommandResult(dao.Id);
        }
    }
}
