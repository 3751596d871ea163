/*
 * Archives a knowledge base post by handing the work to KnowledgeBasePostStatusService and reports
 * the outcome as a command result. Handle replaces the inherited update flow, so the status
 * service does all the work. Any exception it throws becomes an InternalServerError result that
 * carries the exception message. On success the handler returns the post id taken from the
 * request.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePost.CommandHandlers {
    public class ArchiveKnowledgeBasePostCommandHandler : UpdateCommandHandler<ArchiveKnowledgeBasePostCommand, Domain.Entities.HelpDesk.KnowledgeBasePost> {
        private readonly ICallingUserService callingUserService;

        public ArchiveKnowledgeBasePostCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper, IServiceProvider serviceProvider) : base(context, mapper, serviceProvider) {
            this.callingUserService = callingUserService;
        }

        /// <summary>
        /// Gives the inherited update handler the knowledge base post repository to work with.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.KnowledgeBasePost> GetCRUDDAORepository() {
            return _context.KnowledgeBasePostRepository;
        }

        public override async Task<ICommandResult> Handle(ArchiveKnowledgeBasePostCommand request, CancellationToken cancellationToken) {
            try {
                // No second id is passed, so the null is cast to Guid? to give it a type. iss
                // comes from the base handler.
                await new KnowledgeBasePostStatusService(request.Id, (Guid?)null, _context, callingUserService, iss).ArchiveAsync();
            } catch (Exception ex) {
                return new CommandResult(Utilities.ResultStatus.InternalServerError, ex.Message);
            }
            return new CommandResult(request.Id);
        }
    }
}
