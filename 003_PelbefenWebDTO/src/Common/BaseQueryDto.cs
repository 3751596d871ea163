namespace Pelbefen.Web.DTO.Common
{
	/// <summary>
	/// Paging, sorting, filtering and projection options. Page starts at 1, and PageSize has no
	/// default here, so it stays 0 unless it is set.
	/// </summary>
	public class BaseQueryDto
	{
		/// <summary>
		/// Page number to paginate from.
		/// </summary>
		public virtual int Page { get; set; } = 1;

		/// <summary>
		/// Number of entries that are sent back with one paginated request.
		/// </summary>
		/// <example>10</example>
		public virtual int PageSize { get; set; }

		/// <summary>
		/// Column names for sorting the results with sort order, can be more than 1 column
		/// <para>Format: "ColumnName~SortOrder"</para>
		/// <para>Example: "Name~asc" or "Description~desc"</para>
		/// </summary>
		public virtual List<QuerySortDto> Sort { get; set; }

		/// <summary>
		/// Raw filter, group and aggregate expressions, passed on without parsing at this level.
		/// </summary>
		public virtual string? Filter { get; set; }
		public virtual string? Group { get; set; }
		public virtual string? Aggregate { get; set; }

		/// <summary>
		/// Columns we retrieve back as result set, separated by commas.
		/// </summary>
		/// <example>name,description</example>
		public virtual string? Field { get; set; }

		/// <summary>
		/// Names of the included properties that are generated on the query level. Separated by commas.
		/// </summary>
		/// <example>links,children,attributeValues</example>
		public virtual List<string>? With { get; set; }
	}
}
