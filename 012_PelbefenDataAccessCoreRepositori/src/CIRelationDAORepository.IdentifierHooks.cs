/*
 * Resolves display strings for configuration item relations: the relation type's name or inverse
 * name in the context's user language, and a person's readable name as metadata key owner. Each
 * lookup is one projection query on the shared context, yielding null when no row matches.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class CIRelationDAORepository : CRUDDAORepository<CIRelation, ConfigurationItemRelationEF>
{
    protected override async Task<string> GetIdentifier(Guid id)
    {
        // Language codes are compared as integers, so the entry's enum and the context's user
        // language enum need only share numeric values.
        return await _context.ConfigurationItemRelation
            .Where(x => x.Id == id)
            .Select(x => x.ConfigurationItemRelationType.Name.Entries
                .FirstOrDefault(e => (int)e.LanguageCode == (int)_context.UserLanguage).Text)
            .FirstOrDefaultAsync();
    }

    protected override async Task<string> GetInverseIdentifier(Guid id)
    {
        return await _context.ConfigurationItemRelation
            .Where(x => x.Id == id)
            .Select(x => x.ConfigurationItemRelationType.InverseName.Entries
                .FirstOrDefault(e => (int)e.LanguageCode == (int)_context.UserLanguage).Text)
            .FirstOrDefaultAsync();
    }

    protected override async Task<string?> GetMetaDataKeyOwner(Guid? id)
    {
        var person = await _context.Person.Where(x => x.Id == id).Select(x => new { x.FirstName, x.LastName, x.DisplayName }).FirstOrDefaultAsync();
        if (person == null)
        {
            return null;
        }
        // A null or empty DisplayName falls back to first and last name joined by one space.
        if (!string.IsNullOrEmpty(person.DisplayName))
        {
            return person.DisplayName;
        }
        return person.FirstName + " " + person.LastName;
    }
}
