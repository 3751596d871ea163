/*
 * Filters network definitions by access level, leaving all predicate building to the shared basic
 * accessible specification.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;

namespace Pelbefen.Domain.Specifications.NetworkDefinitions;

public class NetworkDefinitionAccessibleSpecification(List<NetworkDefinitionDataAccessLevel> accessLevels)
    : BasicAccessibleSpeciffication<NetworkDefinitionEF>(accessLevels)
{
}
