/*
 * Sets or clears a person's disabled flag after checking that the person exists.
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

    public class UpdatePersonDisabledCommandHandler : UpdateCommandHandler<UpdatePersonDisabledCommand, Person>
    {
        public UpdatePersonDisabledCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Person> GetCRUDDAORepository()
        {
            return this._context.PersonDAORepository;
        }

        public override async Task<ICommandResult> Handle(UpdatePersonDisabledCommand request, CancellationToken cancellationToken)
        {
            // A missing person returns NotFound before any write is attempted.
            if (!await this._context.PersonDAORepository.Exists(request.Id))
            {
                return new CommandResult(Utilities.ResultStatus.NotFound);
            }

            // The flag is written by this repository method. The handler calls no CommitAsync and
            // reports OK without checking a result.
            await this._context.PersonDAORepository.SetDisabledAsync(request.Id, request.Disabled);

            return new CommandResult(Utilities.ResultStatus.OK);
        }
    }
}
