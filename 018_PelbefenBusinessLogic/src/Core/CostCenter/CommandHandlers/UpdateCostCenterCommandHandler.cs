using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.CostCenter.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.BusinessLogic.Services.Core;

namespace Pelbefen.BusinessLogic.Core.CostCenter.CommandHandlers
{
    /// <summary>
    /// Handles updates to cost centers, including their attribute values and file attachments.
    /// </summary>
    public class UpdateCostCenterCommandHandler : UpdateCommandHandler<UpdateCostCenterCommand, Domain.Entities.Core.CostCenter>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateCostCenterCommandHandler"/> class.
        /// </summary>
        /// <param name="context">The data access context.</param>
        /// <param name="mapper">The object mapper.</param>
        public UpdateCostCenterCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Gets the CRUD repository for creating and managing entities.
        /// </summary>
        /// <returns>The CRUD repository interface.</returns>
        protected override ICRUDDAORepository<Domain.Entities.Core.CostCenter> GetCRUDDAORepository()
        {
            return _context.CostCenterRepository;
        }

        /// <summary>
        /// Handles update of a cost center and its attribute values.
        /// </summary>
        /// <param name="request">The command containing the updated data.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The command result with the updated entity ID.</returns>
        public override async Task<ICommandResult> Handle(UpdateCostCenterCommand request, CancellationToken cancellationToken)
        {
            //Load cost center
            var costCenter = _context.CostCenterRepository.GetAsync(request.Id, new Utilities.DataQueries.DataQuery { With = new List<string> { "AttributeValues" } }).Result.Data.FirstOrDefault();
            // The attribute service is scoped to the Core module and the cost center type, so
            // validation and mapping use that type's attribute definitions.
            AttributeService attributeService = new AttributeService(_context, MHModule.Structures, BusinessObjectType.CostCenter);
            //Validation
            string validationResult = await attributeService.Validate(costCenter, request.AttributeValues);
            // On failure the handler returns before EditAsync and commit, leaving the stored cost
            // center unchanged.
            if (!string.IsNullOrEmpty(validationResult))
                return new CommandResult(Utilities.ResultStatus.UnprocessableEntity, validationResult);
            //Map attribute properties
            await attributeService.Map(costCenter, request.AttributeValues);
            // EditAsync comes after Map so the stored entity takes the newly mapped attribute
            // values.
            await _context.CostCenterRepository.EditAsync(costCenter);
            CostCenterRelationService relationService = new CostCenterRelationService(_context);
            // The attachment links are updated only when the loaded entity has a FileAttachments
            // list; the request itself carries no attachment list here.
            if (costCenter.FileAttachments != null)
            {
                await relationService.UpdateFileAttachments(costCenter.Id, costCenter.FileAttachments.Select(x => x.Id).ToList());
            }
            // One commit covers both the edit and the attachment link update.
            await _context.CommitAsync();
            return new CommandResult(costCenter.Id);
        }
    }
}
