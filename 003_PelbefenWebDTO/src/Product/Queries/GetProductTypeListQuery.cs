/*
 * Empty BaseListQuery subclass, a distinct request type for product type lists.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Product.Queries;

public class GetProductTypeListQuery : BaseListQuery
{
}
