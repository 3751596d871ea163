/*
 * Pages a sequence lazily with Skip and Take: a page below 1 becomes page 1, and a page size of
 * zero or less returns the sequence unpaged.
 */
namespace Pelbefen.BusinessLogic.Extensions;

public static class EnumerableExtensions
{
	public static IEnumerable<TDomainObject> ApplyPages<TDomainObject>(this IEnumerable<TDomainObject> domainObjects, int page, int pageSize)
			where TDomainObject : class
	{
		if (page <= 0)
		{
			page = 1;
		}
		if (pageSize > 0)
		{
			// For page 3 with size 10, this skips 20 items.
			domainObjects = domainObjects.Skip((page - 1) * pageSize);
			domainObjects = domainObjects.Take(pageSize);
		}
		return domainObjects;
	}
}
