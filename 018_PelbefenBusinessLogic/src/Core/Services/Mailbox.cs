/*
 * Moves mail between a stored mailbox configuration and a mail server, choosing Microsoft Graph,
 * SMTP, IMAP or POP3 from the configuration. Sending goes through SendMailAsync, reading goes
 * through GetThreads, which returns MimeMessage objects received after a given time, and
 * TestConnection only connects and signs in. Every protocol client signs in through
 * AuthenticateAsync, while Graph calls get their client from GetGraphClientAsync; both refresh an
 * expired OAuth token and write it back into the configuration. The readers also update
 * IssueGenerationTime on the configuration, and the POP3 reader records downloaded messages in
 * LooseData and commits the context itself.
 */
using SearchQuery = MailKit.Search.SearchQuery;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Net.Pop3;
using MailKit.Net.Smtp;
using MailKit.Search;
using MailKit.Security;
using Pelbefen.BusinessLogic.Settings.MailboxConfiguration;
using Microsoft.Extensions.Logging;
using MimeKit;
using Pelbefen.BusinessLogic.Tools;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Mailboxes;
using Pelbefen.ExternalCommunication.OAuth;
using Pelbefen.ExternalCommunication.OAuth.Contexts;
using Pelbefen.ExternalCommunication.OAuth.Responses;
using Pelbefen.Shared;
using Pelbefen.Shared.Cryptography;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Text;
using Microsoft.Graph;
using Microsoft.Graph.Me.MailFolders.Item.Messages;
using Microsoft.Graph.Me.Messages.Item.Value;
using Microsoft.Graph.Models;
using Microsoft.Kiota.Abstractions;
using Newtonsoft.Json;
using Path = Pelbefen.Shared.Path;
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.BusinessLogic.Core.Services;

/// <summary>
/// Has only static members and no instance state, so the configuration object passed in is the only
/// state shared between calls.
/// </summary>
public class Mailbox
{
    /// <summary>
    /// Protocol set assigned to every SMTP, IMAP and POP3 client created here; because it is static
    /// and mutable, a change affects all later connections.
    /// </summary>
    private static SslProtocols supportedSslProtocols = SslProtocols.Default | SslProtocols.Tls11 | SslProtocols.Tls12 | SslProtocols.Tls13;

    // ===========================
    // Send Email
    // ===========================
    public static async Task SendMailAsync(MailboxConfiguration configuration, MimeMessage message)
    {
        // Graph accounts never open an SMTP connection; every other authorization type is sent
        // over SMTP.
        if (configuration.AuthorizationType == MailboxAccountType.MicrosoftGraph)
        {
            await SendMailViaMSGraphAsync(configuration, message);
            return;
        }

        await SendMailViaSmtp(configuration, message);
    }

    private static async Task SendMailViaSmtp(MailboxConfiguration configuration, MimeMessage message)
    {
        using (var client = new SmtpClient())
        {
            SecureSocketOptions option = configuration.OutgoingMailServerSecurity.ToSecureSocketOptions();
            // The server certificate is accepted only when the platform reports no policy errors
            // at all, so a name mismatch or an untrusted chain makes the connect fail.
            client.ServerCertificateValidationCallback = (object _, X509Certificate _, X509Chain _, System.Net.Security.SslPolicyErrors errors) =>
                                     {
                                         return errors == System.Net.Security.SslPolicyErrors.None;
                                     };
            client.CheckCertificateRevocation = false;
            client.SslProtocols = supportedSslProtocols;

            client.Connect(configuration.OutgoingMailServer, configuration.OutgoingMailServerPort, option);
            try
            {
                // Signs in with the outgoing credentials; with a blank outgoing username no
                // authentication is attempted and the send goes out without signing in.
                await AuthenticateAsync(client, configuration, true);
            }
            catch (Exception)
            {
                throw;
            }

            // Disconnect(true) sends a QUIT before closing; the using block still disposes the
            // client if Send throws.
            client.Send(message);
            client.Disconnect(true);
        }
    }

