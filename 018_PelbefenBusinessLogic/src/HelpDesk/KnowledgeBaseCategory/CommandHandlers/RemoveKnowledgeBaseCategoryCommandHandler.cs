/*
 * Removes a knowledge base category together with its subtree and posts through
 * KnowledgeBaseCategoryRemovalService, passing the calling user and identity ids. The category is
 * read before removal, so its parent id is still at hand for refreshing the category tree in
 * configuration when the flag is on. Removal and refresh run inside one ExecuteInTransaction call.
 * Any exception is logged with the category id and returned as a generic InternalServerError
 * result.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.KnowledgeBase;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBaseCategory.CommandHandlers
{
    internal class RemoveKnowledgeBaseCategoryCommandHandler : DeleteCommandHandler<RemoveKnowledgeBaseCategoryCommand, Domain.Entities.HelpDesk.KnowledgeBaseCategory>
    {
        private readonly ICallingUserService _callingUserService;
        private readonly ILogger<RemoveKnowledgeBaseCategoryCommandHandler> _logger;
        public RemoveKnowledgeBaseCategoryCommandHandler(DAOContext context, IMapper mapper, ICallingUserService callingUserService, ILogger<RemoveKnowledgeBaseCategoryCommandHandler> logger) : base(context, mapper)
        {
            _callingUserService = callingUserService;
            _logger = logger;
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.KnowledgeBaseCategory> GetCRUDDAORepository()
        {
            return _context.KnowledgeBaseCategoryRepository;
        }

        public async override Task<ICommandResult> Handle(RemoveKnowledgeBaseCategoryCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // The category is read before the removal runs, so ParentId comes from it as it
                // stood.
                var categoryResult = await this.GetCRUDDAORepository().GetAsync(request.Id, new DataQuery());
                var kbCategory = categoryResult.Data.FirstOrDefault();

                // Both steps share one delegate, so an exception from either of them reaches the
                // catch below.
                await this._context.ExecuteInTransaction(async () =>
                {
                    await new KnowledgeBaseCategoryRemovalService(_context).RemoveCategoryAndPostsWithSubtreeAsync(request.Id, _callingUserService.UserId, _callingUserService.IdentityId, cancellationToken);

                    var kbcs = new KnowledgeBaseCategoryService(_context, this.mapper);

                    // update all given configuration states after relevant changes
                    if (await this._context.Configuration.GetBoolValue(ConfigurationKey.UpdateKnowledgeBaseCategoriesInEntireConfigurationAfterChanged, false))
                    {
                        // Unlike creation, there is no parent check here. The action gets the
                        // removed id, null for a new parent, and the old parent id.
                        await kbcs.UpdateCategoriesInConfiguration(KnowledgeBaseCategoryService.KBCategoryCRUDAction.Remove, request.Id, null, kbCategory.ParentId);
                    }
                });
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to remove knowledge base category {CategoryId}", request.Id);
                // The caller sees only a fixed message, while the exception details go to the log.
                return new CommandResult(Utilities.ResultStatus.InternalServerError, "Failed to remove the category.");
            }

            // On success the id of the removed category is returned.
            return new CommandResult(request.Id);
        }
    }
}
