/*
 * Builds a list of person summaries for a protocol view by projecting Person rows straight into
 * BasePersonProtocolDto objects within the database query. One query picks the ids when a top
 * count is given, and a second query projects those people. Contact, organization and location
 * fields come from the first related row; attribute values are rendered as strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.Protocol;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class PersonDAORepository : CRUDDAORepository<Person, PersonEF>
{
    /// <summary>
    /// Returns one DTO for each matching Person row. The defaults mean a call with only ids still
    /// takes the top-25 path rather than the given ids.
    /// </summary>
    public async Task<List<BasePersonProtocolDto>> GetBasePersonListFilterAsync(
        List<Guid>? selectedPersonIds,
        int? top = 25)
    {
        var personIds = selectedPersonIds;
        // When top has a value, the selected ids are replaced by the first top ids from Person,
        // with no ordering, so which people come back depends on the database. The given ids are
        // used only when top is null.
        if (top.HasValue)
        {
            personIds = await _context.Person
                .Select(x => x.Id)
                .Take(top.Value)
                .ToListAsync();
        }

        // For each attribute, Label is the first label entry matching the context's user language.
        // Value is chosen by DataType code: 0 is the bit, 2 the number, 11 the decimal, and 3, 4
        // and 5 are string or dictionary text. Code 1 formats the date as yyyy-MM-dd under
        // ControlType 2, as HH:mm under 3, and as both otherwise. For example, DataType 1 with
        // ControlType 3 and 14:05 gives "14:05". Code 1 with no date, or any other code, gives "".
        return await _context.Person
            .Where(x => personIds.Contains(x.Id))
            .Select(x => new BasePersonProtocolDto
            {
                Id = x.Id,
                FirstName = x.FirstName,
                LastName = x.LastName,
                FullName = x.FullName,
                UserLogins = x.UserLogins,
                EmailAddress = x.ContactRelation
                    .Select(x => x.Contact.EmailAddress)
                    .FirstOrDefault(),
                OrganizationalStructureName = x.OrganizationPerson
                    .Select(x => x.OrganizationalStructure.Name)
                    .FirstOrDefault(),
                OrganizationalStructureFullPathName = x.OrganizationPerson
                    .Select(x => x.OrganizationalStructure.FullPathName)
                    .FirstOrDefault(),
                LocationStructureName = x.OrganizationPerson
                    .Select(x => x.LocationStructure.Name)
                    .FirstOrDefault(),
                LocationStructureFullPathName = x.OrganizationPerson
                    .Select(x => x.LocationStructure.FullPathName)
                    .FirstOrDefault(),
                Department = x.OrganizationPerson
                    .Select(x => x.Department)
                    .FirstOrDefault(),
                JobTitle = x.OrganizationPerson
                    .Select(x => x.JobTitle)
                    .FirstOrDefault(),
                IdentificationNumber = x.IdentificationNumber,
                NationalIdNumber = x.NationalIdNumber,
                EmploymentEnd = x.EmploymentEnd,
                AttributeValues = x.AttributeValues
                    .Select(x => new AttributeProtocolDto
                    {
                        Name = x.Definition.Name,
                        Label = x.Definition.Label.Entries
                            .Where(l => (int)l.LanguageCode == (int)_context.UserLanguage)
                            .FirstOrDefault().Text,
                        Value = (int)x.DataType == 0 ? x.BitValue.GetValueOrDefault().ToString() :
                                (int)x.DataType == 1 && x.DateTimeValue.HasValue ?
                                    ((int)x.Definition.ControlType == 2 ? x.DateTimeValue.GetValueOrDefault().ToString("yyyy-MM-dd") :
                                     (int)x.Definition.ControlType == 3 ? x.DateTimeValue.GetValueOrDefault().ToString("HH:mm") :
                                     x.DateTimeValue.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm")) :
                                (int)x.DataType == 4 ? x.DictionaryValue.Value :
                                (int)x.DataType == 5 ? x.StringValue :
                                (int)x.DataType == 2 ? x.NumericValue.ToString() :
                                (int)x.DataType == 11 ? x.DecimalValue.ToString() :
                                (int)x.DataType == 3 ? x.StringValue : ""
                    })
                    .ToList()
            })
            .ToListAsync();
    }
}
