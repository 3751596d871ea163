/*
 * Seeds two help-desk notification rules for the tenant in the context's DralaDexId, both tied to
 * the event of a person being mentioned in an issue comment: one sends an HTML e-mail and the
 * other a portal message. SeedDataAsync first looks up that event definition and then picks
 * display texts for the context's user language. It stores two Base64-decoded images and gives
 * each a freshly generated name that the e-mail body references through "cid:" image sources. For
 * each channel it then adds an action definition, whose Parameters field holds a JSON-serialized
 * parameter object, followed by a rule and the relations that link that rule to the action and to
 * the event. CreateFileResource builds the image records, and the method ends with a single commit
 * on the context.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Models;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Holds no fields, so every call to SeedDataAsync works only from the context passed in.
    /// Nothing here checks for records seeded earlier, and every Id and image name is a new Guid,
    /// so calling it twice adds a second, independent set of images, actions, rules and relations.
    /// </summary>
    public class DefaultRuleDefinitionsForNotificationToMentionedPersonDataseeder : IDataSeeder
    {
        /// <summary>
        /// This adds two rules, the e-mail rule and the portal-message rule, each with one action,
        /// one action relation and one event relation. It also adds the two inline images used by
        /// the e-mail body. Every record carries the context's DralaDexId.
        /// </summary>
        public async Task SeedDataAsync(DAOContext context)
        {
            // The event type enum is cast to int because the repository looks definitions up by
            // numeric code. The matching definition is expected in the result's Data collection.
            var eventDefinitionResult = await context.EventDefinitionRepository.GetByCode((int)Pelbefen.Shared.EventType.MentioningPersonInIssueComment);
            // Only the first match is used. FirstOrDefault yields null when no definition has this
            // code, and its Id is read later when both RuleEventRelation records are built, so
            // this event definition has to exist before the seeder runs.
            var mentionedPersonInIssueCommentEvent = eventDefinitionResult.Data.FirstOrDefault();
            // The language decides only the rule names, the action names and the portal-message
            // title and content. The e-mail subject and body further down always carry all three
            // languages, whatever this value is.
            var lang = context.UserLanguage;
            var langPL = LanguageCode.PL_PL;
            var langEN = LanguageCode.EN_US;
            var langDE = LanguageCode.DE_DE;
            // These six strings start empty and are filled only by one of the three branches
            // below. When UserLanguage matches none of EN_US, PL_PL or DE_DE, all six keep their
            // initial empty values and are stored that way in the rules, actions and portal
            // parameters.
            string sendEmailRuleName = "";
            string sendWWWRuleName = "";
            string sendEmailActionName = "";
            string sendWWWRuleActionName = "";
            string wwwTitle = "";
            string wwwContent = "";
            // Only exact matches on these three codes select a branch. They are checked in the
            // order English, Polish, German, and at most one branch runs.
            if (lang == langEN)
            {
                // The two rule names differ only in "email" versus "web", and that wording is all
                // that tells the two seeded rules apart by name, since every other rule field
                // except Id is the same.
                sendEmailRuleName = "Default rule for an email notification about mentioning a person in an issue comment";
                sendWWWRuleName = "Default rule for a web notification about mentioning a person in an issue comment";
                sendEmailActionName = "Email notification about mentioning a person in an issue comment";
                sendWWWRuleActionName = "Web notification about mentioning a person in an issue comment.";
                wwwTitle = "New comment";
                wwwContent = "In the issue\u00A0{IssueLink}.{IssueNumber}, you were mentioned in a comment.";
            }
            else if(lang == langPL)
            {
                sendEmailRuleName = "Domyślna reguła dla powiadomienia e-mail o wzmiankowaniu osoby w komentarzu zgłoszenia";
                sendWWWRuleName = "Domyślna reguła dla powiadomienia WWW o wzmiankowaniu osoby w komentarzu zgłoszenia";
                sendEmailActionName = "Domyślne powiadomienie o wzmiankowaniu osoby w komentarzu zgłoszenia";
                sendWWWRuleActionName = "Domyślne powiadomienie WWW o wzmiankowaniu osoby w komentarzu zgłoszenia";
                wwwTitle = "Nowy komentarz";
                // This text uses the same {IssueLink}.{IssueNumber} token pair as the English and
                // German texts, so the stored content has the same token form in every language.
                wwwContent = "W zgłoszeniu {IssueLink}.{IssueNumber} wspomniano o Tobie w komentarzu.";
            }
            else if (lang == langDE)
            {
                sendEmailRuleName = "Standardregel für eine E-Mail-Benachrichtigung über die Erwähnung einer Person in einem Ticket-Kommentar";
                sendWWWRuleName = "Standardregel für eine Webbenachrichtigung über die Erwähnung einer Person in einem Ticket-Kommentar";
                sendEmailActionName = "E-Mail-Benachrichtigung über die Erwähnung einer Person in einem Ticket-Kommentar";
                sendWWWRuleActionName = "Webbenachrichtigung über die Erwähnung einer Person in einem Ticket-Kommentar";
                wwwTitle = "Neuer Kommentar";
                // As in English, a non-breaking space keeps the preceding word attached to the
                // token pair.
                wwwContent = "Im Ticket\u00A0{IssueLink}.{IssueNumber} wurdest du in einem Kommentar erwähnt.";
            }
            // The decoded bytes go unchanged into the Content of a FileResource below, and their
            // count becomes its ContentLength.
            var logoBase64 = "iVBORw0KGgoAAAANSUhEUgAAAioAAABWCAYAAADhT70gAAAAGXRFWHRTb2Z0d2FyZQBBZG9iZSBJbWFnZVJlYWR5ccllPAAAFR1JREFUeNrsnQmUJEWZx6NHfKznbqEIirra7Q2KvhoRhZZVejyeAop2K4p4QTUgXrhulaIuu2/VaZXFRQW7AR3AEZzyBhTt9mIGRZ16XuCoOC06nitSq6Ligb3xTX75Jibqy8qIzMija/6/9+LNVHRWZERUZMY/vvgiYmxlZUUBAAAAANSRNagCAAAAAECoAAAAAABAqAAAAAAAQgUAAAAAAEIFAAAAABAqAAAAAAAQKgAAAAAAECoAAAAAgFABAAAAAIBQAQAAAACECgAAAAAAhAoAAAAAAIQKAAAAACBUAAAAAAAgVAAAAAAAoQIAAAAAAKECAAAAAAChAgAAAAAIFQAAAAAACBUAAAAAQKgAAAAAAECoAAAAAABAqAAAAAAAQgUAAAAAAEIFAAAAAABCBQAAAAAAQgUAAAAAAEIFAAAAAABCBQAAAAAAQgUAAAAAAEIFAAAAAABCBQAAAAAASu1V1o0OPPQ6F9H0WR3uqMNKjluN6fBxHd7mWQ8f0GFChz8Y6VytwxsLqI4DdLhIh9sbZd1fhxfr8JWcaX9Ih8ONdG/S4TYd9jPK9T0djgxUlofx7xaKz+twQsbvPlKHK4xy3nL9tQc9GI95fRkbG0MlFMThhx8+pf9ZtKLXbdmyZQm1g7ZAbWHz5s2roi3sVaO8nBWw83ysDpfqsMPx+r/psEmHj1jxj9fhWzp8OHBZqcE81Iqj+3wzZ7rjOsxYce/V4VYd3m7E3YsFxncDlOWOLLxC8QIdHqHDsTose373ToHzAsp/oTb0P/RSbXIw6XGbWNKd7TJqC3AH7Epft5seam31URehcj8dXhU4TbKQHOFx/Ud1OEmH8634LnfsvwiUr/MEkfITtgbk5Xgh7hwd/mQJFcVWi06Ae/61gPZwMIuo5/HvkjUvv8cjvmo6HBLZbR2mdWgkXDZlXE/P5Rw6nj2eRc92pmKxy4K3iyqsP3XxUdlQQJpkDXmi53cu0OFjQnyoqQ16CZ8sxK8LlP6J1ufv6/A77sC/Zf3tJTVvm3uryMJ1Bh7TkRcp9Fxs1aE1RKRIz9JW/d31qEHgyTi3tU26/dysQxtVUm/qYFE5Qg1aPuZ0+IJH/v6uw+10OFeH+xjxZB2Z8MwPTTnQlNG9jbiDWMScmKOc91fR9JINWXF+EKAeD7XKTlxi/J98Yv7b+Lwv1/uXCvhNT9Fhi4r8RFwgfxqaQnqb0Bb+S4dDWFj9Bo/sSIqUTTmSaNN0kR4Zz6I2QQZIGK/ndjgLCx2EShIXWZ9/rLJPSdzCAsdUzq9Q0fSHD09Sg/4bL9Xh02rQj8WVTwlxl7EACoE07XOp8f/3W0KFOK0gofJVHa7L8L1/UdHUmG11OlpFTsJTeGRHh8nJSeok5oU/UWexQP/GHYfuSJr8+7f4uTZp6b8v62vnUKu7YKfZPc1beZnbjkTs9zSe8LdF3Y7WQaxAqNiQX8o/O3S4rnxRh6t0eIoRdzZ30j7+Ctt4BP8+K56cau+r3J10Yy7U4SFW3E91OC5QPZI16TmCWDAdDv9Ph8/o8GQj7hgd7qAiH5aQ7Jfju6dw3skJeG8jfn88riOHNNXT1R3FjNDpUufR0x0JdULr+bsmZFlZ0Nf1Ua17NKmC1fCHagnWFRIra+GsDaESc2c1uISYfEG25EyXOrofGZ/X8H1O8UyHxM3TdHiWFb8oiI5hHKdkf5AnBaxLEmZ3t+IkS815llCh5dFPV5HDcJ3YoKIl1Rcbcb/F4zpySBay2RQrAQmRWbawNK1OhjoeZ6uKYaUZN0bZy2rXyqKeYzoNJaxQikUTd4zTfE3DGvU3BCuI8iyDmEZavlLSNVdexekHWXUVqt6zwnmfZdG7aNUf/Z+mItfWoVzcdqY4X+bzsmSkW5g4n5yclJ7R3ubNm0sdEFQpVM7hjtLkxQHSvVGH9+jwMiOOphLervyXuz5bRStyTN8P2pfj3SqaNkmD/Fw2JowktwWsS9t35i9KnqK6UkXTY3c24k6qoVAhtqMf3+OESs/jpdtRgys+pl2Ein75t3hEPZ5yHXUsHQfx0BTyQg7yS+yoKTn8LqtdTp3mPSc8RcAmqxwL3IkNzVfGurFXXXV88lpAvecVLGShWyeIlSblVf99oapysciULIf2b9HX11KbD25N1CJlXrj/QhV7r1S16mdCECUkXH4eKH2aUvqjFbcx4KjvZSxi0pDmiElAnB+wLv9Jh2dYcZdTAxaupf1iPiG8uO5ew06socCehvNvzi97u403+QWf+PLXgTr2+bROxezos64s0t+bTxAppqiQBjE+I/hx4Z2TJa9UN4sedROvumo5pl1avfuKFSVb8dpVlYt/1+2ObSEWNIvD2n5AkVKJ03pVQuUD1mca5Z8eMH3qkO2pHloV85QMadGKnFOF+C6nKUG+FRez9cVkh6PA8bX62Fwy5HpJJL0QfSSoAHs0Pu6zgZfuZPbRYcwK/RTrw3SGfLZZdPjQSutouJNcFgSAK/a1/Rz7giwqf2f1nc7QvGJG1aTes4iVriDwxlkwlFouFhuLCaK9x/nsJ4mgURQpVQmVY4QOnkTFbYHvQ0Jhm8MIxoXzlLyE8syE62np7wuE+CMLqE9bZJBj7JVDrqdVPr+04k6uYSd2E/rxkUca/W/y3G3U1WLQFjpieuHTFNJELHRU5JsgWjocOuQkEdHnNDtG6Ce8k1w6yCShspCjbqR7Uj7XGnUzo+Rp4vmk0XwF9Z4VqVxTFbQnycGc0iRRTr8FrUraR0WWcNvnpZl3TxgtUlp1EylEFT4q77E+/1CwsISCfDeuMT6Tr8lr1eAurS7Qqhra1vBeRtx/JFxLK3poqun5Rhwtb74hcPnux3ky2cAWpWGQo/DrjM8PUNFuudtUfTgY/fjI01XJKy+W+O/dvHPv3Im2hU5lYClqPBXA97cHJ+uVvz9XJ2UVSlcNTg9NC52QXSZp2qeboW7Ghfsn1c3O34One+at36ytrG0lKq73LG1xXhAqcyW3p2mX9kNTn4Z/jSky28rDoVwQKfOCFadT9YuibIsKVaJ9FsvzC7zfl1Xkr2FCK4DumjE90yJCy56HHSA4q3Yt+6UG+r4CyifV3QaH70lmx+NVfXilkMd90K+PFuyUl9QBTXEboJ1DyReCRu3tjNYWcZQ6bBUGd8odwdrhM7pPEynxCpSllM7KxZrSy7haZjoh38PqZkHIc6tG9e4Ni+GBqcgK2pN0vtWwPNvtq5GlroaIlHVlr/CpWqiQw+ZbrLhP6vC1gu9LVhX7NOb/yZgWnTr8eraMvCblWjqF+d9VdNDgcwoq20nW5xsc65M21fu2UE+h+GmO75Kge6cQf4MCIwfvmZI2ZdHkziF2GlwhJ0Ya2Ts6ENov7mXHFR0LCQLKhZ7HBnRdoQNrepYpq8UhVN00hDxXUe95cBUqZZZrPOX56fp+Z7WJlLKFyget++1Q2RyRfPlfHV5txb1Ih6dmTO8dLEBWHK6lXXdPLahcj1GDm+X57HJrO9XeQ0XnI4WA9mY50jPQd+i8F2mJ+sYCxR6oXqyQ9XFG+W0fMM0v1+0O8/LNLJ06j1i7GTtMH+HQTRi1i/CIOfe0T866iS0EZqhDvZdBkeWyLSjtNNEqOJQ7T/1okdJUg1N/tRIpRJk+KvbOon/hUAa/SLDwZIH2T6EX40cc8v+vKtowbqKAMh0nWHDO9vg+7QVD5+j8oxFHTs1XB8jbWwOW87UsDsFoi5XY/6HJImRKyQ6eNuZZLetsf5aEqaK+xxRSP+NotedR9j5vPtayhFiSA6Od926WDdgS6sAn33OeaZdR74VSQrm6Vrunv2/l9rFz1U/AXXOb3Jc16ixSyhYqNCI2z8+hzpv2TnlFwfelTeXOs+JofvWSDGkdwJ0mWYZoi/dhJxDvy5acvXjkF9Jreo0gVMjD/Aod7qTSz/dYYWFjW9SeyfX11xq0TXpQyAfn0+jG9yjB0jM7S2uH1CmVvNcK/Z18wVxOIs+1PweJqQJ2T12yhMpOX4ME0/608N2Qz11R1LHe61auBbVrF2OTlnF9n5+RvDsF2/lerqNIUarcqZ9tanAe7OUqOjunSOggvn2SfnRPrjTqjKYonphwHQmFCwwh2BpybRZoG/x7WHF0+jBty3+YDo9LCYfxtXex0thbFevc7ApNAR0EkQJodQON3MmXxViWmeQPMCWMbIvYOLBRQDm7anDqa0ro1Kat+/ddd1Atoxyrrd4Fsass60Kp5WKL4LoU8Rlvp99Wu6Y/nTbfS2FcleOOUWuLCkGrOY7nUX8MLU1+fEH3o2W39lb356rdzwJyhZxo7SWztDz588K1ZC062oqjAw3vqcOfA5TrxAJ/I7ISbciZxg622KQhnZlE5uSOAiBBuKhoa/ouW1AagrVhKcVC0MtpOShqxNlVuy97laZ/poTv1NF6sprqPV6m3RAsDKWXKxYrLLqnOaQJJBJZ82ydcbXeLwiD9vnJyUk6y6dWlquyhcqfuRN6lxE3yULl6gLuZ480aAfcV2VI50Ad3izEn5lwPa16sU8qbvBL5eicZaKl1ccK8bcofwvZ39Xu5/7Ev8fddPhNjjyStelzjuLPrtc/KAAcBIt+KXfUoJXWxa+l8HNkAgkVafon1GqfKqhrvasES0KvynLFolxF+7CMc9uODylsJogXWglHVraOY3tTglhZ1GJlok5TQFXsTPtuwaJxSQH3oamWJ1hx5DOSxf9CmoI4Y0hnfKuKnGhvseKPUtGKo9APFO1OSwcg3scz3DshvRNy5vFvjtfRcvVrrLj/VFjhM/LoF+E4ncxKo0YjeJnVE6Y8XITKeB3rxPbPsS0owrTPcgEdZJF1M17jJtka0pFXXi7yQSHBytOg8e60Sbvetl2fJd5x1m5DDRYrtTlvrarTk6kj3Gx8vi+LiLMD3uNi6zOJowsypPMutfvpycTX1eCeMEqwDDxDaAS0K+zlOSwW9tb8Nwtl9YGmpH6lw35G3GzO3+IOHtcexWUwuUxFOy7ejC59ZJkSrCFZpv16ljjpC5aXLGImFgcN4fpe6JNqrc6xaY2QO3w/e9pnIc+NAtRNW6iXpdVW71yOgcMdJQfVIsvFK95s/6NeirAlawvlc72QJ1cRO6MGd7iNly3P1uFlUdWhhFvUoG8HrabZO1D6NL1j74CbxZJBU1KnJXSuLnyOhYnNJzKWiwTTEYLQCC3q6DDFh5XUFujFI+2dcgX68pFG3DskwwmwLg6QAzu/etynzS9xMzRKrpc4v62MI/5hZKobY+t9MzRWW72zlUpatTMXus4cyjUt/M2FrJbF2KrSZ0Fii8DW5ORkuw4vizUV3vulQl7OCZAu+XCcZcXRah1fH5jbqcHt94kT2QLhCjmn/syKO0w5HCMuIK3IuShAnUlb6peppDfo8HEr7rEq2lgPjCD8chzY3TShLbqO6JOESle4T8sh/XHhul7AfSykUfKykjcFmyooH5nqJqFzX1pN9c7tRzpstpsypVZUuey267odfsPxORj2PPbYsjLwO/POtXusULlRECZUIQ/Ime5ZQrmy7A67UQ2eCUS+KhdmSOuohAfdd27T3jJ/u4rOM8oLpXO9FTdTcnug+/3OijtTh0egWx9Z5hKsB5v4pZ7Wyax3GV2yL4vdya0ftpyTR8jSqqIyVqQtCUKl6TCKzipU+p5101LCyc32tEwd653aFR+9sDWh/fTSBmlFlSthifq8w3EK0n29RR2fvTWbIFaaVb4o9qr4RXU6WxzMlSe0XPnQjOk9WA0u3aV9VH7imc5z1aBDJx0w+MyM+fqGila3nGHFX6XDgxzTeJQgbDYG/C0utjqO/dnyc01JbYGcnGkbfdvyRaun7ok+fSStKsv6BdhR8unB07wb57IxOmzwM9BKEPlzQ0bdHWH0PM8jVruDmFLywXPdMlatUEeo82VOpRQ17RPvijvrWDfxPhu2daevkqdKyq73pk47acokaaWMKVLWOfrBFFUuO934NPE5Ze1AzAKmnSAalzM+kwssSlpWHjbp+LVVrQSqWqjcxtYO00fiMVxJZCkYc0xnha+1rR00Qv83zzzR0txLE0b8efZAeYOKnGsPNOIeyELqdIfvnyLEnR/wt7hQeNmcWqJQ2fmcqGjH35MtwXQZi0cwYtAqhgSTeNJIMdEyMGxJJo1W+WXfFqwVLtufp460A9MVOotE60XO36ArbOHvUzedpI6xgnpvqGznAi1wOfoedRa8XAm/RYPF/HrBkVcJojGX9YlWAtGqPKsc9JkE4Noq3hNravCuoqXJ37eVqQ7fUdEJvy4hvvbRVjqnsRjy4VNCHK0WCuHcKR2E+GoHC9IaoaP+isp3SrENrUL6ghX3rArELAmy7VYcWbdOUGBUxcqskp35XOnwKcxp9+lkfIkveYy0QwqVYfkp4jfwrZudTphpO+PWvN67fI9Z3/sUVS7+LeYypNsLWF8zatDPpakFzHwV74g6CBXihQWk+QPlvz8LnTt0iBV3kxr0DcnKjoRR4uUp36Mtle3t7jcWUGfnWp9pFdbzKmgPTxfiNqjo/CQwmmKFOrsJfvG7mK1jZ9wJn9Ni+doJ5ebjQR3KDO9b0S+5PpYS6qGfcP5PiHvO8Yi561j3a123769RvS9xHma57czkmc4rqlwsglx+C8XthMT62lBnIdVtJdDYyspKKTc68NDr0i6hJbtHB7wlWSm+6nH9IQnX0+qTawNXx5fU4LEBVyVYXOIGfqQVR2f9/DpwvkiY3GrFkaXq4CHfofnMrVbcMTp8Mmde3qSiIwpMbtThoUIeY+gco92mqq6/9qAxBWrL2Jj881g7cdqdZC/UC9k49NB+8Re6uqfusPPnlFD/vRB+OqNa70WUy9h7pSk8C7lOUy6r/x8loUK+IXRw4T8EuN1Hld++KdRBf5k75D8a8bTpWRFLZO/CAuBuVtzT1ODU077c0FdylM+Hd1hWH7K6kZPyzxKuf7ga9GM5VqWZp13kw4r6rNp9WozqiByS3zJENJnTV7/XQuUAyAEAAFjFA5rVoqgAAAAAsOexBlUAAAAAAAgVAAAAAAAIFQAAAABAqAAAAAAAQKgAAAAAAEIFAAAAAABCBQAAAAAAQgUAAAAAECoAAAAAABAqAAAAAIBQAQAAAACAUAEAAAAAgFABAAAAAIQKAAAAAACECgAAAAAgVAAAAAAAIFQAAAAAACBUAAAAAAChAgAAAAAAoQIAAAAACBUAAAAAAAgVAAAAAAAIFQAAAABAqAAAAAAAQKgAAAAAYBT5fwEGADgSaWF50iD0AAAAAElFTkSuQmCC";
            // Convert.FromBase64String throws FormatException when the text is not valid Base64.
            // Because that would happen before the first Add call, no record would be added in
            // that case.
            byte[] logoBytes = Convert.FromBase64String(logoBase64);
            // The second image is handled the same way and is stored under propLogoContentId.
            var propBase64 = "iVBORw0KGgoAAAANSUhEUgAAAoAAAAIACAMAAAAloy3JAAABaFBMVEUAAAA4ODg3Nzc5OTk3Nzc5OTk4ODg4ODg5OTk3Nzc5OTk3Nzc5OTk4ODg4ODg6Ojo4ODg5OTk3Nzc5OTk3Nzc4ODg2NjY4ODg4ODg3Nzc5OTk3Nzc5OTk3Nzc4ODg6Ojo3Nzc4ODg3Nzc5OTk4ODg3Nzc4ODg4ODg5OTk4ODg5OTk4ODg5OTk5OTk3Nzc4ODg5OTk3Nzc5OTk4ODg4ODg5OTk3Nzc4ODg4ODg4ODg3Nzc5OTk3Nzc5OTk3Nzc4ODg4ODg4ODg3Nzc3Nzc4ODg4ODg4ODg4ODg3Nzc4ODg4ODg5OTk4ODg4ODg4ODg4ODg3Nzc4ODg4ODg4ODg5OTk5OTk4ODg4ODg4ODg4ODg4ODg3Nzc4ODg4ODg4ODg3Nzc3Nzc4ODg4ODg4ODg4ODg3Nzc4ODg3Nzc3Nzc4ODg4ODg4ODg4ODg4ODg4ODg4ODg4ODg4ODg4ODg4ODg4ODg4ODg4ODj/////gEV5AAAAdnRSTlMAiYqKi4uMjo6Pj5CQkZKSk5OUlJWVlpaXmJiZmZqam52goaKjpqepqa6vsbO0tba2uLm6u72+vr/AwcHCwsPDxMXGx8fIycrLzc7P0NHS09TV1tfX2Nna297f4uPk5ebn5+jp6uvs7/Dy8/T19vf4+fr7/P3+H+wkuAAAAAFiS0dEd0Zk+dcAAAtPSURBVHja7d15lxxVAcbhUVwgkhhnppzJcAVHjBJFjcEFomKI4oISI5FNZZskKJiEKMz9/P7hcuQ4yXTfqrvUref9AL1UPd2nf6dnujY2Mi9Y1W0sfQgACCCAABqAAAIIoAEIIIAAGoAAAgigAQgggAAagAACCKABCCCAABqAAAIIoAEIIIAAGoAAAgigAQgggAAagAACCKABCCCAABqAAAIIoAEIIIAAGoAAAggggAAagAACCKABCCCAABqAAAIIoAEIIIAAGoAAAgigAQgggAAagAACCKABCCCAABqAAAIIoAEIIIAAGoAAAgigAQgggAAagAACCKABCCCAABqAAAIIoAEIIIAAAgigAQgggAAagAACCKABCCCAABqAAAIIoAEIIIAAGoAAAgigAQgggAAagAACCKABCCCAABqAAAIIoAEIIIAAGoAAAgigAQgggAAagAACCKABCCCAABqABiCAAAJoAAIIIIAGIIAAAmgAAggggAYggAACaAACCCCABiCAAAJoAAIIIIAGIIAAAmgAAggggAYggAACaAACCCCABiCAAAJoAAIIIIAGIIAALgbghhmABqAZgAagGYAGoBmABqABCKABaAACaAAagAAagAYggAagAQigAWgAAmgAGoAAGoAGIIAGoAEIoAFoAAJoABqAABqABiCA1jxAP1G58B/IBBBAAA1AAAEE0AAEEEAADUAAAQTQAAQQQAANQAABBNAABBBAAA1AAAEE0AAEEEAADUAAAQTQAAQQQAANQAABBNAABBBAAA1AAAEE0AAEEEAADUAAAQTQAEQAQAABBNAABBBAAA1AAAEE0AAEEEAADUAAAQTQAAQQQAANQAABBNAABBBAAA1AAAEE0AAEEEAADUAAAQTQAAQQQAANQAABBNAABBBAAA1AAAEE0BoBaHVfIHHkAAQQQAMQQAABNAABBBBAAxBAAAE0AAEEEEADEEAAATQAAQQQQAMQQAABNACdYQABNAANQAANQAMQQAPQAATQADQAAQQQQAMQQAABNAABBBBAA7ANgNFGDUAAAQQQQAABBBBAAAEEEEAAAQQQQAABBBBAAAEEEEAAAQQQQAABBBBAAAEEEEAAAQQQQAMQQAABNAABBBBAAxBAAAE0AAEEEEADEEAAATQAAQQQQAMQQAABNAABBLD2AAQQQAABBBBAAAEEEEAAAQQQQAABBBBAAAEEEEAAAQQQQAABBBBAAAEEEEAAAQQQQAABBLAuwMfvQpS+u48DOHJhuMZR6l4bAoBjAYYz5w5RStr53QDgeIAh7L0L0/r76yOrnAAAVzlAw095Wnc/HwKAUwEMe/sfILXO/n52xRMA4IoHSIusWR8ATgtQi6xZHwBODDCELxygtcre3VzjBAC4xgEafkLX8fvZEADMA1CLrFEfAGYAGML2S4zdtz62AoA5AYZdLbJafQCYB6AWWbE+AMwFUIusVB8AZgOoRVapDwDzAdQiK9QHgDkBapFj6wPArAC1yMfq43TyCQAw+QANPyLvX7s8BADLAwx7X7oFX4wf7I85AQCOOUBaJMZXtwKAtQBqkXvXB4AlAIZw6p0l87t5euwJAHDsAVpyi1zeCgDWBrjcFrl/fQBYCmAI279XHwBWBLjIFjm/EwBsBeDyWuT4+gCwKMAwPKM+AKwIcEktslJ9AFgYYAibC2mRV7cCgC0CDLtf+6h/foff2AkAtglwCS2ycn0AWANg9y3y3FYAsGWAfbfInf3JTwCAkx+gflvkla0AYPsAe22RNesDwGoAQzjZYYvcPJXlBAB4zHaS7nbzYm/+Lm4mHYgdAEfu8Nxuyv121iIJ9RFCCI+c/RDA0VdKenFIexO82lF9nE46BNu/dqWkKS7VdTvt5d9Ni6TVRwiPvR8BnOZacT9IOwMn3+rB3420+tj9bowATnWxwoOkD4JheHr+/i4l1sebEcDpAMbUFhlm3iJ3Ht1LrI8I4JQAY7yS1iKnry6xPl747y0AOBXABbbIqPoAcGqAyS3y8FtLrA8ApwcYry+pRUbWB4AZAKa3yN8WVx8A5gCY3CInfjcvf3/43Nj6ADAPwEW0yBT1AWAmgAtokdT6uHDEbQE4PcDkFvnhPPw9O0l9AJgPYNctklwfR3/EADAHwPQWubKY+gAwK8DUFvniV5pukcMn0l5YR9QHgHkBdtkiN06mffq7cO+bBDAbwNQW2Wq2RZ5N+9ODo+sDwOwAO2uRiesDwPwAY7zWT4sk1sdwzFc8AGYF2E2LTF8fABYBmN4ib7bk7/r09QFgIYDJLfL9+dfHCkEPYHaA8fDcmVm3yJ1Hk15Cx9QHgMUAzrxFXnooS30AWBDgjFskW30AWBLgbFskX30AWBbgPFvkx/nqA8DCAGfYIrdz1geApQHOrkXy1geA5QHOqkWS62O9N2wASwJMbpGHirfI9Ycz1weAVQCmtsjnv1PW3/cS63ftP2YEsDDA9BZ5v/n6OHN2/Y8KAJYGmNwiD17pqj4ArAYw3t5P+tPOQi1SqD4ArAcwvUXeaLc+nkq7OwCrAGy3RYrVB4BVATbaIgXrA8C6ANNb5MWM9fFgufoAsDbA5lrk8IntgvUBYHWAMV5Ka5HPvtFSfYz7eVcAawJMbZFT357e31OF6wPAFgA20yLl6wPAJgAmt8infzWlv99+pnh9ANgIwHgntUU+nHV9ANgKwOotclClPgBsB2DdFqlUHwA2BLBii1SrDwBbAhjjy1tpLfLLcXf7m0+l1cdkl1gEsBGAVVqkZn0A2BjACi1ycKJifQDYHMB4o2yL1K0PANsDWLRFatcHgA0CLNgi1esDwCYBFmqRBuoDwDYBJrfIA39c/S7+nPb2t5PhwtoANgcwuUW+tXJ9JH73luMSOgC2BzBzizRSHwC2CzC9RX6xQn18so36ALBlgNlapJ36ALBpgOkt8vp96+OBZuoDwMYBJrfIk/e+yQuJ9fF2BHB5ANNb5L2jb+9WU/UBYPMAJ26RF9LqY/Nq1qcIYMsAJ2yR5uoDwDkAjPFS2j/NfeL1SepjeDr38wOwcYCpLXLyycbrA8CZAIyH30y77vqJv/znFt7bTKuPrxf4QcwNax3g6BZpsz4AnA/AUS3yUaP1AeCMAMb4XGqL/KnV+gBwVgDjQdo3cycS/+/oIAII4BQt0mx9ADgzgMkt0mh9ADg7gKkt0mZ9ADg/gMkt0mJ9ADhHgKnfi7T03QeAcwaYt0VK1geA8wQY48tDF/UB4FwBZmuRx25FAAGs1SLDM1WeCkFzBJihRYrXB4BzBjh1i1SoDwBnDTDGV4Z51weAMwc4YYtUqQ8A5w5wqhapVB8Azh/gJC1Sqz4A7ADg+BapVx8A9gBwbItUrA8A+wAY73w1md/el29FAAGs1SJ16wPAbgAmtsju2xFAAGu1yG7t+gCwI4Drt8j21UYeOEF9AFyvRVqoDwD7ArhOizRRHwD2BjDeXPGD4O5BBBDAWi3SSn0A2B/AVVqkmfoAsEeAx7VIQ/UBYJcA798iw8XmHi5BvQG8T4s0VR8A9grwXi3SWH0A2C3Ao1uktfoAsGOA/98i7dUHgD0DjPHyx94Edy62+jgJ6hRgvPk/F5rbeScCCGDpnf93i5w5dxgBBLD8XhtCCGG41vJjJKhjgPEfZ/f29u9GAAGsteefb/wBEtQ3wOZHEIAAAgigAQgggAAagAACCKABCCCAABqAAAIIoAEIIIAAGoAAAgigAQgggAACaAACCCCABiCAAAJoAAIIIIAGIIAAAmgAAggggAYggAACaAACCCCABiCAAAIIoAEIIIAAGoAAAgigAQgggAAagAACCKABCCCAABqAAAIIoAEIIIAAGoAAAggggAYggAB2uX8CypZg44ZLjIgAAAAASUVORK5CYII=";
            byte[] propBytes = Convert.FromBase64String(propBase64);
            // Each content ID is "issueAtt" followed by a new Guid in its default hyphenated form,
            // which adds 36 characters for a 44-character name. The IDs must exist before the HTML
            // bodies are built because those bodies splice them into "cid:" image sources. The
            // same strings also become the FileResource names, so each image record and its
            // reference in the e-mail share one identical string.
            string issueLogoContentId = $"issueAtt{Guid.NewGuid()}";
            // A separate Guid gives the second image a different name from the first within the
            // same run.
            string propLogoContentId = $"issueAtt{Guid.NewGuid()}";
            // Both image records are added through the synchronous Add, while every other record
            // in this method goes through AddAsync.
            context.FileResourceRepository.Add(CreateFileResource(logoBytes, issueLogoContentId, context));
            // This image fills the right-hand cell of the e-mail header table, next to the issue
            // number, while the first one sits in the top row.
            context.FileResourceRepository.Add(CreateFileResource(propBytes, propLogoContentId, context));
            //=============================Email=============================//
            var sendEmailActionDefinition = new RuleActionDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = sendEmailActionName,
                ActionCode = (int)Pelbefen.Shared.RuleActionTypeEnum.SendEmail,
                Module = (int)Pelbefen.Shared.Common.MHModule.HelpDesk
            };
            var mailParameters = new SendEmailActionParams()
            {
                To = @"@{IssueCommentMentionsPerson.LastAdded};",
                IncludeAttachments = IssueAttachmentType.LastCommentAttachments,
                SubjectTranslationsDecoded = new Translation()
                {
                    Id = Guid.NewGuid(),
                    Key = "Empty",
                    IsSystem = false,
                    Entries = new List<TranslationEntryDO>
                    {
                        new TranslationEntryDO(){ Id = Guid.NewGuid(), Text = @"A new comment has been added to the issue ##{IssueNumber}##", LanguageCode = LanguageCode.EN_US, TranslationId = Guid.Empty},
                        new TranslationEntryDO(){ Id = Guid.NewGuid(), Text = @"Dodano nowy komentarz do zgłoszenia  ##{IssueNumber}##", LanguageCode = LanguageCode.PL_PL, TranslationId = Guid.Empty },
                        new TranslationEntryDO(){ Id = Guid.NewGuid(), Text = @"Ein neuer Kommentar wurde zum Ticket ##{IssueNumber}## hinzugefügt" , LanguageCode = LanguageCode.DE_DE, TranslationId = Guid.Empty }
                    }
                },
                ContentsTranslationsDecoded = new Translation()
                {
                    Id = Guid.NewGuid(),
                    Key = "Empty",
                    IsSystem = false,
                    Entries = new List<TranslationEntryDO> {
                        new TranslationEntryDO(){ Id = Guid.NewGuid(), Text = 
        @"<meta http-equiv=""Content-Type"" content=""text/html; charset=UTF-8""><center><table border=""0"" cellpadding=""0"" cellspacing=""0"" height=""100%"" width=""100%"" bgcolor=""#FAFAFA""><tbody><tr><td align=""center"" valign=""top""><table border=""0"" cellpadding=""20"" cellspacing=""0"" width=""800"" id=""templateContainer"" bgcolor=""#FFFFFF"" style=""border:1px solid #dddddd;""><tbody><tr><td align=""center"" valign=""top""><table border=""0"" cellpadding=""20"" cellspacing=""0"" width=""600""><tbody><tr><td class=""headerContent""><table border=""0"" cellpadding=""10"" cellspacing=""0"" width=""600""><tbody><tr><td valign=""top""><img height=""90"" src=""cid:"+issueLogoContentId+@""" onclick=""externalImages.openInNewWindow(this)""></td></tr><tr><td><hr size=""2"" width=""100%"" color=""#DDDDDD"" align=""center""></td></tr><tr><td><table cellpadding=""10"" cellspacing=""0"" width=""600""><tbody><tr><td><span style=""color:#565656;font-family:Verdana;font-size:x-large;""><strong>Issue<br>{IssueNumber} </strong> </span> </td><td><img height=""90"" src=""cid:"+propLogoContentId+@""" onclick=""externalImages.openInNewWindow(this)""></td></tr><tr><td colspan=""2""><hr size=""2"" width=""100%"" color=""#DDDDDD"" align=""center""></td></tr></tbody></table><table width=""600"" border=""0"" cellspacing=""0"" cellpadding=""10""><tbody><tr><td><p><span style=""font-family:Verdana;"">Hello,</span></p><p><span style=""font-family:Verdana;"">You were mentioned in a comment in the issue with number <strong>{IssueNumber}</strong>.</span></p><p><span style=""font-family:Verdana;"">The issue subject is: <strong>{IssueSubject}</strong>. </span> </p></td></tr><tr><td valign=""top""><p><span style=""font-family:Verdana;"">The status of the issue can be tracked on the Servicedesk portal. </span> </p></td></tr><tr><td>" + "\u00A0" + @"</td></tr><tr><td><center><table width=""300""><tbody><tr><td><a href=""{IssueUrl}"" style=""text-decoration:none;""><div style=""background-color:#2a37d3;"" align=""center""><hr size=""0"" width=""0%"" color=""#2a37d3""><span style=""color:white;font-family:Verdana;font-size:medium;"">Go to issue </span> <hr size=""0"" width=""0%"" color=""#2a37d3""></div></a> </td></tr></tbody></table></center></td></tr></tbody></table></td></tr></tbody></table></td></tr></tbody></table></td></tr></tbody></table></td></tr></tbody></table></center>", LanguageCode = LanguageCode.EN_US, TranslationId = Guid.Empty },
                        new TranslationEntryDO(){ Id = Guid.NewGuid(), Text =
        @"<meta http-equiv=""Content-Type"" content=""text/html; charset=UTF-8""><center><table border=""0"" cellpadding=""0"" cellspacing=""0"" height=""100%"" width=""100%"" bgcolor=""#FAFAFA""><tbody><tr><td align=""center"" valign=""top""><table border=""0"" cellpadding=""20"" cellspacing=""0"" width=""800"" id=""templateContainer"" bgcolor=""#FFFFFF"" style=""border:1px solid #dddddd;""><tbody><tr><td align=""center"" valign=""top""><table border=""0"" cellpadding=""20"" cellspacing=""0"" width=""600""><tbody><tr><td class=""headerContent""><table border=""0"" cellpadding=""10"" cellspacing=""0"" width=""600""><tbody><tr><td valign=""top""><img height=""90"" src=""cid:"+issueLogoContentId+@""" onclick=""externalImages.openInNewWindow(this)""></td></tr><tr><td><hr size=""2"" width=""100%"" color=""#DDDDDD"" align=""center""></td></tr><tr><td><table cellpadding=""10"" cellspacing=""0"" width=""600""><tbody><tr><td><span style=""color:#565656;font-family:Verdana;font-size:x-large;""><strong>Zgłoszenie<br>{IssueNumber}</strong></span> </td><td><img height=""90"" src=""cid:"+propLogoContentId+@""" onclick=""externalImages.openInNewWindow(this)""></td></tr><tr><td colspan=""2""><hr size=""2"" width=""100%"" color=""#DDDDDD"" align=""center""></td></tr></tbody></table><table width=""600"" border=""0"" cellspacing=""0"" cellpadding=""10""><tbody><tr><td><p><span style=""font-family:Verdana;"">Witaj, </span> </p><p><span style=""font-family:Verdana;"">W zgłoszeniu o numerze <strong>{IssueNumber}</strong> wspomniano o Tobie w komentarzu. </span> </p><p><span style=""font-family:Verdana;"">Tytuł zgłoszenia to: <strong>{IssueSubject}</strong>. </span> </p></td></tr><tr><td valign=""top""><p><span style=""font-family:Verdana;"">Status zgłoszenia można śledzić na portalu Servicedesk. </span> </p></td></tr><tr><td>" + "\u00A0" + @"</td></tr><tr><td><center><table width=""300""><tbody><tr><td><a href=""{IssueUrl}"" style=""text-decoration:none;""><div style=""background-color:#2a37d3;"" align=""center""><hr size=""0"" width=""0%"" color=""#2a37d3""><span style=""color:white;font-family:Verdana;font-size:medium;"">Przejdź do zgłoszenia </span> <hr size=""0"" width=""0%"" color=""#2a37d3""></div></a> </td></tr></tbody></table></center></td></tr></tbody></table></td></tr></tbody></table></td></tr></tbody></table></td></tr></tbody></table></td></tr></tbody></table></center>", LanguageCode = LanguageCode.PL_PL, TranslationId = Guid.Empty },
                        new TranslationEntryDO(){ Id = Guid.NewGuid(), Text =
        @"<meta http-equiv=""Content-Type"" content=""text/html; charset=UTF-8""><center><table border=""0"" cellpadding=""0"" cellspacing=""0"" height=""100%"" width=""100%"" bgcolor=""#FAFAFA""><tbody><tr><td align=""center"" valign=""top""><table border=""0"" cellpadding=""20"" cellspacing=""0"" width=""800"" id=""templateContainer"" bgcolor=""#FFFFFF"" style=""border:1px solid #dddddd;""><tbody><tr><td align=""center"" valign=""top""><table border=""0"" cellpadding=""20"" cellspacing=""0"" width=""600""><tbody><tr><td class=""headerContent""><table border=""0"" cellpadding=""10"" cellspacing=""0"" width=""600""><tbody><tr><td valign=""top""><img height=""90"" src=""cid:"+issueLogoContentId+@"""></td></tr><tr><td><hr size=""2"" width=""100%"" color=""#DDDDDD"" align=""center""></td></tr><tr><td><table cellpadding=""10"" cellspacing=""0"" width=""600""><tbody><tr><td><span style=""color:#565656;font-family:Verdana;font-size:x-large;""><strong>Ticket<br>{IssueNumber} </strong> </span> </td><td><img height=""90"" src=""cid:"+propLogoContentId+@"""></td></tr><tr><td colspan=""2""><hr size=""2"" width=""100%"" color=""#DDDDDD"" align=""center""></td></tr></tbody></table><table width=""600"" border=""0"" cellspacing=""0"" cellpadding=""10""><tbody><tr><td><p><span style=""font-family:Verdana;"">Hallo,</span></p><p style=""font-family:Verdana;"">Du wurdest in einem Kommentar im Ticket mit der Nummer <strong>{IssueNumber}</strong> erwähnt.</p><p style=""font-family:Verdana;"">Der Betreff des Tickets ist: <span style=""font-family:Verdana;""> <strong>{IssueSubject}</strong>. </span> </p></td></tr><tr><td valign=""top""><p><span style=""font-family:Verdana;"">Der Status des Tickets kann im Servicedesk-Portal verfolgt werden.</span> </p></td></tr><tr><td>" + "\u00A0" + @"</td></tr><tr><td><center><table width=""300""><tbody><tr><td><a href=""{IssueUrl}"" style=""text-decoration:none;""><div style=""background-color:#2a37d3;"" align=""center""><hr size=""0"" width=""0%"" color=""#2a37d3""><span style=""color:white;font-family:Verdana;font-size:medium;"">Zum Ticket gehen</span> <hr size=""0"" width=""0%"" color=""#2a37d3""></div></a> </td></tr></tbody></table></center></td></tr></tbody></table></td></tr></tbody></table></td></tr></tbody></table></td></tr></tbody></table></td></tr></tbody></table></center>", LanguageCode = LanguageCode.DE_DE, TranslationId = Guid.Empty }
                    }
                }
            };
            // The whole parameter object is turned into one JSON string with Newtonsoft's default
            // settings and kept in Parameters, including both Translation objects and every HTML
            // body. The Translation and TranslationEntryDO objects are not added to any repository
            // here, so within this method this JSON is the only place they are stored.
            sendEmailActionDefinition.Parameters = JsonConvert.SerializeObject(mailParameters);
            // The action is added under this second name, and the action relation below reads its
            // Id from it.
            var sendEmailToMentionedPersonAction = sendEmailActionDefinition;
            //===Creating===//
            await context.RuleActionDefinitionRepository.AddAsync(sendEmailToMentionedPersonAction);
            // Both seeded rules are stored with IsActive false and the same OrderIndex of 2, are
            // marked for the Issue business object, and have IsAgent false. ActionCount is 1,
            // matching the single RuleActionRelation added for this rule further down.
            var sendEmailToMentionedPersonRule = new RuleDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                IsActive = false,
                Name = sendEmailRuleName,
                Module = (int)Pelbefen.Shared.Common.MHModule.HelpDesk,
                BusinessObject = (int)Pelbefen.Shared.Common.BusinessObjectType.Issue,
                OrderIndex = 2,
                IsAgent = false,
                ActionCount = 1
            };
            // The relations built next need only this rule's Id. That Id was already set
            // client-side by Guid.NewGuid, so it does not come back from the store.
            await context.RuleDefinitionRepository.AddAsync(sendEmailToMentionedPersonRule);
            // Links the e-mail rule to the e-mail action. OrderIndex 0 makes this the first, and
            // only, action of the rule.
            var actionEmailRelation = new RuleActionRelation()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                RuleId = sendEmailToMentionedPersonRule.Id,
                ActionId = sendEmailToMentionedPersonAction.Id,
                OrderIndex = 0
            };
            // Added after both the action and the rule it points to.
            await context.RuleActionRelationRepository.AddAsync(actionEmailRelation);
            // Binds the e-mail rule to the mention event found at the start, reading that
            // definition's Id here.
            var ruleEmailEventRelation = new RuleEventRelation()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                RuleId = sendEmailToMentionedPersonRule.Id,
                EventId = mentionedPersonInIssueCommentEvent.Id
            };
            // This is the last of the four records for the e-mail channel. The portal channel
            // below repeats the same four steps in the same order.
            await context.RuleEventRelationRepository.AddAsync(ruleEmailEventRelation);
            //=============================WWW=============================//
            var sendWWWActionDefinition = new RuleActionDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = sendWWWRuleActionName,
                ActionCode = (int)Pelbefen.Shared.RuleActionTypeEnum.SendPortalMessage,
                Module = (int)Pelbefen.Shared.Common.MHModule.HelpDesk
            };
            // Unlike the e-mail action, the portal action holds one title and one content text,
            // both in the language chosen at the top, and uses no Translation objects. Its
            // recipient names the same mention token as the e-mail action, but with an id prefix
            // instead of @.
            var WWWParameters = new SendPortalMessageActionParams()
            {
                To = @"id{IssueCommentMentionsPerson.LastAdded};",
                Title = wwwTitle,
                Contents = wwwContent
            };
            // Serialized the same way as the e-mail parameters, so Parameters again holds the full
            // object as JSON.
            sendWWWActionDefinition.Parameters = JsonConvert.SerializeObject(WWWParameters);
            // The portal action is added under this second name, and its relation reads Id from
            // it.
            var sendWWWToMentionedPersonAction = sendWWWActionDefinition;
            await context.RuleActionDefinitionRepository.AddAsync(sendWWWToMentionedPersonAction);
            // Matches the e-mail rule field by field except for Id and Name, so both rules share
            // OrderIndex 2 and start inactive.
            var sendWWWToMentionedPersonRule = new RuleDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                IsActive = false,
                Name = sendWWWRuleName,
                Module = (int)Pelbefen.Shared.Common.MHModule.HelpDesk,
                BusinessObject = (int)Pelbefen.Shared.Common.BusinessObjectType.Issue,
                OrderIndex = 2,
                IsAgent = false,
                ActionCount = 1
            };
            // Added before its relations, which again need only the Guid assigned above.
            await context.RuleDefinitionRepository.AddAsync(sendWWWToMentionedPersonRule);
            // Links the portal rule to its single action, with OrderIndex 0 as in the e-mail
            // channel.
            var actionWWWRelation = new RuleActionRelation()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                RuleId = sendWWWToMentionedPersonRule.Id,
                ActionId = sendWWWToMentionedPersonAction.Id,
                OrderIndex = 0
            };
            // Same pattern as the e-mail relation: the action and the rule were both added first.
            await context.RuleActionRelationRepository.AddAsync(actionWWWRelation);
            // Binds the portal rule to the same event definition as the e-mail rule, so one
            // mention event is linked to both rules.
            var ruleWWWEventRelation = new RuleEventRelation()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                RuleId = sendWWWToMentionedPersonRule.Id,
                EventId = mentionedPersonInIssueCommentEvent.Id
            };
            // This is the final record for the portal channel, and after it every record this
            // method creates has been passed to a repository.
            await context.RuleEventRelationRepository.AddAsync(ruleWWWEventRelation);
            
            // This is the only commit call in the method, made after every Add and AddAsync above.
            // If anything throws earlier, including the Base64 decoding or the event lookup, this
            // commit is not reached.
            await context.CommitAsync();
        }
        /// <summary>
        /// Builds, but does not add, a FileResource for one inline image; the caller adds it to
        /// FileResourceRepository. ContentType is always image/png whatever the bytes are.
        /// ContentLength is the array length, so a 2048-byte array gives 2048. The name passed in
        /// is the "cid" content ID, and DralaDexId comes from the same context as every other
        /// seeded record.
        /// </summary>
        private static FileResource CreateFileResource(byte[] data, string name, DAOContext context)
        {
            return new FileResource
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                Content = data,
                ContentType = "image/png",
                ContentLength = data.Length
            };
        }
    }
}
