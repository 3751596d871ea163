/*
 * Registers, authenticates, lists and changes the status of service accounts keyed by an external
 * Guid, storing only a SHA-256 hex hash of each secret. Every public method opens its own system
 * context from the factory and disposes it on return. Registration creates a new account, or
 * renames an existing one only when the supplied secret's hash matches. Authentication further
 * requires Active status, and secrets are compared through their hashes in fixed time.
 */
using System.Data;
using System.Security.Cryptography;
using System.Text;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Core.Services;

public sealed class ServiceAccountService
{
	private readonly DAOContextFactory contextFactory;

	public ServiceAccountService(DAOContextFactory contextFactory)
	{
		this.contextFactory = contextFactory;
	}

	public async Task<ServiceAccount?> RegisterAsync(Guid externalId, string name, string secret)
	{
		using SystemDAOContext context = this.contextFactory.CreateContextForSystem();
		// Stays null when an existing account's secret does not match, since the callback returns
		// before committing.
		ServiceAccount? result = null;

		await context.ExecuteInTransaction(async () =>
		{
			ServiceAccount? account = await context.ServiceAccountRepository.GetByExternalIdAsync(externalId);
			string incomingHash = Hash(secret);

			if (account is null)
			{
				// The first account registered becomes Active immediately; every later one starts
				// Pending until SetStatusAsync changes it.
				ServiceAccount newAccount = new ServiceAccount
				{
					Id = Guid.NewGuid(),
					ExternalId = externalId,
					Name = name,
					SecretHash = incomingHash,
					Status = await context.ServiceAccountRepository.AnyAsync() ? ServiceAccountStatus.Pending : ServiceAccountStatus.Active,
					CreatedAtUtc = DateTime.UtcNow
				};

				account = newAccount;
				await context.ServiceAccountRepository.AddAsync(account);
			}
			else
			{
				if (!SecretMatches(account.SecretHash, incomingHash))
				{
					return;
				}

				if (account.Name != name)
				{
					account.Name = name;
					await context.ServiceAccountRepository.EditAsync(account);
				}
			}

			await context.CommitAsync();
			result = account;
		}, IsolationLevel.Serializable);

		return result;
	}

	public async Task<ServiceAccount?> AuthenticateAsync(Guid externalId, string secret)
	{
		using SystemDAOContext context = this.contextFactory.CreateContextForSystem();
		ServiceAccount? account = await context.ServiceAccountRepository.GetByExternalIdAsync(externalId);

		// Pending or any other non-Active account is refused before the secret is checked, so both
		// cases give null.
		if (account is null || account.Status != ServiceAccountStatus.Active)
		{
			return null;
		}

		return SecretMatches(account.SecretHash, Hash(secret)) ? account : null;
	}

	public async Task<IReadOnlyList<ServiceAccount>> GetAllAsync()
	{
		using SystemDAOContext context = this.contextFactory.CreateContextForSystem();
		return await context.ServiceAccountRepository.GetAllOrderedAsync();
	}

	public async Task<bool> SetStatusAsync(Guid externalId, ServiceAccountStatus status)
	{
		using SystemDAOContext context = this.contextFactory.CreateContextForSystem();
		ServiceAccount? account = await context.ServiceAccountRepository.GetByExternalIdAsync(externalId);

		if (account is null)
		{
			return false;
		}

		account.Status = status;
		await context.ServiceAccountRepository.EditAsync(account);
		await context.CommitAsync();
		return true;
	}

	private static string Hash(string secret)
	{
		// SHA-256 gives 32 bytes, so the uppercase hex string is always 64 characters.
		return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(secret)));
	}

	private static bool SecretMatches(string expectedHash, string actualHash)
	{
		// Stored hashes that are not 64 hex characters yield false instead of letting
		// FromHexString throw.
		return expectedHash?.Length is 64 && expectedHash.All(Uri.IsHexDigit) && CryptographicOperations.FixedTimeEquals(
			Convert.FromHexString(expectedHash),
			Convert.FromHexString(actualHash));
	}
}
