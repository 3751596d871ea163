using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Asset.Queries
{
	/// <summary>
	/// Get asset path to root list query.
	/// </summary>
	public class GetAssetPathToRootListQuery : BaseListQuery
	{
		/// <summary>
		/// Free text to match; results come with their path to the root.
		/// </summary>
		public string Search { get; set; }
	}
}
