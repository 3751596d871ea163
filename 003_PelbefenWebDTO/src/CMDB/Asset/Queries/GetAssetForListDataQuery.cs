/*
 * Holds asset list filters on top of BaseListQuery: types, hierarchy type, CI, person, agent and
 * explicit Ids.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.Common;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.Asset.Queries
{
	// this one will be also used for grid serve side operations!
	public class GetAssetForListDataQuery : BaseListQuery
	{
		public Guid? HierarchyAssetTypeId { get; set; }
		public Guid? CIId { get; set; }
		public List<Guid> AssetTypeIds { get; set; }
		public Guid? PersonId { get; set; }
		public bool OnlyInWarehouse { get; set; }
		/// <summary>
		/// Assigned, Agentable and IsRemoteConectionPossible are bool?, so null stays distinct from
		/// false, while OnlyInWarehouse is a plain bool that defaults to false.
		/// </summary>
		public bool? Assigned { get; set; }
		public bool? Agentable { get; set; }
		public Guid? AgentId { get; set; }
		public List<Guid> AssetIds { get; set; }

		public bool? IsRemoteConectionPossible { get; set; }

	}
}
