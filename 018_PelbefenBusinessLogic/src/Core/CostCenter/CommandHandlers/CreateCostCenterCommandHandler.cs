using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.CostCenter.Commands;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Repositories.Common;

namespace Pelbefen.BusinessLogic.Core.CostCenter.CommandHandlers
{
    /// <summary>
    /// Handles creation of cost centers, including their attribute values and file attachments.
    /// </summary>
    public class CreateCostCenterCommandHandler : CreateCommandHandler<CreateCostCenterCommand, Domain.Entities.Core.CostCenter>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateCostCenterCommandHandler"/> class.
        /// </summary>
        /// <param name="context">The data access context.</param>
        /// <param name="mapper">The object mapper.</param>
        public CreateCostCenterCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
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
        /// Handles a request for creating a cost center, including its attribute values.
        /// </summary>
        /// <param name="request">The command containing the cost center data.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The command result with the created entity ID.</returns>
        public async override Task<ICommandResult> Handle(CreateCostCenterCommand request, CancellationToken cancellationToken)
        {
            // The id is generated here, not by the database, so it can be used for attachment
            // links before the commit.
            var dao = new Domain.Entities.Core.CostCenter();
            dao.Id = Guid.NewGuid();
            // Ties the new record to the current context's DralaDexId.
            dao.DralaDexId = _context.DralaDexId;
            AttributeService attributeService = new AttributeService(_context, MHModule.Structures, BusinessObjectType.CostCenter);
            // A non-empty message means invalid attributes; the handler returns before anything is
            // added, so nothing is written.
            string validationResult = await attributeService.Validate(dao, request.AttributeValues);
            if (!string.IsNullOrEmpty(validationResult))
                return new CommandResult(Utilities.ResultStatus.UnprocessableEntity, validationResult);
            await attributeService.Map(dao, request.AttributeValues);
            // AddAsync runs before the attachment links, which reference dao.Id, and both are
            // saved by the single CommitAsync below.
            await GetCRUDDAORepository().AddAsync(dao);
            CostCenterRelationService relationService = new CostCenterRelationService(_context);
            // The attachment links are updated only when the entity has a FileAttachments list.
            if (dao.FileAttachments != null)
            {
                await relationService.UpdateFileAttachments(dao.Id, dao.FileAttachments.Select(x => x.Id).ToList());   
            }
            // Commit comes last so the entity and its attachment links are saved together.
            await _context.CommitAsync();
            return new CommandResult(dao.Id);
        }

    }
}
