/*
 * Answers the single mail filter query by giving the shared GetQueryHandler the MailFilter
 * repository. The lookup itself happens in that base class.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Settings.MailFilter.Queries;
namespace Pelbefen.BusinessLogic.Settings.MailFilter.QueryHandlers;

public class GetConfigurationTemplateQueryHandler : GetQueryHandler<GetMailFilterQuery, Domain.Entities.Mailboxes.MailFilter>
{
  public GetConfigurationTemplateQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
  {
  }

  protected override IReadDAORepository<Domain.Entities.Mailboxes.MailFilter> GetReadDAORepository()
  {
    return this._context.MailFilter;
  }
}
