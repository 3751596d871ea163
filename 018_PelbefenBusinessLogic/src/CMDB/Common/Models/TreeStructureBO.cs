namespace Pelbefen.BusinessLogic.CMDB.Common.Models {
	/// <summary>
	/// Tree-structured model to represent entities nested by themself.
	/// </summary>
	public abstract class TreeStructureBO<TModel> : BaseModelBO where TModel : BaseModelBO {
		/// <summary>
		/// ID of the parent model.
		/// </summary>
		public Guid? ParentId { get; set; }


		/// <summary>
		/// Chained models of nested children.
		/// </summary>
		public ICollection<TModel> Children { get; set; }
	}
}