    private static async Task SendMailViaMSGraphAsync(MailboxConfiguration configuration, MimeMessage message)
    {
        // The client is built from a token that is refreshed first if it has expired; the finally
        // block disposes the client whether or not the send succeeds.
        GraphServiceClient graphClient = await GetGraphClientAsync(configuration);
        try
        {
            try
            {
                // Send mail
                var requestInformation = graphClient.Me.SendMail.ToPostRequestInformation(new Microsoft.Graph.Me.SendMail.SendMailPostRequestBody());
                // The Content-Type set by the request builder is removed so the stream content can
                // declare text/plain, which Graph's sendMail expects for a raw MIME body.
                requestInformation.Headers.Remove("Content-Type");

                using var stream = new MemoryStream();
                // The whole MIME message, headers and attachments included, is serialized and then
                // Base64-encoded, because Graph takes a MIME payload in this encoded form rather
                // than as JSON.
                message.WriteTo(stream);
                string rawContent = Convert.ToBase64String(stream.ToArray());

                // Válassz egy kódolást, pl. UTF8
                requestInformation.SetStreamContent(new MemoryStream(Encoding.UTF8.GetBytes(rawContent)), "text/plain");

                // The response is parsed as a Message, but the result is not used; failures
                // surface as exceptions from the request adapter.
                await graphClient.RequestAdapter.SendAsync<Message>(requestInformation, Message.CreateFromDiscriminatorValue);
            }
            catch (Exception)
            {
                throw;
            }
        }
        finally
        {
            graphClient?.Dispose();
        }
    }

    // ===========================
    // Read Email
    // ===========================
    public static async Task<List<MimeMessage>> GetThreads(MailboxConfiguration configuration, DateTime dateFrom, DAOContext context, ILogger logger)
    {
        // SpecifyKind only relabels the value as UTC without shifting it, so callers must already
        // pass a UTC time.
        var dateFromUtc = DateTime.SpecifyKind(dateFrom, DateTimeKind.Utc);
        MailProtocol protocol = configuration.IncomingMailServerProtocol;

        // MS Graph does not use standard protocols; handle it separately
        if (configuration.AuthorizationType == MailboxAccountType.MicrosoftGraph)
        {
            return await GetMessagesGraph(configuration, dateFromUtc);
        }

        if (protocol == MailProtocol.IMAP)
        {
            var threads = await GetThreadsImap(configuration, dateFromUtc, logger);
            // The parent id lists built by the IMAP reader are dropped here; only the messages are
            // returned.
            return threads.Select(x => x.Message).ToList();
        }

        // Any protocol other than IMAP is read as POP3, and that reader also needs the data
        // context to remember which messages it has downloaded.
        return await GetMessagesPop3(configuration, dateFromUtc, context, logger);
    }
    private static async Task<List<MimeMessage>> GetMessagesGraph(MailboxConfiguration configuration, DateTime dateFromUtc)
    {
        List<MimeMessage> messages = [];
        using GraphServiceClient client = await GetGraphClientAsync(configuration);
        // Using OnBehalfOfCredential, reading 'Me' *might* fail if the token is for a different user,
        // check that out if issues arise, we might want to read a specific user inbox.
        await client.Me.GetAsync();
        // Builds an OData filter on the inbox; with marking enabled it reads, for example,
        // receivedDateTime gt <round-trip UTC time> and isRead ne true, so mail that is already
        // read is skipped, and results come newest first.
        MessageCollectionResponse response = await client.Me.MailFolders["inbox"].Messages.GetAsync(x =>
        {
            var filters = new List<string> { $"receivedDateTime gt {dateFromUtc:o}" };
            if (configuration.IncomingMailMarkAsReaded) filters.Add("isRead ne true");
            x.QueryParameters.Filter = string.Join(" and ", filters);
            x.QueryParameters.Orderby = ["receivedDateTime desc"];
        }, CancellationToken.None);

        List<Message> pending = [];
        // Follows OdataNextLink page by page until a page has none, collecting every message
        // before any of them is downloaded or marked read.
        while (response != null)
        {
            if (response.Value != null) pending.AddRange(response.Value);
            response = string.IsNullOrEmpty(response.OdataNextLink) ? null : await client.Me.MailFolders["inbox"].Messages.WithUrl(response.OdataNextLink).GetAsync();
        }

        if (pending.Count > 0)
        {
            foreach (Message msg in pending)
            {
                // Leaves IssueGenerationTime at the latest receive time seen across the batch,
                // starting from whatever value the configuration already held.
                if (configuration.IssueGenerationTime is null ||
                    (msg.ReceivedDateTime > (DateTimeOffset)DateTime.SpecifyKind(configuration.IssueGenerationTime.Value, DateTimeKind.Utc)))
                {
                    configuration.IssueGenerationTime = msg.ReceivedDateTime.Value.UtcDateTime;
                }

                if (configuration.IncomingMailMarkAsReaded)
                {
                    // Marks the message read on the server before its content is fetched, so if a
                    // later step in the loop fails, the earlier messages stay read.
                    await client.Me.Messages[msg.Id].PatchAsync(new Message { IsRead = true });
                }

                // Get MIME content
                using var contentStream = await client.Me.Messages[msg.Id].Content.GetAsync();
                // Parses the raw MIME content into a MimeMessage, giving the same result type that
                // the IMAP and POP3 readers return.
                var mimeMessage = await MimeMessage.LoadAsync(contentStream);
                messages.Add(mimeMessage);
            }
        }
        return messages;
    }

