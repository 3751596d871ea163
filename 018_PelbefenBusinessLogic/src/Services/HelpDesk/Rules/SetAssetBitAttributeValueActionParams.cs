/*
 * Rule action that sets a boolean custom attribute on one asset. Its parameter class carries the
 * attribute id and the value; the action copies them at construction and, when run, checks that
 * the asset exists before writing the value.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using System;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Rules
{
	/// <summary>
	/// Holds the attribute id and the boolean to write.
	/// </summary>
	public class SetAssetBitAttributeValueActionParams
	{
		public Guid AttributeId { get; set; }
		public bool AssetBitAtributeValue { get; set; }

		public SetAssetBitAttributeValueActionParams() { }

		public SetAssetBitAttributeValueActionParams(Guid attributeId, bool bitValue)
		{
			AttributeId = attributeId;
			AssetBitAtributeValue = bitValue;
		}
	}

	public class SetAssetBitAttributeValueAction : AssetAction, IRuleAction
	{
		public bool IsQueuable { get; set; }

		public bool AssetBitAtributeValue { get; set; }
		protected Guid attributeId { get; private set; }

		/// <summary>
		/// Copies the attribute id and value out of the params; the asset id and context go to
		/// AssetAction.
		/// </summary>
		public SetAssetBitAttributeValueAction(
			Guid assetId,
			SetAssetBitAttributeValueActionParams _params,
			DAOContext context) : base(assetId, context)
		{
			attributeId = _params.AttributeId;
			AssetBitAtributeValue = _params.AssetBitAtributeValue;
		}

		public Task AddToQueueAsync()
		{
			return null;
		}

		public async Task DoActionAsync()
		{
			// A missing asset raises HttpNotFoundException before any write is attempted.
			if (!await context.AssetRepository.Exists(assetId))
			{
				throw new HttpNotFoundException($"Asset with ID {assetId} does not exist!");
			}

			// Writes the stored boolean to the given attribute of the asset.
			await context.AssetRepository.EditAssetAttributeValue(assetId, attributeId, AssetBitAtributeValue);
		}
	}
}
