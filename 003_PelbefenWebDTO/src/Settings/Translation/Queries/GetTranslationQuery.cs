/*
 * Empty BaseQuery subclass, the request type for reading a translation.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.Translation.Queries;

public class GetTranslationQuery : BaseQuery
{
}