    private static async Task<List<MailThread>> GetThreadsImap(MailboxConfiguration configuration, DateTime dateFrom, ILogger logger)
    {
        List<MailThread> threads = [];

        // configure logging
        IProtocolLogger protocolLogger = new NullProtocolLogger();
        // Protocol traffic goes to logs/mail.log under the project data directory only when
        // Information logging is enabled; the true argument appends to the existing file.
        if (logger.IsEnabled(LogLevel.Information)) protocolLogger = new ProtocolLogger(System.IO.Path.Combine(Path.ProjectDataDirectory("Web.API"), "logs", "mail.log"), true);

        using (ImapClient client = new(protocolLogger))
        {
            SecureSocketOptions option = configuration.IncomingMailServerSecurity.ToSecureSocketOptions();
            client.SslProtocols = supportedSslProtocols;
            client.ServerCertificateValidationCallback = (object _, X509Certificate _, X509Chain _, System.Net.Security.SslPolicyErrors errors) =>
                                     {
                                         return errors == System.Net.Security.SslPolicyErrors.None;
                                     };
            client.CheckCertificateRevocation = false;
            await client.ConnectAsync(configuration.IncomingMailServer, configuration.IncomingMailServerPort, option);
            await AuthenticateAsync(client, configuration, false);

            IMailFolder inbox = client.Inbox;
            // Opened read-write because marking messages as seen needs write access.
            await inbox.OpenAsync(FolderAccess.ReadWrite);

            SearchQuery query;

            if (configuration.IncomingMailMarkAsReaded)
            {
                // With marking enabled only unseen messages are searched, so each message is
                // returned once; otherwise every message delivered after dateFrom is returned on
                // every call.
                query = SearchQuery.NotFlags(MessageFlags.Seen).And(SearchQuery.DeliveredAfter(dateFrom));
            }
            else
            {
                query = SearchQuery.DeliveredAfter(dateFrom);
            }

            // Get unreaded messages
            var unreadedMessages = await inbox.SearchAsync(query);

            foreach (UniqueId id in unreadedMessages)
            {
                // Download Raw File
                MimeMessage msg = await inbox.GetMessageAsync(id);

                // Fetches the server's internal date in a separate round trip for each message.
                var fetch = await inbox.FetchAsync([id], MessageSummaryItems.InternalDate);
                var summary = fetch.FirstOrDefault();

                // Keeps IssueGenerationTime at the latest internal date seen; a message with no
                // fetched summary leaves it unchanged.
                if (summary != null &&
                    (configuration.IssueGenerationTime is null || summary.InternalDate.Value.UtcDateTime > configuration.IssueGenerationTime))
                {
                    configuration.IssueGenerationTime = summary.InternalDate.Value.UtcDateTime;
                }

                // Checks each search hit again against the exact dateFrom time, using the internal
                // date when it was fetched and the message's Date header otherwise; only messages
                // that pass are flagged and returned.
                if ((summary?.InternalDate ?? msg.Date.UtcDateTime) > dateFrom)
                {
                    // Always empty, because no parent ids are gathered.
                    List<string> parentIds = [];

                    // The final true makes the flag change silent, so the server does not send
                    // back the updated flags.
                    if (configuration.IncomingMailMarkAsReaded) await inbox.AddFlagsAsync(id, MessageFlags.Seen, true);

                    threads.Add(new MailThread(msg, parentIds));
                }
            }
            client.Disconnect(true);
        }
        return threads;
    }

