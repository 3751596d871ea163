namespace Pelbefen.BusinessLogic.CMDB.Common.Models {
	/// <summary>
	/// Base model to represent CDMB-data entities that can be added to business-logic, 
	/// passed through DralaDex-API to external system, 
	/// and returned back enriched with ID from external system.
	/// </summary>
	public abstract class BaseModelBO {
		/// <summary>
		/// Primary-key ID in PELBEFEN-system.
		/// </summary>
		public Guid Id;

		/// <summary>
		/// DralaDex-system ID used to connect PELBEFEN-system with other business-logic-system.
		/// </summary>
		public Guid DralaDexId;
	}
}
