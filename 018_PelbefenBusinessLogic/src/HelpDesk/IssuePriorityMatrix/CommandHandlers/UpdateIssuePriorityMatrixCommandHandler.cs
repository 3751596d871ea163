/*
 * Saves a whole priority matrix in one request. For each element it loads the stored entry by Id
 * and changes only its IssuePriorityId, skipping Ids that are not found. It then stores the
 * excluded category Ids as a JSON string under a configuration key. All of these changes are
 * written by a single commit.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssuePriorityMatrix.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IssuePriorityMatrix.CommandHandlers
{
    public class UpdateIssuePriorityMatrixCommandHandler : UpdateCommandHandler<UpdateIssuePriorityMatrixCommand, Domain.Entities.HelpDesk.IssuePriorityMatrix>
    {
        public UpdateIssuePriorityMatrixCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssuePriorityMatrix> GetCRUDDAORepository()
        {
            return _context.IssuePriorityMatrixRepository;
        }

        public override async Task<ICommandResult> Handle(UpdateIssuePriorityMatrixCommand request, CancellationToken cancellationToken)
        {
            string? configkeyForExcludedCategories = null;


            foreach (var el in request.Elements)
            {
                // Each element costs one lookup; an element whose Id has no stored row is passed
                // over without an error.
                var dbItem = (await GetCRUDDAORepository().GetAsync(el.Id)).Data.FirstOrDefault();

                if (dbItem != null)
                {
                    dbItem.IssuePriorityId = el.IssuePriorityId;

                    await GetCRUDDAORepository().EditAsync(dbItem);
                }
            }
            // Newtonsoft.Json turns the list into text: a list of two Ids becomes a JSON array of
            // two values, and a null list becomes the text null.
            configkeyForExcludedCategories = JsonConvert.SerializeObject(request.ExcludedCategoryIds);
            await _context.Configuration.AddOrUpdateConfigurationWithoutCommit(ConfigurationKey.CategoryIdsExcludedFromPriorityMatrix, configkeyForExcludedCategories);
            // The configuration is written without its own commit, so this single commit saves the
            // matrix edits and the exclusion list together.
            await _context.CommitAsync();
            // The result carries request.Id, not the Ids of the edited elements.
            return new CommandResult(request.Id);
        }
    }
}
