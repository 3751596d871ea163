/*
 * Empty BaseQuery subclass, the request type for reading a UI item template.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.UIItemTemplates.Queries;

public class GetUIItemTemplateQuery : BaseQuery
{
}
