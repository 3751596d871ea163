/*
 * Detaches a file attachment from a person through a single repository call and turns that call's
 * numeric result into a status.
 */
namespace Pelbefen.BusinessLogic.Core.Person.CommandHandlers
{
    using AutoMapper;
    using Pelbefen.BusinessLogic.Common.Commands;
    using Pelbefen.BusinessLogic.Common.Handlers;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.DataAccess.Core.Repositories.Common;
    using Pelbefen.Domain.Entities.Users;
    using Pelbefen.Web.DTO.Common.Commands;
    using Pelbefen.Web.DTO.Core.Person.Commands;

    public class RemoveAttachmentAssignmentToPersonCommandHandler : DeleteCommandHandler<RemoveAttachmentAssignmentToPersonCommand, Person>
    {
        public RemoveAttachmentAssignmentToPersonCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Person> GetCRUDDAORepository()
        {
            return this._context.PersonDAORepository;
        }

        public override async Task<ICommandResult> Handle( RemoveAttachmentAssignmentToPersonCommand request, CancellationToken cancellationToken)
        {
            // The repository returns a count, and any value above zero counts as success.
            var result = await this._context.PersonDAORepository.RemoveAttachmentAssignment(request.PersonId, request.FileAttachmentId);
            if (result > 0)
            {
                return new CommandResult(Utilities.ResultStatus.OK);
            }
            else
            {
                // Zero, which covers an assignment that never existed, is reported as
                // InternalServerError rather than NotFound. No CommitAsync is made here, so the
                // repository call's result is the only outcome checked.
                return new CommandResult(Utilities.ResultStatus.InternalServerError);
            }
        }
    }
}
