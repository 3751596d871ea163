/*
 * Creates an issue type from a command. The submitted name is first stored through the translation
 * service under a new "IssueType_<guid>" key, and the result is checked in the current user's
 * language against existing types. A duplicate name returns a Conflict result. Otherwise the
 * command is mapped to an entity, given ids and status links, added through the repository and
 * committed, and the new entity id is returned.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueType.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IsssueType.CommandHandlers
{
    using IssueType = Pelbefen.Domain.Entities.HelpDdesk.IssueType;
    /// <summary>
    /// Replaces the base create flow with its own Handle; the repository hook points the base class
    /// at the context's IssueTypeRepository.
    /// </summary>
    public class CreateIssueTypeCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : CreateCommandHandler<CreateIssueTypeCommand, IssueType>(context, mapper)
    {
        private readonly TranslationService translationService = translationService;

        protected override ICRUDDAORepository<IssueType> GetCRUDDAORepository() => this._context.IssueTypeRepository;

        public async override Task<ICommandResult> Handle(CreateIssueTypeCommand request, CancellationToken cancellationToken)
        {
            // A fresh Guid makes each create use a distinct translation key; it is separate from
            // the entity id assigned later.
            var nameKey = Guid.NewGuid();
            var translation = await translationService.AddOrUpdate(request.Name, $"IssueType_{nameKey}");

            // When AddOrUpdate returns null, NameId keeps whatever value the caller sent.
            request.NameId = translation != null ? translation.Id : request.NameId;

            // With a null translation, nameTranslated is null and that null is what ExistsType
            // receives.
            var nameTranslated = translation?.GetText(_context.UserLanguage);
            if (_context.IssueTypeRepository.ExistsType(nameTranslated))
            {
                // Returns before the entity is mapped, added or committed in this method.
                return new CommandResult(ResultStatus.Conflict, $"Ticket Type named {nameTranslated} already exists!");
            }
            // Mapping comes after NameId is overwritten, so the mapped request carries the
            // translation's id.
            var type = mapper.Map<IssueType>(request);
            type.Id = Guid.NewGuid();
            type.DralaDexId = _context.DralaDexId;

            // Null and empty status lists are treated alike and leave IssueTypeStatus as the
            // mapper produced it; each listed id adds one link, so a repeated id adds a repeated
            // link.
            if (request.IssueStatusIds?.Any() == true)
            {
                type.IssueTypeStatus = [];
                foreach (var id in request.IssueStatusIds)
                {
                    type.IssueTypeStatus.Add(new Domain.Entities.HelpDesk.IssueTypeStatus { IssueStatusId = id });
                }
            }

            await GetCRUDDAORepository().AddAsync(type);
            await _context.CommitAsync();

            return new CommandResult(type.Id);
        }
    }
}
