/*
 * Serves single form-attribute queries. All fetching and mapping come from the shared
 * GetQueryHandler base, and this class only supplies the form-attribute repository to read from.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;

namespace Pelbefen.BusinessLogic.Core.FormAttribute.QueryHandlers;

public class GetFormAttributeQueryHandler(
    DAOContext context,
    IMapper mapper)
    : GetQueryHandler<GetFormAttributeQuery, Domain.Entities.Forms.FormAttribute>(context, mapper)
{
    protected override DataAccess.Core.Repositories.Common.IReadDAORepository<Domain.Entities.Forms.FormAttribute>
        GetReadDAORepository()
    {
        return context.FormAttributeRepository;
    }
}
