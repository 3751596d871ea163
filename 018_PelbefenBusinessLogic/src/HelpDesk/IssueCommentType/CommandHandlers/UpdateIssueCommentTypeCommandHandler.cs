/*
 * Updates an issue comment type in three steps. It first writes the name and description to the
 * translation service under keys derived from the type's own id. It then copies any returned
 * translation ids onto the request. Finally it passes the request to the base update handler,
 * which performs the update.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentType.Commands;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueCommentType.CommandHandlers
{
    internal class UpdateIssueCommentTypeCommandHandler : UpdateCommandHandler<UpdateIssueCommentTypeCommand, Domain.Entities.HelpDesk.IssueCommentType>
    {
        private readonly TranslationService translationService;
        public UpdateIssueCommentTypeCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
        {
            this.translationService = translationService;
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssueCommentType> GetCRUDDAORepository()
        {
            return _context.IssueCommentTypeRepository;
        }

        public override async Task<ICommandResult> Handle(UpdateIssueCommentTypeCommand request, CancellationToken cancellationToken)
        {
            // Keys come from the request Id, so an Id of 3f2a… gives
            // "IssueCommentType_Name_3f2a…". Every update of one type therefore targets the same
            // key.
            var name = await translationService.AddOrUpdate(request.Name, "IssueCommentType_Name_" + request.Id.ToString());
            var description = await translationService.AddOrUpdate(request.Description, "IssueCommentType_Description_" + request.Id.ToString());
            // A null return leaves the NameId the client sent. These ids must be set before
            // base.Handle runs so that the update sees them.
            request.NameId = name?.Id ?? request.NameId;
            request.DescriptionId = description?.Id ?? request.DescriptionId;
            var result = await base.Handle(request, cancellationToken);
            return result;
        }
    }
}
