namespace Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig {
	/// <summary>
	/// How a synchronized field mapping overwrites the target value; the number, as text, is what
	/// a mapping's TypeOfRewritingId holds. Always comes first and is the default choice.
	/// </summary>
	public enum DataSourceFieldRewritingType {
		Always = 0,
		NotUpdateIfEmpty = 1,
	}
}
