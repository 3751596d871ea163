using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.UserSettings;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.UIConfiguration;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.Person.Queries;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// Repository for Person with read queries shaped for the inline-editable persons grid.
/// </summary>
public partial class PersonDAORepository : CRUDDAORepository<Person, PersonEF>
{
}
