/*
 * Adds no members, so its shape comes entirely from BasicDataAccessLevelParameters.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

public class NetworkDefinitionDataAccessLevelParams: BasicDataAccessLevelParameters
{
}
