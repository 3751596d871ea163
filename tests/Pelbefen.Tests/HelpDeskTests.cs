/*
 * Exercises help-desk rule pieces directly, without a running service: subject conditions built by
 * the factory from stored definitions, a work-time parser, date conditions on documents and
 * assets, a knowledge-base post condition and an outgoing HTTP action. Each condition is built
 * from plain entities and parameter objects, then checked once. The HTTP test swaps in a client
 * factory that records the request and answers it itself.
 */
using System.Net;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared.Helpdesk;
using Xunit;

namespace Pelbefen.Tests;

/// <summary>
/// Each test builds its own objects, so the tests share no state and can run in any order.
/// </summary>
public class HelpDeskTests
{
    // A rule condition as the rule editor stores it: the factory picks the condition kind by its
    // stored number and the condition then decides on the issue it is given.
    private static RuleConditionDefinition SubjectCondition(string op, string phrase, bool separatedBySemicolons) => new()
    {
        Id = Guid.NewGuid(),
        Name = "Subject",
        LeftOperandValue = "IssueSubject",
        Operator = op,
        ConditionType = (int)RuleConditionType.IssueSubject,
        RightOperandValue = JsonConvert.SerializeObject(new { SearchedPhrase = phrase, ValuesSeparatedSemicolons = separatedBySemicolons }),
    };

    /// <summary>
    /// The issue is the only item of the model list the factory takes, and the two trailing
    /// arguments are passed as null.
    /// </summary>
    private static Task<bool> Decide(RuleConditionDefinition definition, Issue issue) =>
        new SubjectConditionFactory()
            .Create(new List<BaseModel> { issue }, definition, null, null)
            .CheckConditionAsync();

    [Fact]
    public async Task SubjectCondition_Contains_MatchesAnyOfTheSemicolonSeparatedPhrases_IgnoringCase()
    {
        // The flag makes the condition split the phrase on semicolons, so either word alone is a
        // match.
        var definition = SubjectCondition("CONTAINS", "printer;scanner", true);

        // Matches though the subject has the word in capitals, so the comparison ignores case.
        Assert.True(await Decide(definition, new Issue { Subject = "The office PRINTER jams" }));
        Assert.True(await Decide(definition, new Issue { Subject = "scanner offline" }));
        // Neither phrase occurs in this subject, so the condition is false.
        Assert.False(await Decide(definition, new Issue { Subject = "Password reset" }));
    }

    [Fact]
    public async Task SubjectCondition_Regex_DecidesOnTheIssueSubject()
    {
        // Not split on semicolons, so the whole phrase is one pattern, anchored at both ends.
        var definition = SubjectCondition("REGEX", @"^INC-\d{4}$", false);

        Assert.True(await Decide(definition, new Issue { Subject = "INC-2041" }));
        // Five digits break the four-digit anchored pattern, so a subject that only starts right
        // is rejected.
        Assert.False(await Decide(definition, new Issue { Subject = "INC-20411" }));
    }

    [Fact]
    public void AddIssueWorkTime_DecimalHours_KeepTheFractionsLeadingZero()
    {
        // 1.05 hours are 63 minutes, with a point or a comma.
        Assert.Equal(63, new Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.AddIssueWorkTimeActionParams { WorkTimeStr = "1.05" }.GetWorkTimeFromStr());
        // Reading "05" as "5" would give 1.5 hours, 90 minutes, so 63 shows both the kept zero and
        // the comma taken as the decimal separator.
        Assert.Equal(63, new Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.AddIssueWorkTimeActionParams { WorkTimeStr = "1,05" }.GetWorkTimeFromStr());
    }

