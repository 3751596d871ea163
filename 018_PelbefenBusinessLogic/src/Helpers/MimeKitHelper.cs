using MimeKit;
using System.Linq;
using MimeKit.Cryptography;

namespace Pelbefen.BusinessLogic.Helpers
{
    public static class MimeKitHelper
    {
        /// <summary>
        /// Gets the HTML from its body parameter:
        /// - Takes HtmlBody if available
        /// - Looks for the body parameter if the message is of multipart type
        /// - Reads first html text part
        /// </summary>
        public static string GetHtml(MimeMessage message)
        {
            if (message == null)
            {
                return null;
            }

            if (!string.IsNullOrEmpty(message.HtmlBody))
            {
                return message.HtmlBody;
            }

            var entity = UnwrapEntity(message.Body);
            var htmlPart = FindHtmlPart(entity);

            if (htmlPart != null)
            {
                return htmlPart.Text;
            }

            return null;
        }

        /// <summary>
        /// Peels off signature and embedded-message wrappers so the HTML search starts at the real
        /// content; stops when an embedded message has no parsed message.
        /// </summary>
        private static MimeEntity UnwrapEntity(MimeEntity entity)
        {
            while (true)
            {
                if (entity is MultipartSigned signed)
                {
                    // Index 0 of a multipart/signed holds the signed content; the other part is
                    // the signature, so descending only into the first keeps the loop on content.
                    entity = signed[0];
                    continue;
                }

                if (entity is MessagePart messagePart)
                {
                    if (messagePart.Message == null)
                    {
                        break;
                    }

                    entity = messagePart.Message.Body;
                    continue;
                }

                break;
            }

            return entity;
        }

        /// <summary>
        /// Depth-first search for the first HTML text part, returning null when none exists at any
        /// depth.
        /// </summary>
        private static TextPart FindHtmlPart(MimeEntity entity)
        {
            if (entity == null)
            {
                return null;
            }

            if (entity is TextPart textPart && textPart.IsHtml)
            {
                return textPart;
            }

            if (entity is Multipart multipart)
            {
                // In multipart/alternative the parts run from simplest to richest, so scanning in
                // reverse picks the richest HTML variant first.
                if (multipart.ContentType.MimeType == "multipart/alternative")
                {
                    // Prefer the last html part, reverse iterate
                    foreach (var subpart in multipart.Reverse())
                    {
                        var part = FindHtmlPart(subpart);

                        if (part != null)
                        {
                            return part;
                        }
                    }
                }
                else
                {
                    // Other multiparts are scanned in document order, so the first HTML part found
                    // wins.
                    foreach (var subpart in multipart)
                    {
                        var part = FindHtmlPart(subpart);

                        if (part != null)
                        {
                            return part;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Replaces the body text of the entity.
        /// </summary>
        public static void ReplaceBodyText(this MimeEntity entity, string bodyText)
        {
            if (entity is TextPart textPart)
            {
                textPart.Text = bodyText;
            }
            else if (entity is Multipart multipart)
            {
                foreach (var subpart in multipart)
                {
                    ReplaceBodyText(subpart, bodyText);
                }
            }
        }

        /// <summary>
        /// Adds the inline resources into a message
        /// </summary>
        /// <param name="message">The message</param>
        /// <param name="resource">The resource to add</param>
        public static void AddInlineResources(this MimeMessage message, MimeEntity resource)
        {
            // Converts the body of the email to Multipart related and adds the provided resource

            MimeEntity WrapHtml(MimeEntity entity)
            {
                // If the content is html, we wrap it in a Multipart Related which contains a resource (image for ex.)
                if (entity is TextPart textpart && textpart.IsHtml)
                {
                    // The HTML part becomes the root so clients render it and resolve the added
                    // resource from it.
                    var multipart = new MultipartRelated
                    {
                        Root = textpart
                    };
                    // The same resource instance is added to each HTML part that gets wrapped.
                    multipart.Add(resource);
                    return multipart;
                }

                // if we are iterating over multipart, Iterate over the subparts
                if (entity is Multipart parts)
                {
                    for (int i = 0; i < parts.Count; i++)
                    {
                        // Parts are replaced in place because an HTML child is swapped for its new
                        // multipart/related wrapper.
                        parts[i] = WrapHtml(parts[i]);
                    }
                }

                return entity;
            }

            message.Body = WrapHtml(message.Body);
        }

        /// <summary>
        /// Returns HTML when any is found, otherwise the first plain text; returns null when
        /// nothing readable is found or decryption is not possible.
        /// </summary>
        public static string GetHtmlBody(MimeMessage message, SecureMimeContext context = null)
        {
            return GetTextFromEntity(message.Body, context, out var text) ? text : null;
        }

        private static bool GetTextFromEntity(MimeEntity entity, SecureMimeContext context, out string result)
        {
            return GetTextFromEntity(entity, context, out result, out _);
        }

        private static bool GetTextFromEntity(MimeEntity entity, SecureMimeContext context, out string result, out bool isHtml)
        {
            result = null;
            isHtml = false;

            // Attachments are skipped even when they are text, so attached files never become the
            // body.
            if (entity?.ContentDisposition?.Disposition?.Equals("attachment", StringComparison.OrdinalIgnoreCase) == true)
            {
                return false;
            }

            switch (entity)
            {
                case ApplicationPkcs7Mime pkcs7Part when pkcs7Part.SecureMimeType == SecureMimeType.EnvelopedData:
                    {
                        if (context == null)
                        {
                            // Decryption needs a context, so without one the encrypted content
                            // counts as unreadable.
                            return false; // Encrypted content but no context provided
                        }
                        try
                        {
                            // The decrypted entity is disposed on leaving the block, after its
                            // text has been read into result.
                            using (var decryptedEntity = pkcs7Part.Decrypt(context))
                            {
                                return GetTextFromEntity(decryptedEntity, context, out result, out isHtml);
                            }
                        }
                        catch
                        {
                            // Any decryption failure, such as a missing key, is treated the same
                            // as having no text.
                            return false;
                        }
                    }

                case MultipartSigned signedMultipart:
                    return GetTextFromEntity(signedMultipart[0], context, out result, out isHtml);

                case Multipart multipart:
                    {
                        string plainText = null;

                        foreach (var subpart in multipart)
                        {
                            if (GetTextFromEntity(subpart, context, out var subResult, out var subIsHtml))
                            {
                                // HTML ends the search at once, whether it is a direct child or
                                // found inside a nested multipart.
                                if (subIsHtml)
                                {
                                    result = subResult; // HTML is the preferred content
                                    isHtml = true;
                                    return true;
                                }

                                if (plainText == null)
                                {
                                    plainText = subResult; // Cache plain text in case it's the only one
                                }
                            }
                        }

                        result = plainText;
                        return result != null;
                    }

                case TextPart textPart:
                    result = textPart.Text;
                    isHtml = textPart.IsHtml;
                    return true;

                default:
                    return false;
            }
        }
    }
}
