/*
 * Deletes mail filters by giving the MailFilter repository to the shared DeleteCommandHandler,
 * which carries out the whole delete. This class only chooses the repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Settings.MailFilter.Commands;
namespace Pelbefen.BusinessLogic.Settings.MailFilter.CommandHandlers;

internal class DeleteMailFilterCommandHandler : DeleteCommandHandler<DeleteMailFilterCommand, Domain.Entities.Mailboxes.MailFilter>
{
  public DeleteMailFilterCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
  {
  }

  protected override ICRUDDAORepository<Domain.Entities.Mailboxes.MailFilter> GetCRUDDAORepository()
  {
    return this._context.MailFilter;
  }
}
