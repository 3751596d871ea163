/*
 * Creates an issue comment type and saves it in one commit. The name and description are stored
 * through the translation service under keys built from a newly generated id. The translation ids
 * it returns are put on the request, and the request is then mapped to the entity. The id is
 * generated first, so the translation keys and the saved entity share it.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentType.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueCommentType.CommandHandlers
{
    public class CreateIssueCommentTypeCommandHandler : CreateCommandHandler<CreateIssueCommentTypeCommand, Domain.Entities.HelpDesk.IssueCommentType>
    {
        private readonly TranslationService translationService;
        public CreateIssueCommentTypeCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
        {
            this.translationService = translationService;
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssueCommentType> GetCRUDDAORepository()
        {
            return _context.IssueCommentTypeRepository;
        }

        public override async Task<ICommandResult> Handle(CreateIssueCommentTypeCommand request, CancellationToken cancellationToken)
        {
            // Generated up front so the same value appears in both translation keys and as the
            // entity Id returned in the result.
            var id = Guid.NewGuid();
            var name = await translationService.AddOrUpdate(request.Name, "IssueCommentType_Name" + id);
            var description = await translationService.AddOrUpdate(request.Description, "IssueCommentType_Description" + id);
            // When the translation service returns null, the NameId or DescriptionId already on
            // the request is kept. Both are set before mapping so the mapped entity carries them.
            request.NameId = name?.Id ?? request.NameId;
            request.DescriptionId = description?.Id ?? request.DescriptionId;
            var dbItem = mapper.Map<Domain.Entities.HelpDesk.IssueCommentType>(request);
            // Assigned after mapping, so these values overwrite whatever the mapper put in Id and
            // DralaDexId.
            dbItem.Id = id;
            dbItem.DralaDexId = _context.DralaDexId;
            await GetCRUDDAORepository().AddAsync(dbItem);
            await _context.CommitAsync();
            return new CommandResult(dbItem.Id);
        }
    }
}
