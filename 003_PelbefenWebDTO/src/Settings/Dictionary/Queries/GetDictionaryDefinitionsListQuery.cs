/*
 * List query for dictionary definitions that adds no fields to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.Dictionary.Queries;

public class GetDictionaryDefinitionsListQuery : BaseListQuery
{
}