    private static async Task<List<MimeMessage>> GetMessagesPop3(MailboxConfiguration configuration, DateTime dateFrom, DAOContext context, ILogger logger)
    {
        List<MimeMessage> msgs = [];

        // configure logging
        IProtocolLogger protocolLogger = new NullProtocolLogger();
        // Uses the same optional protocol log file as the IMAP reader.
        if (logger.IsEnabled(LogLevel.Information)) protocolLogger = new ProtocolLogger(System.IO.Path.Combine(Path.ProjectDataDirectory("Web.API"), "logs", "mail.log"), true);

        using (Pop3Client client = new(protocolLogger))
        {
            SecureSocketOptions option = configuration.IncomingMailServerSecurity.ToSecureSocketOptions();
            client.SslProtocols = supportedSslProtocols;
            client.ServerCertificateValidationCallback = (object _, X509Certificate _, X509Chain _, System.Net.Security.SslPolicyErrors errors) =>
                                     {
                                         return errors == System.Net.Security.SslPolicyErrors.None;
                                     };
            client.CheckCertificateRevocation = false;
            await client.ConnectAsync(configuration.IncomingMailServer, configuration.IncomingMailServerPort, option);
            await AuthenticateAsync(client, configuration, false);
            // Messages are indexed from 0 to Count - 1, and the loop below walks that range from
            // the highest index down.
            int mailCount = client.Count;

            // Counts already-downloaded messages met in a row and is reset whenever a new one is
            // found.
            int consecutiveSeen = 0;

            // The lower date bound is stored once per configuration under the key '<configuration
            // id>;MIN_DATE' as DateTime ticks; once that row exists, later dateFrom values no
            // longer change it.
            LooseData? minDate = await context.LooseData.GetByKeyAsync(LooseDataOwner.MailboxPop3Reader, configuration.Id + ";MIN_DATE");
            if (minDate == null)
            {
                minDate = new LooseData() { DralaDexId = context.DralaDexId, OwnerId = LooseDataOwner.MailboxPop3Reader, Key = configuration.Id + ";MIN_DATE", Value = dateFrom.Ticks.ToString() };
                await context.LooseData.AddAsync(minDate);
            }

            // Parsed back from ticks into a DateTime with an unspecified kind.
            DateTime limitDate = new DateTime(long.Parse(minDate.Value));

            for (int i = mailCount - 1; i >= 0; i--)
            {
                string msgUid = await client.GetMessageUidAsync(i);

                // A LooseData row keyed '<configuration id>;<message uid>' means the message was
                // downloaded on an earlier run or earlier in this one.
                if (await context.LooseData.GetByKeyAsync(LooseDataOwner.MailboxPop3Reader, $"{configuration.Id};{msgUid}") != null)
                {
                    // Twenty known messages in a row end the scan; for example, if the newest 20
                    // are all known, only 20 uid lookups are made and nothing is downloaded.
                    if (++consecutiveSeen == 20) break;
                    continue;
                }

                consecutiveSeen = 0;

                // Download Raw File
                MimeMessage msg = await client.GetMessageAsync(i);

                // Mark mail as downloaded
                await context.LooseData.AddAsync(new LooseData() { DralaDexId = context.DralaDexId, OwnerId = LooseDataOwner.MailboxPop3Reader, Key = $"{configuration.Id};{msgUid}", Value = msg.Date.ToString() });

                // Only messages whose Date header is later than the stored bound are returned.
                if (msg.Date > limitDate)
                {
                    msgs.Add(msg);
                }

                // Caps one scan at 1000 positions from the newest: with 1500 messages, processing
                // index 500 gives 1500 - 500 = 1000 and the loop stops. Known messages skip this
                // check through continue, but the next downloaded message counts its own position.
                if (mailCount - i >= 1000) break;
            }

            // LastPop3MailIndex is set to the highest index no matter where the scan stopped, and
            // IssueGenerationTime is set to the current time rather than to a message date.
            configuration.LastPop3MailIndex = mailCount - 1;
            configuration.IssueGenerationTime = DateTime.UtcNow;
            // A single commit persists the MIN_DATE row and the uid markers added above; it runs
            // only when the scan finishes without an exception.
            await context.CommitAsync();
            client.Disconnect(true);
        }
        return msgs;
    }
    /// <summary>
    /// Connects and signs in with either the incoming or the outgoing settings, then disconnects; a
    /// failure surfaces as an exception, and success returns nothing.
    /// </summary>
    public static async Task TestConnection(MailboxConfiguration configuration, bool isOutgoing)
    {
        // ===============================
        // READ / INCOMING EMAIL CONNECTION
        // ===============================
        if (!isOutgoing)
        {
            // An incoming test for a Graph account performs no check and returns at once.
            if (configuration.AuthorizationType != MailboxAccountType.MicrosoftGraph)
            {
                if (configuration.IncomingMailServerProtocol == MailProtocol.IMAP)
                {
                    using var client = new ImapClient();
                    SecureSocketOptions option = configuration.IncomingMailServerSecurity.ToSecureSocketOptions();
                    client.SslProtocols = supportedSslProtocols;
                    client.ServerCertificateValidationCallback = (object _, X509Certificate _, X509Chain _, System.Net.Security.SslPolicyErrors errors) =>
                                             {
                                                 return errors == System.Net.Security.SslPolicyErrors.None;
                                             };
                    client.CheckCertificateRevocation = false;
                    await client.ConnectAsync(configuration.IncomingMailServer, configuration.IncomingMailServerPort, option);
                    // Uses the same sign-in as the readers, so a passing test means GetThreads can
                    // at least log in.
                    await AuthenticateAsync(client, configuration, false);
                    client.Disconnect(true);
                }
                else
                {
                    using var client = new Pop3Client();
                    SecureSocketOptions option = configuration.IncomingMailServerSecurity.ToSecureSocketOptions();
                    client.SslProtocols = supportedSslProtocols;
                    client.ServerCertificateValidationCallback = (object _, X509Certificate _, X509Chain _, System.Net.Security.SslPolicyErrors errors) =>
                                             {
                                                 return errors == System.Net.Security.SslPolicyErrors.None;
                                             };
                    client.CheckCertificateRevocation = false;
                    await client.ConnectAsync(configuration.IncomingMailServer, configuration.IncomingMailServerPort, option);
                    await AuthenticateAsync(client, configuration, false);
                    client.Disconnect(true);
                }
            }
        }

        // ===============================
        // SEND / OUTGOING EMAIL CONNECTION
        // ===============================
        else
        {
            // The outgoing test for Graph builds a client, refreshing the token if it has expired,
            // and issues a read request instead of sending anything.
            if (configuration.AuthorizationType == MailboxAccountType.MicrosoftGraph)
            {
                using GraphServiceClient client = await GetGraphClientAsync(configuration);
                // Simple test: count the user's messages
                await client.Me.Messages.Count.GetAsync();
            }
            else
            {
                using var client = new SmtpClient();
                SecureSocketOptions option = configuration.OutgoingMailServerSecurity.ToSecureSocketOptions();
                client.ServerCertificateValidationCallback = (object _, X509Certificate _, X509Chain _, System.Net.Security.SslPolicyErrors errors) =>
                                         {
                                             return errors == System.Net.Security.SslPolicyErrors.None;
                                         };
                client.CheckCertificateRevocation = false;
                client.SslProtocols = supportedSslProtocols;

                client.Connect(configuration.OutgoingMailServer, configuration.OutgoingMailServerPort, option);
                // Follows the same rule as sending: no sign-in happens when the outgoing username
                // is blank.
                await AuthenticateAsync(client, configuration, true);
                client.Disconnect(true);
            }
        }
    }

