using Pelbefen.Utilities;

namespace Pelbefen.DataAccess.Core.Helpers;

/// <summary>
/// Provides detailed insight about query results.
/// Allow more detail to be returned from a method call and keeps purity of any returned data.
/// </summary>
public class DataAccessResult<T> : IDataAccessResult where T : class
{
	#region Construction
	/// <summary>
	/// Empty constructor returns empty object.
	/// </summary>
	public DataAccessResult()
	{
		// Data and Paging start empty, never null, so callers can read them without null checks.
		Data = [];
		Paging = [];
	}

	/// <summary>
	/// Provide data to constructor to 
	/// exclude having to check if return is null
	/// </summary>
	public DataAccessResult(List<T> data) : this()
	{
		Data = data;
		Status = ResultStatus.OK;
	}

	/// <summary>
	/// Provide data to constructor to 
	/// exclude having to check if return is null
	/// </summary>
	public DataAccessResult(List<T> data, Dictionary<string, int> pagging) : this()
	{
		Data = data;
		Status = ResultStatus.OK;
		Paging = pagging;
	}

	/// <summary>
	/// Provide data to constructor to 
	/// exclude having to check if return is null
	/// </summary>
	public DataAccessResult(T data) : this()
	{
		// A null item gives a NotFound result with an empty Data list instead of an OK result.
		if (data != null)
		{
			Data.Add(data);
			Status = ResultStatus.OK;
			return;
		}
		Status = ResultStatus.NotFound;
	}
	#endregion

	/// <summary>
	/// Inhertited by IDataAccessResult
	/// </summary>
	public ResultStatus Status { get; }

	public List<T> Data { get; }

	public Dictionary<string, int> Paging { get; }

	/// <summary>
	/// Paging keys are plain strings; Total, Page and PageSize must be spelled the same wherever
	/// they are read.
	/// </summary>
	public void SetTotalCount(int total) => Paging["Total"] = total;

	/// <summary>
	/// Throws KeyNotFoundException if SetTotalCount was never called, because the indexer is used
	/// rather than TryGetValue.
	/// </summary>
	public int GetTotalCount() => Paging["Total"];

	public void SetPage(int page) => Paging["Page"] = page;

	public void SetPageSize(int pageSize) => Paging["PageSize"] = pageSize;

	public IEnumerable<object> GetData() => Data;

	public DataAccessResult<TConv> Convert<TConv>(Func<T, TConv> converter) where TConv : class
	{
		// The same Paging dictionary instance is passed on, so a later change to the paging of
		// either result shows in both.
		return new DataAccessResult<TConv>(Data.ConvertAll(x => converter(x)), Paging);
	}

	public async Task<DataAccessResult<TConv>> ConvertAsync<TConv>(Func<T, Task<TConv>> converter) where TConv : class
	{
		// Items are awaited one at a time, so the converted list keeps the source order and the
		// converter never runs concurrently.
		var converted = new List<TConv>();
		foreach (var item in Data)
		{
			var convertedItem = await converter(item);
			converted.Add(convertedItem);
		}

		return new DataAccessResult<TConv>(converted, Paging);
	}
}
