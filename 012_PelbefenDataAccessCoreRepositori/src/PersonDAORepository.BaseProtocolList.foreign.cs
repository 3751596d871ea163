using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Core.FileResource;
using Pelbefen.Web.DTO.Core.Person;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class PersonDAORepository : CRUDDAORepository<Person, PersonEF>
    {
        /// <summary>
        /// Department, contact and job values come from the first related row only, so a person
        /// with several organisation or contact rows shows just one of them. Ids with no matching
        /// person are simply left out.
        /// </summary>
        public async Task<List<BasePersonProtocolDto>> GetBasePersonProtocolList(List<Guid> selectedPersonIds, int? top = null)
        {
            var querable = _context.Person.Where(x => selectedPersonIds.Contains(x.Id)).Select(x => new BasePersonProtocolDto()
            {
                PersonId = x.Id,
                DisplayValue = x.DisplayValue,
                DepartmentTypeId = x.OrganizationPerson.FirstOrDefault() != null ? x.OrganizationPerson.FirstOrDefault().DepartmentTypeId : null,
                Mail = x.ContactRelation.FirstOrDefault() != null ? x.ContactRelation.FirstOrDefault().Contact.EmailAddress : null,
                MobilePhone = x.ContactRelation.FirstOrDefault() != null ? x.ContactRelation.FirstOrDefault().Contact.MobilePhone : null,
                Department = x.OrganizationPerson.FirstOrDefault() != null ? x.OrganizationPerson.FirstOrDefault().Department : null,
                JobTitle = x.OrganizationPerson.FirstOrDefault() != null ? x.OrganizationPerson.FirstOrDefault().JobTitle : null
            });

            return await querable.ToListAsync();
        }
    }
}
