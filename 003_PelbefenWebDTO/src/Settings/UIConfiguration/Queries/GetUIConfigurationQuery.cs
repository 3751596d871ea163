/*
 * Empty BaseQuery subclass, the request type for reading a UI configuration.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.UIConfiguration.Queries;

public class GetUIConfigurationQuery : BaseQuery
{
}
