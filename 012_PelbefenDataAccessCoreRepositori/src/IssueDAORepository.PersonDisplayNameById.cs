/*
 * Resolves a person's name by id, preferring the display name, else first and last name joined by
 * a space, else an empty string when nothing matches.
 */
using System.Linq.Expressions;
using System.Text.Json;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.HelpDesk;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Pelbefen.Domain.Entities.HelpDdesk.Issue, IssueEF>
    {
        private async Task<string> GetPersonByIdAssync(Guid? id)
        {
            // Only the three name fields are projected, so the whole person row is not loaded.
            var person = await _context.Person.Where(x => x.Id == id).Select(x => new { x.FirstName, x.LastName, x.DisplayName }).FirstOrDefaultAsync();

            if (person == null)
            {
                return string.Empty;
            }

            if (!string.IsNullOrEmpty(person.DisplayName))
            {
                return person.DisplayName;
            }

            // Null parts concatenate as empty, so FirstName "Ann" alone yields "Ann ".
            return person.FirstName + " " + person.LastName;
        }
    }
}
