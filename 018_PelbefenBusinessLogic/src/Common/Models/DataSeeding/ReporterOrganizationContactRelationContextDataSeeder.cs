/*
 * Declares an internal class with no members that does not implement IDataSeeder, so it holds no
 * data and runs no seeding.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Shared;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

internal class ReporterOrganizationContactRelationContextDataSeeder
{
}
