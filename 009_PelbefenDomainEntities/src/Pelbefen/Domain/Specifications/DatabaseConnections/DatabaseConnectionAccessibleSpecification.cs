/*
 * Builds the filter that decides which DatabaseConnectionEF rows a list of data access levels
 * allows, passing the list to the BasicAccessibleSpeciffication base class, which does all the
 * work.
 */
namespace Pelbefen.Domain.Specifications.DatabaseConnections;

using System.Collections.Generic;
using System.Linq.Expressions;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Specifications;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;

public class DatabaseConnectionAccessibleSpecification : BasicAccessibleSpeciffication<DatabaseConnectionEF>
{
    public DatabaseConnectionAccessibleSpecification(List<DatabaseConnectionDataAccessLevel> accessLevels) : base(accessLevels) { }
}
