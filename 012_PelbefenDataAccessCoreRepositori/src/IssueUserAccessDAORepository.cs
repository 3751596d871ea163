/*
 * Maintains the rows that link users to the issues they may access. It removes a person's rows,
 * either all of them or those for one issue, lists the users of an issue, and adds rows for a
 * person over a list of issues. Removal and addition only change the context's tracking, so the
 * caller must save afterwards.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;

namespace Pelbefen.DataAccess.Core.Repositories;
public class IssueUserAccessDAORepository : CRUDDAORepository<IssueUserAccess, IssueUserAccessEF>
{
    public IssueUserAccessDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override DbSet<IssueUserAccessEF> GetEntityRepository()
    {
        return _context.IssueUserAccess;
    }

    public async Task RemoveAllForPerson(Guid personId, bool calculateConfirmedIssueUserAccessLevel)
    {
        var iuas = _context.IssueUserAccess.Where(x => x.UserId == personId);
        // With the flag false, rows whose issue has a confirmation date are kept, so only access
        // to unconfirmed issues is removed; with it true, every row of the person goes.
        if (!calculateConfirmedIssueUserAccessLevel)
        {
            iuas = iuas.Where(x => x.Issue.ConfirmationDate == null);
        }
        // Rows are loaded first because RemoveRange marks tracked entities, and the delete is
        // written on save.
        List<IssueUserAccessEF> list = await iuas.ToListAsync();
        _context.IssueUserAccess.RemoveRange(list);
    }

    public async Task<List<Guid>> GetUserIdsForIssue(Guid issueId)
    {
        // Distinct collapses a user who holds several rows for the same issue into one id.
        return await this._context.IssueUserAccess
            .Where(x => x.IssueId == issueId)
            .Select(x => x.UserId)
            .Distinct()
            .ToListAsync();
    }

    public async Task RemoveForPersonAndIssue(Guid personId, Guid issueId)
    {
        // Every matching row is removed, including duplicates for the same pair, and nothing is
        // written until a save.
        var iuas = await _context.IssueUserAccess.Where(x => x.UserId == personId && x.IssueId == issueId).ToListAsync();
        _context.IssueUserAccess.RemoveRange(iuas);
        
    }

    public async Task AddAllForPerson(Guid personId, List<Guid> issueIds)
    {
        // Each issue id gives one row with a fresh Id, so a repeated issue id in the list produces
        // two rows.
        var iuas = issueIds.Select(x =>
                new IssueUserAccessEF
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = _context.DralaDexId,
                    IssueId = x,
                    UserId = personId
                })
            .ToList();
        // New rows are only tracked here and take the context's DralaDexId; a later save
        // writes them.
        _context.AddRange(iuas);
    }
}
