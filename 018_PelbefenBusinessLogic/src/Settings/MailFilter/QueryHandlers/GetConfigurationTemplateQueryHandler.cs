namespace Pelbefen.BusinessLogic.Settings.MailFilter.QueryHandlers;

/// <summary>
/// Returns one mail filter through the shared get handler.
/// </summary>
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
