/*
 * Keeps cookie authentication tickets in a distributed cache under random GUID keys, serialized
 * with the default TicketSerializer. Each person also has a version stamp under its own key.
 * StoreAsync copies the current stamp into the ticket's properties, and RetrieveAsync rejects a
 * ticket whose copy no longer matches. RemoveByUserId writes a fresh stamp, so every earlier
 * ticket of that person stops validating without being looked up. Tickets without a person id skip
 * the stamp check.
 */
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.Extensions.Caching.Distributed;
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Helpers
{
	public class DistributedCacheTicketStore : IUserSessionTicketStore
	{
		private readonly IDistributedCache _cache;
		private readonly string _keyPrefix = "SessionStore-";
		private const string SessionVersionKey = "UserSessionVersion";

		public DistributedCacheTicketStore(IDistributedCache cache)
		{
			_cache = cache;
		}

		private string GetKey(string key) => _keyPrefix + key;
		private static string GetUserVersionKey(Guid personId) => $"SessionVersion-{personId}";
		public async Task<string> StoreAsync(AuthenticationTicket ticket)
		{
			var personId = ticket.Principal.GetPersonId();
			if (personId != null && personId.Value != Guid.Empty)
			{
				// A person with no stamp yet gets "", which matches the "" that RetrieveAsync uses
				// for a missing stamp.
				ticket.Properties.Items[SessionVersionKey] = await _cache.GetStringAsync(GetUserVersionKey(personId.Value)) ?? "";
			}

			string key = Guid.NewGuid().ToString();
			await RenewAsync(key, ticket);
			return key;
		}

		public async Task RenewAsync(string key, AuthenticationTicket ticket)
		{
			var bytes = TicketSerializer.Default.Serialize(ticket);
			// The entry lives until the ticket's own expiry; with no ExpiresUtc the relative value
			// is null, and this code sets no expiration.
			var cacheOptions = new DistributedCacheEntryOptions
			{
				AbsoluteExpirationRelativeToNow = ticket.Properties.ExpiresUtc?.Subtract(DateTimeOffset.UtcNow)
			};

			// Store the ticket in cache associated with the specified key
			await _cache.SetAsync(GetKey(key), bytes, cacheOptions);
		}

		public async Task<AuthenticationTicket> RetrieveAsync(string key)
		{
			var cachedTicket = await _cache.GetAsync(GetKey(key));
			if (cachedTicket == null)
			{
				return null;
			}

			var ticket = TicketSerializer.Default.Deserialize(cachedTicket);
			var personId = ticket.Principal.GetPersonId();

			if (personId != null && personId.Value != Guid.Empty)
			{
				var userVersion = await _cache.GetStringAsync(GetUserVersionKey(personId.Value)) ?? "";
				ticket.Properties.Items.TryGetValue(SessionVersionKey, out var sessionVersion);
				// A ticket stored before any stamp existed holds "", so it stays valid until the
				// first RemoveByUserId for that person.
				if (userVersion != (sessionVersion ?? ""))
				{
					return null;
				}
			}
			return ticket;
		}

		public Task RemoveByUserId(Guid personId)
		{
			return _cache.SetStringAsync(GetUserVersionKey(personId), Guid.NewGuid().ToString());
		}

		public Task RemoveAsync(string key)
		{
			return _cache.RemoveAsync(GetKey(key));
		}
	}
	public interface IUserSessionTicketStore : ITicketStore
	{
		/// <summary>
		/// Removes all sessions associated with a specific user by their user identifier.
		/// </summary>
		/// <param name="personId">The unique identifier of the user whose sessions should be terminated.</param>
		/// <returns>
		/// A task that represents the asynchronous operation of removing sessions.
		/// </returns>
		Task RemoveByUserId(Guid personId);
		Task RemoveAsync(string key);
	}
}
