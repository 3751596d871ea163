/*
 * Holds a minimal asset entry: only the Id and a DisplayValue string on top of BaseDto.
 */
using System;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.CMDB.Asset
{
	public class AssetListDto : BaseDto
	{
		public Guid Id { get; set; }
		public string DisplayValue { get; set; }
	
	 
	}
}
