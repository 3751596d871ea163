/*
 * Adds one setting to the Organization repository, which is typed over the domain Organization and
 * the OrganizationEF entity through its generic CRUDDAORepository base.
 */
using AutoMapper;
using LinqKit;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Core.Repositories.Models;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Organizations;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using static LinqKit.Extensions;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class OrganizationDAORepository : CRUDDAORepository<Organization, OrganizationEF>
    {

        /// <summary>
        /// A public mutable instance field, not a constant: each repository instance starts at 100,
        /// and any caller may change it for that instance only.
        /// </summary>
        public int TEST_POOL_SIZE = 100;
    }
}
