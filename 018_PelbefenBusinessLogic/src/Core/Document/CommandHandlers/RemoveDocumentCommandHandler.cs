/*
 * Removes a document by marking it rather than deleting its row. Handle loads the document and, if
 * it exists, records the calling user's full name, identity id and the current UTC time as its
 * removal data, edits it and commits. A missing document returns NotFound and changes nothing.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Document.Commands;

namespace Pelbefen.BusinessLogic.Core.Document.CommandHandlers
{
    public class RemoveDocumentCommandHandler : DeleteCommandHandler<RemoveDocumentCommand, Domain.Entities.Core.Documents.Document>
    {
        private readonly ICallingUserService callingUserService;

        /// <summary>
        /// The calling user service is injected directly, because the removal data is taken from
        /// the caller's identity.
        /// </summary>
        public RemoveDocumentCommandHandler(DAOContext context, IMapper mapper, ICallingUserService callingUserService) 
            : base(context, mapper)
        {
            this.callingUserService = callingUserService;
        }

        protected override ICRUDDAORepository<Domain.Entities.Core.Documents.Document> GetCRUDDAORepository()
        {
            return _context.DocumentRepository;
        }

        public async override Task<ICommandResult> Handle(RemoveDocumentCommand request, CancellationToken cancellationToken)
        {
            CommandResult result = new CommandResult();

            
            var getDocResult = await _context.DocumentRepository.GetAsync(request.Id, new DataQuery());
            var document =getDocResult.Data.FirstOrDefault();
            if (document == null)
            {
                result.CommandStatus = Utilities.ResultStatus.NotFound;
                return result;
            }

            // IdentityId must have a value here; Value on an empty nullable throws, and the full
            // name is looked up by that identity.
            document.RemovedBy = await _context.PersonDAORepository.GetPersonFullNameByIdentity(callingUserService.IdentityId.Value);
            document.RemovedByUserId = callingUserService.IdentityId;
            document.RemovedDate = DateTime.UtcNow;
            
            // The document is edited, not deleted, so its row remains with the removal fields
            // filled in.
            await _context.DocumentRepository.EditAsync(document);

            
            // The commit comes after the edit, and OK is returned only once it has run.
            await _context.CommitAsync();
            
            result.CommandStatus = Utilities.ResultStatus.OK;
            return result;
        }
    }
}
