/*
 * Lists the asset Ids whose receipt is confirmed for PersonId, on top of UpdateCommand's fields.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.Asset.Commands
{
	public class ConfirmReceiptAssetsCommand : UpdateCommand
	{
		public List<Guid> Assets { get; set; }
		public Guid PersonId { get; set; }
	}
}