    /// <summary>
    /// Authenticates a client that is already connected to SMTP, IMAP or POP3; for
    /// username/password accounts, isOutgoing selects which stored credentials apply. Any other
    /// authorization type passes through without signing in.
    /// </summary>
    private static async Task AuthenticateAsync(IMailService client, MailboxConfiguration configuration, bool isOutgoing)
    {
        // ==========================
        // Standard username/password
        // ==========================
        if (configuration.AuthorizationType == MailboxAccountType.UsernamePassword)
        {
            if (isOutgoing)
            {
                string username = configuration.OutgoingMailServerUsername;
                string passowrd = "";
                // Stored passwords are encrypted; an empty or whitespace value becomes an empty
                // password without decrypting.
                if (!string.IsNullOrWhiteSpace(configuration.OutgoingMailServerPassword))
                    passowrd = SecretCryptography.Decrypt(configuration.OutgoingMailServerPassword!);

                // Outgoing sign-in is skipped entirely when the username is blank.
                if (!string.IsNullOrWhiteSpace(username))
                    client.Authenticate(Encoding.UTF8, username, passowrd);
            }
            else
            {
                string username = configuration.IncomingMailServerUsername;
                string passowrd = "";
                if (!string.IsNullOrWhiteSpace(configuration.IncomingMailServerPassword))
                    passowrd = SecretCryptography.Decrypt(configuration.IncomingMailServerPassword!);
                // Incoming sign-in is always attempted, even with a blank username, and the server
                // decides whether to accept it.
                await client.AuthenticateAsync(Encoding.UTF8, username, passowrd);
            }
        }

        // ==========================
        // OAuth2
        // ==========================
        else if (configuration.AuthorizationType == MailboxAccountType.MicrosoftOAuth || configuration.AuthorizationType == MailboxAccountType.MicrosoftGraph)
        {
            MailboxOAuthConfiguration authorizationConf = configuration.GetOAuthConfigurationObj();

            // A missing token means no token has been stored for the mailbox yet, so sign-in
            // cannot proceed.
            if (string.IsNullOrWhiteSpace(configuration.OAuthToken))
                throw new Exception("OAuth token must be acquired before login, please login to mailbox");

            MicrosoftAccessToken accessToken = JsonConvert.DeserializeObject<MicrosoftAccessToken>(configuration.OAuthToken);
            MicrosoftOAuth microsoftOAuth = new(new MicrosoftAuthorizationContext(authorizationConf.TenantId!, authorizationConf.ClientId!, authorizationConf.ClientSecret!, authorizationConf.RequestedScopes!, authorizationConf.RedirectUrl!));

            // Refreshes an expired token and writes the new JSON back onto the configuration;
            // saving it is left to whatever code saves the configuration.
            if (accessToken.Exprired)
            {
                accessToken = await microsoftOAuth.RefreshAccessToken(accessToken);
                configuration.OAuthToken = JsonConvert.SerializeObject(accessToken);
            }

            string username = configuration.OutgoingMailServerUsername;
            // The outgoing username is preferred for both directions; the incoming one is used
            // only when the outgoing one is empty.
            if (string.IsNullOrEmpty(username)) username = configuration.IncomingMailServerUsername;

            // Signs in with SASL OAuth2 (XOAUTH2), passing the username and the bearer access
            // token.
            SaslMechanismOAuth2 oauth2 = new(username, accessToken.AccessToken);
            await client.AuthenticateAsync(oauth2);
        }
    }

