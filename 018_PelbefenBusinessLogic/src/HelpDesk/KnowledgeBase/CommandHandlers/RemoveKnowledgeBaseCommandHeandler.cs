/*
 * Deletes a knowledge base together with its categories and posts, using one transaction on the
 * shared data context. Inside that transaction it first removes every category and post of the
 * base through a removal service built on the same context. It then removes the base record
 * itself. Both steps receive the calling user's user id and identity id. Any exception is logged
 * and turned into an InternalServerError result, and on success the requested id is returned.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.KnowledgeBase;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBase.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBase.CommandHandlers {
    public class RemoveKnowledgeBaseCommandHeandler : DeleteCommandHandler<RemoveKnowledgeBaseCommand, Domain.Entities.HelpDesk.KnowledgeBase> {
        private readonly ICallingUserService _callingUserService;
        private readonly ILogger<RemoveKnowledgeBaseCommandHeandler> _logger;

        public RemoveKnowledgeBaseCommandHeandler(DAOContext context, IMapper mapper, ICallingUserService callingUserService, ILogger<RemoveKnowledgeBaseCommandHeandler> logger)
            : base(context, mapper) {
            _callingUserService = callingUserService;
            _logger = logger;
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.KnowledgeBase> GetCRUDDAORepository() {
            return _context.KnowledgeBaseRepository;
        }

        /// <summary>
        /// Child categories and posts are removed before the base itself. Both calls run inside the
        /// same ExecuteInTransaction callback, so they share that transaction scope.
        /// </summary>
        public override async Task<ICommandResult> Handle(RemoveKnowledgeBaseCommand request, CancellationToken cancellationToken) {
            try
            {
                await _context.ExecuteInTransaction(async () =>
                {
                    // The service is built per call on the same context instance, so its
                    // repository calls go through the context that is running the transaction.
                    var kbRemovalService = new KnowledgeBaseCategoryRemovalService(_context);

                    await kbRemovalService.RemoveAllCategoriesAndPostsForKnowledgeBaseAsync(request.Id, _callingUserService.UserId, _callingUserService.IdentityId, cancellationToken);

                    await _context.KnowledgeBaseRepository.RemoveKbAsync(request.Id, _callingUserService.UserId, _callingUserService.IdentityId);
                });
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to remove knowledge base category {CategoryId}", request.Id);
                return new CommandResult(Utilities.ResultStatus.InternalServerError, "Failed to remove the category.");
            }

            // The success result carries only the requested id, not the removed entity.
            return new CommandResult(request.Id);
        }
    }
}
