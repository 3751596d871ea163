/*
 * Reorders a form's tabs from a semicolon-separated list of tab ids, where each id's position
 * becomes that tab's OrderIndex. Handle loads all tabs of the form and matches each one against
 * the list. It edits only the tabs whose index changes and commits once at the end, and only if
 * something was edited. When the list length differs from the number of tabs, nothing changes, but
 * the result is still OK.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute.Commands;

namespace Pelbefen.BusinessLogic.Core.FormAttribute.CommandHandlers
{
    internal class UpdateOrderFormAttributeTabsCommandHandler : IRequestHandler<UpdateOrderFormAttributeTabsCommand, ICommandResult>
    {
        private readonly DAOContext context;

        public UpdateOrderFormAttributeTabsCommandHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(UpdateOrderFormAttributeTabsCommand request, CancellationToken cancellationToken)
        {
            // RemoveEmptyEntries turns "a;;b;" into ["a","b"], so stray separators neither add
            // entries nor shift positions.
            List<string> newOrder = request.TabOrder.Split(';', StringSplitOptions.RemoveEmptyEntries).ToList();
            var oldOrderResult = await context.FormAttributeTabRepository.GetAllAsync(request.FormId, new DataQuery());

            var oldOrder = oldOrderResult.Data.ToList();
            // The flag records whether any tab was edited, so an unchanged order causes no commit.
            var commited = false;
            if (oldOrder.Count == newOrder.Count)
            {
                foreach (var tab in oldOrder)
                {
                    for (int i = 0; i < newOrder.Count; i++)
                    {
                        // Both sides are upper-cased, so the case of an id does not matter. For
                        // example, the list "x;ab" gives the tab with id "AB" index 1. A tab whose
                        // id is not in the list keeps its index.
                        if (newOrder[i].ToUpper() == tab.Id.ToString().ToUpper())
                        {
                            if (tab.OrderIndex != i)
                            {
                                tab.OrderIndex = i;
                                await context.FormAttributeTabRepository.EditAsync(tab);
                                commited = true;
                            }
                        }
                    }
                }
            }

            if (commited)
            {
                await context.CommitAsync();
            }

            return new CommandResult(ResultStatus.OK);
        }
    }
}
