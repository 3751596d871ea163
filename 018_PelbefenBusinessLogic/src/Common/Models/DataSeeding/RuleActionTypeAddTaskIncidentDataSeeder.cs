/*
 * Renames an existing rule action type through the repository's Rename method, passing 11 along
 * with English, Polish and German texts for adding a ticket.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleActionTypeAddTaskIncidentDataSeeder : IDataSeeder
    {
        public async System.Threading.Tasks.Task SeedDataAsync(DAOContext context)
        {
            await context.RuleActionTypeRepository.Rename(11, "Add ticket", "Dodaj zgłoszenie", "Ticket hinzufügen");
        }
    }
}
