using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.Core.FormInstance.Commands;
using Pelbefen.Domain.Entities.Forms;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueFormDefinition.Queries
{
    public class GetIssueFormDefinitionListQueryHandler : GetListQueryHandler<GetIssueFormDefinitionListQuery, Domain.Entities.Forms.FormDefinition>
    {
        public GetIssueFormDefinitionListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.Forms.FormDefinition> GetReadDAORepository()
        {
            return isr.FormDefinitionRepository;
        }

        /// <summary>
        /// Finds the issue form definitions to show, falling back step by step when nothing
        /// matches. The request is changed as it goes: the category is cleared for the retry.
        /// </summary>
        public override async Task<ICommandResult> Handle(GetIssueFormDefinitionListQuery request, CancellationToken cancellationToken)

        {
            var formDefinitionDao = await isr.FormDefinitionRepository.GetAllIssueFormDefinition(request);
            // First fallback: drop the category filter and search again for forms of any category.
            if (formDefinitionDao.Data.Count == 0)
            {
                request.IssueCategoryId = null;
                formDefinitionDao = await isr.FormDefinitionRepository.GetAllIssueFormDefinition(request);
            }
            // Later fallbacks load every form of the requested type regardless of issue filters.
            // Each runs only when all earlier steps found nothing, and only the branch matching
            // the requested type can run.
            if (formDefinitionDao.Data.Count == 0)
            {
                // A missing form type reads as 0 and only reaches a fallback if one of these enum
                // values equals 0.
                if (request.FormType.GetValueOrDefault() == (int)FormType.View)
                {
                    request.IssueCategoryId = null;
                    formDefinitionDao = await isr.FormDefinitionRepository.GetAllByType((int)FormType.View);
                }
            }
            if (formDefinitionDao.Data.Count == 0)
            {
                if (request.FormType.GetValueOrDefault() == (int)FormType.ViewDocument)
                {
                    request.IssueCategoryId = null;
                    formDefinitionDao = await isr.FormDefinitionRepository.GetAllByType((int)FormType.ViewDocument);
                }
            }
            if (formDefinitionDao.Data.Count == 0)
            {
                if (request.FormType.GetValueOrDefault() == (int)FormType.New)
                {
                    request.IssueCategoryId = null;
                    formDefinitionDao = await isr.FormDefinitionRepository.GetAllByType((int)FormType.New);
                }
            }
            if (formDefinitionDao.Data.Count == 0)
            {
                if (request.FormType.GetValueOrDefault() == (int)FormType.Edit)
                {
                    request.IssueCategoryId = null;
                    formDefinitionDao = await isr.FormDefinitionRepository.GetAllByType((int)FormType.Edit);
                }
            }
            if (formDefinitionDao.Data.Count == 0)
            {
                if (request.FormType.GetValueOrDefault() == (int)FormType.Delete)
                {
                    request.IssueCategoryId = null;
                    formDefinitionDao = await isr.FormDefinitionRepository.GetAllByType((int)FormType.Delete);
                }
            }

            return new CommandResult(formDefinitionDao);
        }
    }
}
