/*
 * Expands placeholder tokens in the recipient, subject and body fields of a knowledge base email,
 * using data about one knowledge base post or a list of posts. ReplacePlaceholderFields is the
 * entry point. It turns "@{...}" recipient tokens into semicolon-separated email addresses, then
 * passes the subject and body through a chain of text replacers. Each replacer may query
 * repositories on the shared DAOContext to fill in person names, post fields, the latest rating or
 * the latest favourite marking. When a list of post ids is supplied, the body is instead built
 * from a $KBPosts block that repeats a row template once per post.
 */
using HtmlAgilityPack;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.HelpDesk;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common
{
    /// <summary>
    /// Holds the post id, the data context and an optional post list, and provides protected
    /// replacers that callers run in sequence over template text.
    /// </summary>
    public class KnowledgeBasePostAction
    {
        /// <summary>
        /// The post that single-post placeholders are resolved against: the subject always uses it,
        /// and the body uses it only when postIds is null.
        /// </summary>
        protected Guid knowledgeBasePostId;
        protected DAOContext context;
        /// <summary>
        /// When non-null, even if empty, the body is expanded through the multi-post $KBPosts path
        /// instead of the single-post replacers.
        /// </summary>
        protected List<Guid> postIds;

        /// <summary>
        /// postIds defaults to null, which selects the single-post body expansion.
        /// </summary>
        public KnowledgeBasePostAction(Guid knowledgeBasePostId, DAOContext context, List<Guid> postIds = null)
        {
            this.knowledgeBasePostId = knowledgeBasePostId;
            this.context = context;
            this.postIds = postIds;
        }

        /// <summary>
        /// Copies the three fields into a FieldsWithPlaceholders, resolves them, then writes the
        /// results back into the same params instance and returns it.
        /// </summary>
        protected async Task<SendKnowledgebasePostEmailParams> ReplacePlaceholderFields(SendKnowledgebasePostEmailParams @params)
        {
            var replaced = await ReplacePlaceholderFields(new FieldsWithPlaceholders
            {
                To = @params.To,
                Subject = @params.Subject,
                Contents = @params.Contents
            });

            @params.To = replaced.To;
            @params.Subject = replaced.Subject;
            @params.Contents = replaced.Contents;

            return @params;
        }

        /// <summary>
        /// Parses the HTML with HtmlAgilityPack and returns every img element; SelectNodes yields
        /// null when nothing matches, so callers get null rather than an empty list when there are
        /// no images.
        /// </summary>
        protected static List<HtmlNode> GetInlineImages(string html)
        {
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(html);
            HtmlNodeCollection nodes = doc.DocumentNode.SelectNodes("//img");

            if (nodes != null)
            {
                return nodes.ToList();
            }

            return null;
        }

        /// <summary>
        /// Recipients are resolved only in To, and text placeholders only in Subject and Contents,
        /// so a recipient token written in the subject is not turned into addresses.
        /// </summary>
        protected async Task<FieldsWithPlaceholders> ReplacePlaceholderFields(FieldsWithPlaceholders fields)
        {
            var to = fields.To;
            var subject = fields.Subject;
            var contents = fields.Contents;

            // All four id lists are loaded up front for the To field; the text replacers below
            // query the same data again for each call.
            Guid? authorId = await context.KnowledgeBasePostRepository.GetKnowledgeBasePostAuthorId(knowledgeBasePostId);
            List<Guid> contributorIds = await context.KnowledgeBasePostRepository.GetKnowledgeBasePostContributorIds(knowledgeBasePostId);
            List<Guid> editorIds = await context.KnowledgeBasePostRepository.GetKnowledgeBasePosEditorIds(knowledgeBasePostId);
            List<Guid> reviewerIds = await context.KnowledgeBasePostRepository.GetKnowledgeBasePostReviewerIds(knowledgeBasePostId);

            List<Contact> authorEmailContacts = null;
            // The test matches "{Author}" with or without a leading @, but only the "@{Author}"
            // form is replaced below; contacts are looked up only when an author exists.
            if (to.Contains("{Author}") && authorId.HasValue)
            {
                authorEmailContacts = await GetEmailContacts(new List<Guid> { authorId.GetValueOrDefault() });
            }

            List<Contact> contributorEmailContacts = null;
            // The open prefix "{Contributors" lets any contributors token trigger the lookup,
            // while the replacement below handles only "@{Contributors.All}".
            if (to.Contains("{Contributors") && contributorIds.Any())
            {
                contributorEmailContacts = await GetEmailContacts(contributorIds);
            }

            List<Contact> editorEmailContacts = null;
            if (to.Contains("{Editors") && editorIds.Any())
            {
                editorEmailContacts = await GetEmailContacts(editorIds);
            }

            List<Contact> reviewerEmailContacts = null;
            if (to.Contains("{Reviewers") && reviewerIds.Any())
            {
                reviewerEmailContacts = await GetEmailContacts(reviewerIds);
            }

            // Each method targets a distinct token and leaves it unchanged when its contact list
            // is null or empty, so unresolved recipient tokens stay in the string.
            to = ReplaceAuthorRecipientsPlaceholderFields(to, authorEmailContacts);
            to = ReplaceContributorsRecipientsPlaceholderFields(to, contributorEmailContacts);
            to = ReplaceEditorsRecipientsPlaceholderFields(to, editorEmailContacts);
            to = ReplaceReviewersRecipientsPlaceholderFields(to, reviewerEmailContacts);

            // The subject always uses the single post from the field, even when a post list was
            // supplied for the body.
            subject = await ReplaceTextPlaceholderFields_Author(subject, knowledgeBasePostId);
            subject = await ReplaceTextPlaceholderFields_Contributors(subject, knowledgeBasePostId);
            subject = await ReplaceTextPlaceholderFields_Editors(subject, knowledgeBasePostId);
            subject = await ReplaceTextPlaceholderFields_Reviewers(subject, knowledgeBasePostId);
            subject = await ReplaceTextPlaceholderFields_KnowledgeBasePost(subject, knowledgeBasePostId);
            subject = await ReplaceTextPlaceholderFields_KnowledgeBasePostRating(subject, knowledgeBasePostId);
            subject = await ReplaceTextPlaceholderFields_KnowledgeBasePostMarking(subject, knowledgeBasePostId);


            if (postIds != null)
            {
                // process multiple knowledge base post
                contents = await ReplaceTextPlaceholderFields(contents, postIds);
            }
            else
            {
                // The order differs from the subject's, but each replacer targets its own tokens.
                contents = await ReplaceTextPlaceholderFields_Contributors(contents, knowledgeBasePostId);
                contents = await ReplaceTextPlaceholderFields_Editors(contents, knowledgeBasePostId);
                contents = await ReplaceTextPlaceholderFields_Reviewers(contents, knowledgeBasePostId);
                contents = await ReplaceTextPlaceholderFields_Author(contents, knowledgeBasePostId);
                contents = await ReplaceTextPlaceholderFields_KnowledgeBasePost(contents, knowledgeBasePostId);
                contents = await ReplaceTextPlaceholderFields_KnowledgeBasePostRating(contents, knowledgeBasePostId);
                contents = await ReplaceTextPlaceholderFields_KnowledgeBasePostMarking(contents, knowledgeBasePostId);
            }

            return new FieldsWithPlaceholders { To = to, Contents = contents, Subject = subject };
        }

        /// <summary>
        /// Returns at most one contact per person: the first contact with a non-empty email
        /// address. People without one are skipped, so the result can be shorter than the input,
        /// and a repeated id yields a repeated contact.
        /// </summary>
        protected async Task<List<Contact>> GetEmailContacts(List<Guid> persons)
        {
            List<Contact> result = new List<Contact>();

            if (persons == null) return result;

            foreach (Guid personId in persons)
            {
                // One repository call per person, keeping only contacts that have an email
                // address.
                var emailContacts = (await context.ContactRepository.GetAllForPersonAsync(personId)).Data.Where(x => !string.IsNullOrEmpty(x.EmailAddress));

                if (emailContacts.Count() > 0)
                {
                    result.Add(emailContacts.FirstOrDefault());
                }
            }

            return result;
        }

        /// <summary>
        /// Resolves names one at a time, in the order of the ids, so the joined name lists follow
        /// the repository's id order.
        /// </summary>
        protected async Task<List<string>> GetPersonFullNames(List<Guid> personIds)
        {
            List<string> result = new List<string>();

            foreach (Guid personId in personIds)
            {
                result.Add(await context.PersonDAORepository.GetPersonFullName(personId));
            }

            return result;
        }

        /// <summary>
        /// Expands a $KBPosts.Begin ... $KBPosts.End block into one rendered copy per post id; text
        /// without such a block is rendered for the first id only.
        /// </summary>
        protected async Task<string> ReplaceTextPlaceholderFields(string text, List<Guid> postIds)
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;

            var result = text;

            // The greedy [^`]* spans any characters except a backtick, newlines included, so the
            // match runs from the first Begin marker to the last End marker, and only that first
            // match is processed.
            Regex regexKBPosts = new Regex(@"\$KBPosts\.Begin[^`]*\$KBPosts\.End");

            if (regexKBPosts.IsMatch(result))
            {
                var match = regexKBPosts.Match(result);
                var matchVal = match.Value;
                // Removing the markers leaves the template that will be repeated once per post.
                var pattern = matchVal.Replace("$KBPosts.Begin", "").Replace("$KBPosts.End", "");
                var replacement = "";

                var regexRow = new Regex(@"\$Row\.Begin[^`]*\$Row\.End");
                var regexAlternativeRow = new Regex(@"\$AlternativeRow\.Begin[^`]*\$AlternativeRow\.End");

                // Alternating rows are used only when both Row and AlternativeRow blocks are
                // present; any other text inside the $KBPosts block is then dropped, because the
                // replacement is built from the two row templates alone.
                if (regexRow.IsMatch(pattern) && regexAlternativeRow.IsMatch(pattern))
                {
                    var matchRow = regexRow.Match(pattern);
                    var matchAlternativeRow = regexAlternativeRow.Match(pattern);

                    var matchValRow = matchRow.Value;
                    var matchValAlternativeRow = matchAlternativeRow.Value;

                    var patternRow = matchValRow.Replace("$Row.Begin", "").Replace("$Row.End", "");
                    var patternAlternativeRow = matchValAlternativeRow.Replace("$AlternativeRow.Begin", "").Replace("$AlternativeRow.End", "");

                    for (int i = 0; i < postIds.Count; i++)
                    {
                        // Even indexes use Row and odd ones use AlternativeRow, so three posts
                        // render as Row, AlternativeRow, Row.
                        if (i % 2 == 0)
                        {
                            replacement += await ReplaceText(patternRow, postIds[i]);
                        }
                        else
                        {
                            replacement += await ReplaceText(patternAlternativeRow, postIds[i]);
                        }
                    }
                }
                else
                {
                    // Without alternating blocks, the whole template between the markers is
                    // repeated for each post.
                    foreach (Guid postId in postIds)
                    {
                        replacement += await ReplaceText(pattern, postId);
                    }
                }

                // String.Replace swaps every occurrence of the matched block text for the
                // concatenated rows; an empty post list leaves an empty string in its place.
                result = result.Replace(matchVal, replacement);
            }
            else
            {
                // Only the first id's data is used when the template has no $KBPosts block.
                result = await ReplaceText(result, postIds.FirstOrDefault());
            }

            return result;
        }


        /// <summary>
        /// Renders one post's author name, post fields, and contributor, editor and reviewer names;
        /// rating and marking tokens are not handled here, so they stay unchanged inside rows. The
        /// parameter shadows the field of the same name.
        /// </summary>
        protected async Task<string> ReplaceText(string text, Guid knowledgeBasePostId)
        {
            var result = text;

            result = await ReplaceTextPlaceholderFields_Author(result, knowledgeBasePostId);
            result = await ReplaceTextPlaceholderFields_KnowledgeBasePost(result, knowledgeBasePostId);
            result = await ReplaceTextPlaceholderFields_Contributors(result, knowledgeBasePostId);
            result = await ReplaceTextPlaceholderFields_Editors(result, knowledgeBasePostId);
            result = await ReplaceTextPlaceholderFields_Reviewers(result, knowledgeBasePostId);
            return result;
        }

        /// <summary>
        /// Null or empty input becomes an empty string. Otherwise "@{Author}" is replaced by the
        /// first contact's address and left as is when there is no contact.
        /// </summary>
        protected string ReplaceAuthorRecipientsPlaceholderFields(string to, List<Contact> contacts)
        {
            if (string.IsNullOrEmpty(to))
            {
                return string.Empty;
            }

            string result = to;

            if (contacts != null && contacts.Count > 0)
            {
                result = result.Replace("@{Author}", contacts.First().EmailAddress);
            }

            return result;
        }

        /// <summary>
        /// Joins every contributor address with ";", so two contacts give "a@x;b@y" in place of
        /// "@{Contributors.All}".
        /// </summary>
        protected string ReplaceContributorsRecipientsPlaceholderFields(string to, List<Contact> contacts)
        {
            if (string.IsNullOrEmpty(to))
            {
                return string.Empty;
            }

            string result = to;

            if (contacts != null && contacts.Count > 0)
            {
                result = result.Replace("@{Contributors.All}", string.Join(";", contacts.Select(x => x.EmailAddress)));
            }

            return result;
        }

        /// <summary>
        /// Same rule as the contributors version, but for "@{Editors.All}".
        /// </summary>
        protected string ReplaceEditorsRecipientsPlaceholderFields(string to, List<Contact> contacts)
        {
            if (string.IsNullOrEmpty(to))
            {
                return string.Empty;
            }

            string result = to;

            if (contacts != null && contacts.Count > 0)
            {
                result = result.Replace("@{Editors.All}", string.Join(";", contacts.Select(x => x.EmailAddress)));
            }

            return result;
        }

        /// <summary>
        /// Same rule as the contributors version, but for "@{Reviewers.All}".
        /// </summary>
        protected string ReplaceReviewersRecipientsPlaceholderFields(string to, List<Contact> contacts)
        {
            if (string.IsNullOrEmpty(to))
            {
                return string.Empty;
            }

            string result = to;

            if (contacts != null && contacts.Count > 0)
            {
                result = result.Replace("@{Reviewers.All}", string.Join(";", contacts.Select(x => x.EmailAddress)));
            }

            return result;
        }

        /// <summary>
        /// Looks up the author only when the token is present; a post without an author turns
        /// "{Author.Name}" into an empty string.
        /// </summary>
        protected async Task<string> ReplaceTextPlaceholderFields_Author(string text, Guid knowledgeBasePostId)
        {
            string result = text;

            if (result.Contains("{Author.Name}"))
            {
                Guid? authorId = await context.KnowledgeBasePostRepository.GetKnowledgeBasePostAuthorId(knowledgeBasePostId);

                if (authorId.HasValue)
                {
                    result = result.Replace("{Author.Name}", await context.PersonDAORepository.GetPersonFullName(authorId.Value));
                }
                else
                {
                    result = result.Replace("{Author.Name}", "");
                }
            }

            return result;
        }

        protected async Task<string> ReplaceTextPlaceholderFields_Contributors(string text, Guid knowledgeBasePostId)
        {
            string result = text;

            // The ids are fetched before the token check, so this query runs for every text passed
            // in.
            List<Guid> contributorIds = await context.KnowledgeBasePostRepository.GetKnowledgeBasePostContributorIds(knowledgeBasePostId);

            if (result.Contains("{Contributors.All"))
            {
                // With no contributors, the else branch clears "{Contributors.All.Name}"; other
                // tokens beginning "{Contributors.All", such as "@{Contributors.All}", are left
                // untouched either way.
                if (contributorIds != null && contributorIds.Count > 0 && result.Contains("{Contributors.All.Name}"))
                {
                    result = result.Replace("{Contributors.All.Name}", string.Join(", ", await GetPersonFullNames(contributorIds)));
                }
                else
                {
                    // A no-op when the text contains only other "{Contributors.All" tokens.
                    result = result.Replace("{Contributors.All.Name}", "");
                }
            }

            return result;
        }

        protected async Task<string> ReplaceTextPlaceholderFields_Editors(string text, Guid knowledgeBasePostId)
        {
            string result = text;

            List<Guid> editorIds = await context.KnowledgeBasePostRepository.GetKnowledgeBasePosEditorIds(knowledgeBasePostId);

            if (result.Contains("{Editors.All"))
            {
                if (editorIds != null && editorIds.Count > 0 && result.Contains("{Editors.All.Name}"))
                {
                    // Names are joined with ", ", so two editors give "A, B".
                    result = result.Replace("{Editors.All.Name}", string.Join(", ", await GetPersonFullNames(editorIds)));
                }
                else
                {
                    result = result.Replace("{Editors.All.Name}", "");
                }
            }

            return result;
        }

        protected async Task<string> ReplaceTextPlaceholderFields_Reviewers(string text, Guid knowledgeBasePostId)
        {
            string result = text;


            List<Guid> reviewerIds = await context.KnowledgeBasePostRepository.GetKnowledgeBasePostReviewerIds(knowledgeBasePostId);

            if (result.Contains("{Reviewers.All"))
            {
                if (reviewerIds != null && reviewerIds.Count > 0 && result.Contains("{Reviewers.All.Name}"))
                {
                    // Reviewers follow the same rule as contributors and editors: an empty list
                    // clears only the Name token.
                    result = result.Replace("{Reviewers.All.Name}", string.Join(", ", await GetPersonFullNames(reviewerIds)));
                }
                else
                {
                    result = result.Replace("{Reviewers.All.Name}", "");
                }
            }

            return result;
        }

        protected async Task<string> ReplaceTextPlaceholderFields_KnowledgeBasePost(string text, Guid knowledgeBasePostId)
        {
            // The "{KBPost" prefix also matches "{KBPostRating" and "{KBPostMarking" tokens, which
            // causes a load here but no replacement, because the generated keys begin with
            // "{KBPost.".
            if (!text.Contains("{KBPost")) return text;

            // Title, summary and body are localized, so their entry collections are included for
            // the language lookup in GetKnowledgeBasePostPlaceholders.
            var dataQueryKBPost = new Utilities.DataQueries.DataQuery().AddWith("Title.Entries").AddWith("Summary.Entries").AddWith("Body.Entries");
            var knowledgeBasePost = (await context.KnowledgeBasePostRepository.GetAsync(knowledgeBasePostId, dataQueryKBPost)).Data.FirstOrDefault();

            // The Author navigation property is filled in on the loaded post so that the
            // Author.FullName placeholder can read it; the temporary variable refers to the same
            // object.
            if (text.Contains("{KBPost.Author") && knowledgeBasePost?.AuthorId != null)
            {
                var knowledgeBasePostTemp = knowledgeBasePost;
                knowledgeBasePostTemp.Author = (await context.PersonDAORepository.GetAsNoTrackingAsync(knowledgeBasePost.AuthorId.Value, new Utilities.DataQueries.DataQuery())).Data.FirstOrDefault();
            }

            // The "{KBPost.LastAuthor" check is separate, because that token does not contain
            // "{KBPost.Author".
            if (text.Contains("{KBPost.LastAuthor") && knowledgeBasePost?.LastAuthorId != null)
            {
                var knowledgeBasePostTemp = knowledgeBasePost;
                knowledgeBasePostTemp.LastAuthor = (await context.PersonDAORepository.GetAsNoTrackingAsync(knowledgeBasePost.LastAuthorId.Value, new Utilities.DataQueries.DataQuery())).Data.FirstOrDefault();
            }

            // A post that is not found still yields every key, each with an empty value, so all
            // "{KBPost.*}" tokens are cleared.
            foreach (var placeholderField in GetKnowledgeBasePostPlaceholders(knowledgeBasePost, "{KBPost"))
            {
                text = text.Replace(placeholderField.Key, placeholderField.Value);
            }

            return text;
        }

        /// <summary>
        /// Resolves tokens about the latest rating of kbPostId and the post that rating belongs to.
        /// </summary>
        protected async Task<string> ReplaceTextPlaceholderFields_KnowledgeBasePostRating(string text, Guid kbPostId)
        {
            if (!text.Contains("{KBPostRating.Last")) return text;
            KnowledgeBasePostRating latestRating = null;
            KnowledgeBasePost knowledgeBasePost = null;


            // The rating is loaded only in this branch, so text with only
            // "{KBPostRating.Last.Rate}" resolves Rate and the person name to empty strings.
            if (text.Contains("{KBPostRating.Last.KBPost"))
            {
                latestRating = await context.KnowledgeBasePostRatingRepository.GetLatest(kbPostId);
                var dataQueryKBPost = new Utilities.DataQueries.DataQuery().AddWith("Title.Entries").AddWith("Summary.Entries").AddWith("Body.Entries");
                // The post is loaded through the rating's own post id with the same localized
                // includes as the single-post replacer.
                knowledgeBasePost = (await context.KnowledgeBasePostRepository.GetAsync(latestRating.KnowledgeBasePostId.Value, dataQueryKBPost)).Data.FirstOrDefault();

                if (text.Contains("{KBPostRating.Last.KBPost.Author") && knowledgeBasePost?.AuthorId != null)
                {
                    var knowledgeBasePostTemp = knowledgeBasePost;
                    knowledgeBasePostTemp.Author = (await context.PersonDAORepository.GetAsNoTrackingAsync(knowledgeBasePost.AuthorId.Value, new Utilities.DataQueries.DataQuery())).Data.FirstOrDefault();
                }

                if (text.Contains("{KBPostRating.Last.KBPost.LastAuthor") && knowledgeBasePost?.LastAuthorId != null)
                {
                    var knowledgeBasePostTemp = knowledgeBasePost;
                    knowledgeBasePostTemp.LastAuthor = (await context.PersonDAORepository.GetAsNoTrackingAsync(knowledgeBasePost.LastAuthorId.Value, new Utilities.DataQueries.DataQuery())).Data.FirstOrDefault();
                }
            }

            Dictionary<string, string> dic0;
            var dic1 = new Dictionary<string, string>
            {
                { "{KBPostRating.Last.Rate}", latestRating?.Rate.ToString() ?? "" }
            };
            // dic0 and dic1 are the same dictionary, so the name added below is part of dic1.
            dic0 = dic1;

            if (latestRating != null)
            {
                // The rater is found by user identity rather than by person id.
                dic0.Add("{KBPostRating.Last.KBPost.Person.FullName}", await context.PersonDAORepository.GetPersonFullNameByIdentity(latestRating?.UserIdentityId));
            }
            else
            {
                dic0.Add("{KBPostRating.Last.KBPost.Person.FullName}", "");
            }

            // ToDictionary throws on duplicate keys, so any key added to dic1 must not repeat one
            // of the generated post keys under the "{KBPostRating.Last.KBPost" prefix.
            foreach (var placeholderField in dic1.Concat(GetKnowledgeBasePostPlaceholders(knowledgeBasePost, "{KBPostRating.Last.KBPost")).ToDictionary(x => x.Key, x => x.Value))
            {
                text = text.Replace(placeholderField.Key, placeholderField.Value);
            }

            return text;
        }

        /// <summary>
        /// Resolves tokens about the most recent Favourite marking and the post it refers to.
        /// </summary>
        protected async Task<string> ReplaceTextPlaceholderFields_KnowledgeBasePostMarking(string text, Guid kbPostId)
        {
            if (!text.Contains("{KBPostMarking.Last.Favourite")) return text;

            KnowledgeBasePostMarking lastMarking = null;
            KnowledgeBasePost knowledgeBasePost = null;

            if (text.Contains("{KBPostMarking.Last.Favourite.KBPost"))
            {
                // The query takes only the mark type, so the marking found may belong to a post
                // other than kbPostId.
                lastMarking = await context.KnowledgeBasePostMarkingRepository.GetLatestForTypeAsync(Pelbefen.Shared.Helpdesk.MarkType.Favourite);

                var dataQueryKBPost = new Utilities.DataQueries.DataQuery().AddWith("Title.Entries").AddWith("Summary.Entries").AddWith("Body.Entries");
                // A marking without a post id, or no marking at all, leaves the post null, and its
                // placeholders then resolve to empty strings.
                knowledgeBasePost = lastMarking?.KnowledgeBasePostId == null ? null : (await context.KnowledgeBasePostRepository.GetAsync(lastMarking.KnowledgeBasePostId.Value, dataQueryKBPost)).Data.FirstOrDefault();

                if (text.Contains("{KBPostMarking.Last.Favourite.KBPost.Author") && knowledgeBasePost?.AuthorId != null)
                {
                    var knowledgeBasePostTemp = knowledgeBasePost;
                    knowledgeBasePostTemp.Author = (await context.PersonDAORepository.GetAsNoTrackingAsync(knowledgeBasePost.AuthorId.Value, new Utilities.DataQueries.DataQuery())).Data.FirstOrDefault();
                }

                if (text.Contains("{KBPostMarking.Last.Favourite.KBPost.LastAuthor") && knowledgeBasePost?.LastAuthorId != null)
                {
                    var knowledgeBasePostTemp = knowledgeBasePost;
                    knowledgeBasePostTemp.LastAuthor = (await context.PersonDAORepository.GetAsNoTrackingAsync(knowledgeBasePost.LastAuthorId.Value, new Utilities.DataQueries.DataQuery())).Data.FirstOrDefault();
                }
            }

            Dictionary<string, string> dic0 = new Dictionary<string, string>();
            // dic1 is an alias of dic0, so the entry added below is the one merged in the loop.
            var dic1 = dic0;

            if (lastMarking != null)
            {
                dic1.Add("{KBPostMarking.Last.Favourite.KBPost.Person.FullName}", await context.PersonDAORepository.GetPersonFullNameByIdentity(lastMarking?.UserIdentityId));
            }
            else
            {
                dic1.Add("{KBPostMarking.Last.Favourite.KBPost.Person.FullName}", "");
            }

            // The same duplicate-key rule applies as in the rating replacer, here with the
            // "{KBPostMarking.Last.Favourite.KBPost" prefix.
            foreach (var placeholderField in dic0.Concat(GetKnowledgeBasePostPlaceholders(knowledgeBasePost, "{KBPostMarking.Last.Favourite.KBPost")).ToDictionary(x => x.Key, x => x.Value))
            {
                text = text.Replace(placeholderField.Key, placeholderField.Value);
            }

            return text;
        }

        /// <summary>
        /// Builds the token-to-value map for one post under the given prefix. With a null post
        /// every value is an empty string, and Author and LastAuthor names appear only if the
        /// caller attached those people first.
        /// </summary>
        private Dictionary<string, string> GetKnowledgeBasePostPlaceholders(KnowledgeBasePost kbPost, string prefix= "{KBPost")
        {
            // "}}" is an escaped brace, so the prefix "{KBPost" produces keys such as
            // "{KBPost.Number}". Text fields use the entry whose LanguageCode equals
            // context.UserLanguage and become empty when no entry has that language, and dates and
            // counts use default ToString formatting.
            var result = new Dictionary<string, string>
            {
                { $"{prefix}.Number}}", kbPost?.Number ?? "" },
                { $"{prefix}.Title}}", kbPost?.Title?.Entries.FirstOrDefault(x => x.LanguageCode == context.UserLanguage)?.Text ?? "" },
                { $"{prefix}.Summary}}", kbPost?.Summary?.Entries.FirstOrDefault(x => x.LanguageCode == context.UserLanguage)?.Text ?? "" },
                { $"{prefix}.Body}}", kbPost?.Body?.Entries.FirstOrDefault(x => x.LanguageCode == context.UserLanguage)?.Text ?? "" },
                { $"{prefix}.CreatedDate}}", kbPost?.CreatedDate?.ToString() ?? "" },
                { $"{prefix}.UpdatedDate}}", kbPost?.UpdatedDate?.ToString() ?? "" },
                { $"{prefix}.PublishDate}}", kbPost?.PublishDate?.ToString() ?? "" },
                { $"{prefix}.ExpirationDate}}", kbPost?.ExpirationDate?.ToString() ?? "" },
                { $"{prefix}.ArchiveDate}}", kbPost?.ArchiveDate?.ToString() ?? "" },
                { $"{prefix}.RatingAverage}}", kbPost?.RatingAverage.ToString() ?? "" },
                { $"{prefix}.RatingCount}}", kbPost?.RatingCount.ToString() ?? "" },
                { $"{prefix}.ViewsCount}}", kbPost?.ViewsCount.ToString() ?? "" },
                { $"{prefix}.DislikeCount}}", kbPost?.DislikeCount.ToString() ?? "" },
                { $"{prefix}.LikeCount}}", kbPost?.LikeCount.ToString() ?? "" },
                { $"{prefix}.Author.FullName}}", kbPost?.Author?.FullName ?? "" },
                { $"{prefix}.LastAuthor.FullName}}", kbPost?.LastAuthor?.FullName ?? "" }
            };
            return result;
        }
    }
}