    /// <summary>
    /// Builds a Graph client for the mailbox account; the caller owns the client and must dispose
    /// it.
    /// </summary>
    private static async Task<GraphServiceClient> GetGraphClientAsync(MailboxConfiguration configuration)
    {
        MailboxOAuthConfiguration conf = configuration.GetOAuthConfigurationObj();

        if (string.IsNullOrWhiteSpace(configuration.OAuthToken))
            throw new Exception("OAuth token must be acquired before login, please login to mailbox");

        MicrosoftAccessToken accessToken = JsonConvert.DeserializeObject<MicrosoftAccessToken>(configuration.OAuthToken)!;
        MicrosoftOAuth microsoftOAuth = new(
            new MicrosoftAuthorizationContext(conf.TenantId!, conf.ClientId!, conf.ClientSecret!, conf.RequestedScopes!, conf.RedirectUrl!)
        );

        // Uses the same refresh and write-back as AuthenticateAsync, so both paths leave the
        // configuration holding the newest token.
        if (accessToken.Exprired)
        {
            accessToken = await microsoftOAuth.RefreshAccessToken(accessToken);
            configuration.OAuthToken = JsonConvert.SerializeObject(accessToken);
        }

        // The on-behalf-of flow exchanges the user's access token for a Graph token issued to the
        // same app registration, using the Azure public cloud authority.
        var credential = new Azure.Identity.OnBehalfOfCredential(
            conf.TenantId!,
            conf.ClientId!,
            conf.ClientSecret!,
            accessToken.AccessToken!,
            new Azure.Identity.OnBehalfOfCredentialOptions
            {
                AuthorityHost = Azure.Identity.AzureAuthorityHosts.AzurePublicCloud
            }
        );

        return new GraphServiceClient(credential);
    }
}