    [Fact]
    public void DocumentDateDifference_NotEqual_IsTrueWhenTheDaysBetweenTheDatesDifferFromTheThreshold()
    {
        // The arguments below refer to these definitions by id, so both must be in the list given
        // to the condition.
        var validFrom = new AttributeDefinition { Id = Guid.NewGuid(), SystemAttributeCode = Pelbefen.Shared.SystemAttributeCode.DocumentValidFrom };
        var validTo = new AttributeDefinition { Id = Guid.NewGuid(), SystemAttributeCode = Pelbefen.Shared.SystemAttributeCode.DocumentValidTo };
        // ValidTo minus ValidFrom is 10 days here, March 11 less March 1.
        bool NotEqual(int threshold) => new DocumentDateDifferenceCondition(
            new Document { ValidFrom = new DateTime(2025, 3, 1), ValidTo = new DateTime(2025, 3, 11) },
            new List<AttributeDefinition> { validFrom, validTo },
            new DateDifferenceConditionParams
            {
                Operator = "!=",
                LeftArgument = new() { LeftSubstractionAttributeId = validTo.Id, RightSubstractionAttributeId = validFrom.Id },
                RightArgument = new() { ThresholdValue = threshold },
            }).CheckCondition();

        // A 10-day gap differs from 7, so != holds.
        Assert.True(NotEqual(7));
        // With the threshold equal to the 10-day gap, != is false.
        Assert.False(NotEqual(10));
    }

    [Fact]
    public void AssetDateTimeAttributes_OnAnAttributeNotAmongTheDefinitions_IsFalseInsteadOfThrowing()
    {
        // The definitions list is empty and the left attribute id is new, so the id matches no
        // definition.
        var condition = new AssetDateTimeAttributesCondition(new Asset(), new List<AttributeDefinition>(), new DateTimeAttributesConditionParams
        {
            Operator = "not null",
            LeftArgument = new() { LeftSubstractionAttributeId = Guid.NewGuid() },
            RightArgument = new(),
        });

        // The test expects false for the unmatched attribute instead of an exception.
        Assert.False(condition.CheckCondition());
    }

    [Fact]
    public void KnowledgeBasePostStatusCondition_PostWithoutStatus_IsFalse()
    {
        // The stored type number, not the factory's name, picks the knowledge-base post status
        // condition here; the right operand lists one random status id.
        var definition = new RuleConditionDefinition
        {
            Id = Guid.NewGuid(),
            Name = "Post status",
            LeftOperandValue = "PostStatus.Id",
            Operator = "IN",
            ConditionType = (int)RuleConditionType.KnowledgeBasePostStatus,
            RightOperandValue = JsonConvert.SerializeObject(new { StatusIds = new[] { Guid.NewGuid() } }),
        };

        var condition = new SubjectConditionFactory().Create(new List<BaseModel> { new KnowledgeBasePost() }, definition, null, null);

        // The post has no status, so it cannot be among the listed ids and the synchronous check
        // is false.
        Assert.False(condition.CheckCondition());
    }

    // Answers every request with 200 and keeps the last one, standing in for the HTTP action's client factory.
    private sealed class RecordingClientFactory : HttpMessageHandler, IHttpClientFactory
    {
        /// <summary>
        /// Overwritten on every send, so it holds only the last request.
        /// </summary>
        public HttpRequestMessage Request { get; private set; }

        /// <summary>
        /// Passing false keeps a disposed client from disposing this shared handler, whose recorded
        /// request the test still reads.
        /// </summary>
        public HttpClient CreateClient(string name) => new(this, false);

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Request = request;
            // The base send is never called, so no request leaves the process.
            return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("done") });
        }
    }

    [Fact]
    public async Task HttpRequestAction_WithoutCustomHeaders_SendsItsRequest()
    {
        var factory = new RecordingClientFactory();
        // Only the URL and the GET method are set; custom headers stay unset and the remaining
        // dependencies are null.
        var action = new IssueHttpRequestAction(Guid.NewGuid(), new IssueHttpRequestActionParams { RequestUrl = "http://hooks.test/issue", HttpRequestMethod = (int)Pelbefen.Shared.HttpMethodType.Get },
            null, Guid.NewGuid(), null, factory, NullLogger.Instance, null, null);

        // The action's result is the response body the stub set.
        Assert.Equal("done", await action.DoActionWithResultAsync());
        // The URL reaches the sent request unchanged.
        Assert.Equal("http://hooks.test/issue", factory.Request.RequestUri.ToString());
    }
}
