/*
 * One sort term, held as a member and a direction; ToString writes it as "Member~Direction" and
 * the implicit string conversion parses that form back.
 */
using Pelbefen.Web.DTO.Helpers;
using System.ComponentModel;

namespace Pelbefen.Web.DTO.Common
{
	[TypeConverter(typeof(QuerySortDtoConverter))]
	public class QuerySortDto
	{
		public string Member;
		public string Direction;

		public QuerySortDto(string member, string direction)
		{
			Member = member;
			Direction = direction;
		}

		public override string ToString()
		{
			return Member + "~" + Direction;
		}

		/// <summary>
		/// Splits on '~': "Name~desc" gives Name and desc, "Name" gives Name and asc, and "A~b~c"
		/// drops c; a null string throws.
		/// </summary>
		public static implicit operator QuerySortDto(string s)
		{
			var split = s.Split('~');
			var x = split[0];
			var o = split.Length > 1 ? split[1] : "asc";
			return new QuerySortDto(x, o);
		}
	}
}
