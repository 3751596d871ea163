/*
 * Decides whether the gap between two date values of an asset meets a threshold, either for one
 * loaded asset or as a filter over a query of asset rows. Each side of the subtraction is either
 * an attribute chosen by id or the current UTC time, and the gap is measured in calendar days, in
 * hours or, for any other unit text, in minutes. CheckCondition reads both sides through
 * GetAttributeValue and compares them in memory. GetDataQueryOnTrue and GetDataQueryOnFalse look
 * up the two attribute definitions once, then pass them to one of six operator builders, and the
 * false path picks the builder for the opposite operator.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;


namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    /// <summary>
    /// Keeps the condition parameters and the attribute definitions here, while the asset, the
    /// operator and the left operand value go to the base class. A definition found by id decides
    /// where a side's date lives: a SystemAttributeCode points at a fixed date property of the
    /// asset, and no code points at the asset's attribute value rows. The in-memory test and the
    /// query builders read the same parameters but resolve dates separately (GetAttributeValue on
    /// one side, inline conditional chains on the other), so a change to how a side is read has to
    /// be made in both places to keep them in step.
    /// </summary>
    public class AssetDateDifferenceCondition : AssetCondition, ISubjectCondition
    {
        
        /// <summary>
        /// Public and read by every method. LeftArgument names the two sides of the subtraction,
        /// each as an attribute id or a current-time flag; RightArgument holds the threshold and
        /// the unit text; Operator holds the comparison text matched by the switches. The private
        /// builders receive a parameter with the same name that shadows this field, and both
        /// callers pass this field, so inside the builders the name still refers to the same
        /// object.
        /// </summary>
        public DateDifferenceConditionParams _params;
        /// <summary>
        /// Definitions used to turn an attribute id into a definition with or without a system
        /// code. When this list is null the two query methods return their input unchanged, while
        /// CheckCondition still reaches it through GetAttributeValue whenever a side is chosen by
        /// id, so the in-memory path needs a non-null list that contains the ids named in the
        /// parameters.
        /// </summary>
        private List<AttributeDefinition> attributes;

        /// <summary>
        /// Passes the asset, the operator and the left operand value taken from the parameters on
        /// to the base class before storing the parameters and the list here. The parameter object
        /// is dereferenced inside the base call, so it must not be null. The attribute list is
        /// stored as given, null included, and a null list is what later turns the query methods
        /// into pass-throughs.
        /// </summary>
        public AssetDateDifferenceCondition(
            Asset asset,
            List<AttributeDefinition> attributes,
            DateDifferenceConditionParams _params) : base(asset, _params.Operator, _params.LeftOperandValue)
        {
            this._params = _params;
            this.attributes = attributes;
        }
        /// <summary>
        /// Evaluates left minus right against the threshold for the one asset held by this
        /// condition. Both sides are resolved first, any unresolved side returns false, and only
        /// then does the unit text choose how finely the two instants are compared. An operator
        /// other than the six known forms returns false in every unit, and a unit that is neither
        /// "day" nor "hour", null included, is handled as minutes. The result never depends on the
        /// query builders, so the two paths are separate implementations of the same rule.
        /// </summary>
        public bool CheckCondition()
        {
            // A side is usable when it names an attribute id or asks for the current time; with
            // neither, there is nothing to subtract and the condition is false before any
            // attribute is read. When both an id and the flag are set, the id wins, as the
            // assignments further down show.
            if (_params.LeftArgument.LeftSubstractionAttributeId == null
                && _params.LeftArgument.LeftSubstractionAttributeDateTimeNow == false)
                return false;

            // Same rule for the right-hand side of the subtraction. Both checks run before
            // GetAttributeValue, so a condition with an unset side returns false without touching
            // the attribute list or the asset.
            if (_params.LeftArgument.RightSubstractionAttributeId == null
                && _params.LeftArgument.RightSubstractionAttributeDateTimeNow == false)
                return false;

            // Both values start as null, so a side whose attribute has no date on this asset stays
            // null and is caught by the null check after the threshold is read.
            DateTime? leftAttributeValue = null;
            DateTime? rightAttributeValue = null;
            // An id takes priority over the current-time flag: if both are set, the attribute is
            // read and the flag is ignored. GetAttributeValue returns null when the asset holds no
            // date for that attribute, which leads to a false result below.
            if (_params.LeftArgument.LeftSubstractionAttributeId != null)
            {
                // The cast unwraps the nullable id that the test just confirmed is set;
                // GetAttributeValue then needs that id to be present in the attribute list.
                leftAttributeValue = GetAttributeValue((Guid)_params.LeftArgument.LeftSubstractionAttributeId);
            }
            else if (_params.LeftArgument.LeftSubstractionAttributeDateTimeNow)
            {
                // The current time is taken in UTC, so attribute dates are compared as stored,
                // with no conversion to local time. Left and right each read the clock separately,
                // so when both sides ask for the current time the two readings can differ by a few
                // ticks; in day mode both collapse to the same midnight unless the calls straddle
                // midnight.
                leftAttributeValue = DateTime.UtcNow;
            }
            // Mirror of the left side: the id wins over the current-time flag, and a missing
            // attribute value leaves the side null.
            if (_params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // Reads the right date for this asset; a system attribute comes from an asset
                // property, any other from the first matching attribute value row.
                rightAttributeValue = GetAttributeValue((Guid)_params.LeftArgument.RightSubstractionAttributeId);
            }
            else if (_params.LeftArgument.RightSubstractionAttributeDateTimeNow)
            {
                // Separate clock reading from the left side, taken a moment later when both sides
                // use the current time.
                rightAttributeValue = DateTime.UtcNow;
            }
            // Read before the null check but only used after it. It is the number of days, hours
            // or minutes that left minus right is compared with, and its sign matters: a threshold
            // of -3 asks about left lying three units before right, while 3 asks about left lying
            // three units after right.
            var timeShift = _params.RightArgument.ThresholdValue;
                      
            // An asset lacking a date on either side fails the condition for every operator, "!="
            // included, rather than counting as different. From here on both values are set, which
            // the casts to DateTime in every branch below rely on.
            if (leftAttributeValue == null
                || rightAttributeValue == null)
                return false;

            // Day mode counts calendar days: both instants are cut to midnight before subtracting,
            // so the time of day on either side has no effect. The unit text is compared with
            // ordinal, case-sensitive equality, so "Day" or "days" does not match here or at
            // "hour" and ends up in the minute branch.
            if (_params.RightArgument.TimeUnit == "day")
            {
                // Truncation keeps the DateTime kind and drops hours, minutes, seconds and
                // fractions. Example: left at 00:30 on day 10 and right at 23:30 on day 9 are one
                // hour apart, but they become midnight of day 10 and midnight of day 9, a gap of
                // one full day.
                leftAttributeValue = ((DateTime)leftAttributeValue).Date;
                // Right is cut the same way so that both sides are whole days. Example: left at
                // 23:00 on day 10 and right at 01:00 on day 9 are 46 hours apart, yet the
                // truncated values give exactly one day rather than about 1.9.
                rightAttributeValue = ((DateTime)rightAttributeValue).Date;

                // The operator text is matched exactly; anything outside the six forms, including
                // text with surrounding spaces, reaches the default and gives false.
                switch (_params.Operator)
                {
                    // Subtracting two midnights gives a whole number of days in TotalDays, which
                    // is compared with the threshold. Example: right on day 9, left on day 12,
                    // threshold 2: the difference is 3 and 3 > 2, so true; with the two sides
                    // swapped the difference is -3 and the result is false. The lifted comparison
                    // on a nullable double returns a plain bool and would be false for a null
                    // difference.
                    case ">": return ((leftAttributeValue==null
                        || rightAttributeValue == null) 
                        ?  null
                        :((DateTime?)leftAttributeValue - (DateTime?)rightAttributeValue))?.TotalDays > timeShift;
                    // Strictly fewer days than the threshold. Example: left on day 12, right on
                    // day 10, threshold 3: the difference is 2 and 2 < 3, true; with threshold 2
                    // the test 2 < 2 is false. A negative difference, left earlier than right, is
                    // below any threshold of zero or more.
                    case "<": return ((leftAttributeValue == null
                        || rightAttributeValue == null)
                        ? null
                        : ((DateTime?)leftAttributeValue - (DateTime?)rightAttributeValue))?.TotalDays < timeShift;
                    // Includes the boundary: left on day 12, right on day 10, threshold 2 gives 2
                    // >= 2, true, while the same dates with threshold 3 give false. Because both
                    // sides are midnights, the times of day cannot push a pair across the boundary
                    // in either direction.
                    case ">=": return ((leftAttributeValue == null
                        || rightAttributeValue == null)
                        ? null
                        : ((DateTime?)leftAttributeValue - (DateTime?)rightAttributeValue))?.TotalDays >= timeShift;
                    // At most the threshold in calendar days. Example: left at 23:59 and right at
                    // 00:00 on the same day give a difference of 0 days, so any threshold of 0 or
                    // more is met, even though almost a full day separates the two instants.
                    case "<=": return ((leftAttributeValue == null
                        || rightAttributeValue == null)
                        ? null
                        : ((DateTime?)leftAttributeValue - (DateTime?)rightAttributeValue))?.TotalDays <= timeShift;
                    // Exact match on days. TotalDays is a double, but the difference of two
                    // midnights is a whole number of days, so equality with the threshold is
                    // exact. Example: left on day 15, right on day 8, threshold 7: 7 == 7, true;
                    // thresholds of 6 or 8 give false.
                    case "=": return ((leftAttributeValue == null
                        || rightAttributeValue == null)
                        ? null
                        : ((DateTime?)leftAttributeValue - (DateTime?)rightAttributeValue))?.TotalDays == timeShift;
                    // True for every day count except the threshold. Example: left on day 15,
                    // right on day 8, threshold 7 gives false, while moving left to day 16 gives 8
                    // != 7, true.
                    case "!=": return ((leftAttributeValue == null
                        || rightAttributeValue == null)
                        ? null
                        : ((DateTime?)leftAttributeValue - (DateTime?)rightAttributeValue))?.TotalDays != timeShift;
                    // Unknown operator in day mode: false, as in the hour and minute branches.
                    default: return false;
                }
            }
            else if (_params.RightArgument.TimeUnit == "hour")
            {
                // Hour mode compares full timestamps, with no truncation, for the four ordering
                // operators, by shifting the right value by the threshold in hours rather than
                // subtracting. Testing left > right + t hours is the same as testing left - right
                // > t hours, and the same rewrite holds for <, >= and <=.
                switch (_params.Operator)
                {
                    // Example: right 12:05, left 14:37, threshold 2: right shifts to 14:05, and
                    // 14:37 > 14:05 is true. Minutes and seconds count, so a left of 14:04 gives
                    // false even though it lies in the same clock hour as 14:05.
                    case ">": return
                            (DateTime)leftAttributeValue >
                            ((DateTime)rightAttributeValue).AddHours(timeShift);
                    // Example: right 08:00 with threshold 3 shifts to 11:00; a left of 10:59:59 is
                    // before it, true, while a left of exactly 11:00:00 is not, false. A negative
                    // threshold moves the shifted right value earlier, so -1 asks whether left
                    // lies more than one hour before right.
                    case "<": return
                            (DateTime)leftAttributeValue <
                            ((DateTime)rightAttributeValue).AddHours(timeShift);
                    // Inclusive form of the greater test: with right 08:00 and threshold 3, a left
                    // of exactly 11:00:00 passes, and so does any later instant.
                    case ">=": return
                            (DateTime)leftAttributeValue >=
                            ((DateTime)rightAttributeValue).AddHours(timeShift);
                    // Inclusive form of the less test: with right 08:00 and threshold 3, any left
                    // up to and including 11:00:00 passes. A left earlier than right always passes
                    // when the threshold is zero or positive.
                    case "<=": return
                            (DateTime)leftAttributeValue <=
                            ((DateTime)rightAttributeValue).AddHours(timeShift);
                    // Equality drops minutes, seconds and fractions of both values first: Date
                    // plus Hour rebuilds each value at the top of its hour. Example: left 14:37,
                    // right 12:05, threshold 2: left becomes 14:00 and right becomes 12:00 then
                    // 14:00, so the result is true although the exact gap is 2 hours 32 minutes.
                    // Without this rounding, equality on full timestamps would almost never hold.
                    case "=": return
                            ((DateTime)leftAttributeValue).Date.AddHours(((DateTime)leftAttributeValue).Hour) ==
                            ((DateTime)rightAttributeValue).Date.AddHours(((DateTime)rightAttributeValue).Hour).AddHours(timeShift);
                    // Negation of the hour-level equality above, with the same truncation on both
                    // sides. Example: left 14:37 and right 11:50 with threshold 2 give 14:00
                    // against 11:00 plus 2 hours, 13:00, so the values differ and the result is
                    // true.
                    case "!=": return
                            ((DateTime)leftAttributeValue).Date.AddHours(((DateTime)leftAttributeValue).Hour) !=
                            ((DateTime)rightAttributeValue).Date.AddHours(((DateTime)rightAttributeValue).Hour).AddHours(timeShift);
                    // Unknown operator in hour mode: false.
                    default: return false;
                }
            }
            else
            {
                // Minute mode, reached for any unit text other than "day" and "hour". The ordering
                // operators compare full timestamps against right shifted by the threshold in
                // minutes, so seconds and fractions still decide close cases.
                switch (_params.Operator)
                {
                    // Example: right 09:00:00 with threshold 30 shifts to 09:30:00; a left of
                    // 09:30:01 passes, while a left of exactly 09:30:00 does not.
                    case ">": return
                            (DateTime)leftAttributeValue >
                            ((DateTime)rightAttributeValue).AddMinutes(timeShift);
                    // Example: right 09:00 with threshold 90 shifts to 10:30; a left of 10:29:59
                    // passes and a left of 10:30:00 does not. With threshold 0 the test reduces to
                    // whether left is earlier than right.
                    case "<": return
                            (DateTime)leftAttributeValue <
                            ((DateTime)rightAttributeValue).AddMinutes(timeShift);
                    // Inclusive: right 09:00 with threshold 30 accepts a left of exactly 09:30:00
                    // and anything later.
                    case ">=": return
                            (DateTime)leftAttributeValue >=
                            ((DateTime)rightAttributeValue).AddMinutes(timeShift);
                    // Inclusive: right 09:00 with threshold 30 accepts any left up to and
                    // including 09:30:00, which covers every left earlier than right.
                    case "<=": return
                            (DateTime)leftAttributeValue <=
                            ((DateTime)rightAttributeValue).AddMinutes(timeShift);
                    // Equality rebuilds each value from its date, hour and minute, dropping
                    // seconds and fractions, so the two sides are compared at whole-minute
                    // precision. Example: left 09:30:45, right 09:00:10, threshold 30: left
                    // becomes 09:30, right becomes 09:00 and then 09:30, so the result is true.
                    case "=": return
                            ((DateTime)leftAttributeValue).Date.AddHours(((DateTime)leftAttributeValue).Hour).AddMinutes(((DateTime)leftAttributeValue).Minute) ==
                            ((DateTime)rightAttributeValue).Date.AddHours(((DateTime)rightAttributeValue).Hour).AddMinutes(((DateTime)rightAttributeValue).Minute).AddMinutes(timeShift);
                    // Negation of the minute-level equality above. Example: left 09:31:05 and
                    // right 09:00:50 with threshold 30 give 09:31 against 09:30, so the result is
                    // true.
                    case "!=": return
                            ((DateTime)leftAttributeValue).Date.AddHours(((DateTime)leftAttributeValue).Hour).AddMinutes(((DateTime)leftAttributeValue).Minute) !=
                            ((DateTime)rightAttributeValue).Date.AddHours(((DateTime)rightAttributeValue).Hour).AddMinutes(((DateTime)rightAttributeValue).Minute).AddMinutes(timeShift);
                    // Unknown operator in minute mode: false.
                    default: return false;
                }
            }                               
        }

        /// <summary>
        /// Narrows an asset query to the rows for which the condition holds. The two attribute
        /// definitions are looked up once here and passed down, then the builder for the operator
        /// adds a Where clause to the query it is given. With no attribute list, or with an
        /// operator outside the six known forms, the query comes back unchanged, which keeps every
        /// row rather than none. Nothing runs against the database here; the filter is only
        /// composed.
        /// </summary>
        public override IQueryable<AssetEF> GetDataQueryOnTrue(IQueryable<AssetEF> q)
        {
            // A null list means no filtering at all, so this method and GetDataQueryOnFalse both
            // return every row the caller passed in.
            if (attributes == null)
                return q;

            // Each stays null when its side uses the current time instead of an id, or when the id
            // is not found in the list.
            AttributeDefinition? leftAttribute = null;
            AttributeDefinition? rightAttribute = null;

            // FirstOrDefault runs over the in-memory list, not the database, and returns the first
            // definition with that id; any duplicates after it are ignored.
            if (_params.LeftArgument.LeftSubstractionAttributeId != null)
                leftAttribute = attributes.FirstOrDefault(x => x.Id == (Guid)_params.LeftArgument.LeftSubstractionAttributeId);

            // Same lookup for the right-hand side of the subtraction.
            if (_params.LeftArgument.RightSubstractionAttributeId != null)
                rightAttribute = attributes.FirstOrDefault(x => x.Id == (Guid)_params.LeftArgument.RightSubstractionAttributeId);

            // Each operator maps to the builder with the same meaning. The builders take the
            // definitions rather than the ids because a definition's SystemAttributeCode chooses
            // which column of the asset row holds the date.
            switch (_params.Operator)
            {
                // Gap equal to the threshold; in day mode that is the same number of calendar
                // days, so right on day 3 with threshold 4 matches a left on day 7.
                case "=": return GetDateDifferenceEqualConditionQuery(q, _params, leftAttribute, rightAttribute);
                // Keeps rows that pass the presence checks and whose gap is anything but the
                // threshold.
                case "!=": return GetDateDifferenceNotEqualConditionQuery(q, _params, leftAttribute, rightAttribute);
                // Strictly shorter gap: with threshold 4 days, a gap of 3 is kept and a gap of 4
                // is not.
                case "<": return GetDateDifferenceLessConditionQuery(q, _params, leftAttribute, rightAttribute);
                // Strictly longer gap: with threshold 4 days, a gap of 5 is kept and a gap of 4 is
                // not.
                case ">": return GetDateDifferenceGreaterConditionQuery(q, _params, leftAttribute, rightAttribute);
                // Gap up to and including the threshold: with threshold 4 days, gaps of 4 and
                // below are kept.
                case "<=": return GetDateDifferenceLessOrEqualConditionQuery(q, _params, leftAttribute, rightAttribute);
                // Gap of at least the threshold: with threshold 4 days, gaps of 4 and above are
                // kept.
                case ">=": return GetDateDifferenceGreaterOrEqualConditionQuery(q, _params, leftAttribute, rightAttribute);
                // An unknown operator adds no filter, so every row counts as meeting it.
                default: return q;
            }
        }

        /// <summary>
        /// Narrows an asset query to the rows for which the condition does not hold, by sending
        /// each operator to the builder of its complement instead of negating the true filter. The
        /// builders' presence checks stay in place on this path too, so a row lacking a needed
        /// attribute value row appears in neither the true nor the false result.
        /// </summary>
        public override IQueryable<AssetEF> GetDataQueryOnFalse(IQueryable<AssetEF> q)
        {
            // A null list again returns the input unchanged, so with no definitions the true and
            // false queries hold the same rows.
            if (attributes == null)
                return q;

            // Same defaults as on the true path: null for a current-time side or an id not found
            // in the list.
            AttributeDefinition? leftAttribute = null;
            AttributeDefinition? rightAttribute = null;

            // Looked up exactly as in GetDataQueryOnTrue, so both directions read the same column
            // for the left side.
            if (_params.LeftArgument.LeftSubstractionAttributeId != null)
                leftAttribute = attributes.FirstOrDefault(x => x.Id == (Guid)_params.LeftArgument.LeftSubstractionAttributeId);

            // Same lookup for the right side, keeping the true and false filters on the same pair
            // of columns.
            if (_params.LeftArgument.RightSubstractionAttributeId != null)
                rightAttribute = attributes.FirstOrDefault(x => x.Id == (Guid)_params.LeftArgument.RightSubstractionAttributeId);

            // Complements: "=" and "!=" swap, "<" pairs with ">=", and ">" pairs with "<=".
            // Example: with threshold 5 days, a gap of 5 fails "< 5" and lands in ">= 5", and a
            // gap of 6 fails "<= 5" and lands in "> 5". Pairing "<" with ">" instead would leave
            // rows whose gap equals the threshold out of both results.
            switch (_params.Operator)
            {
                // Rows failing "=" are those whose gap differs from the threshold, which the
                // not-equal builder keeps.
                case "=": return GetDateDifferenceNotEqualConditionQuery(q, _params, leftAttribute, rightAttribute);
                // Rows failing "!=" are those whose gap equals the threshold, which the equality
                // builder keeps.
                case "!=": return GetDateDifferenceEqualConditionQuery(q, _params, leftAttribute, rightAttribute);
                // Not (gap < t) is gap >= t; with t = 5 days, a gap of 5 fails "<" and so belongs
                // here.
                case "<": return GetDateDifferenceGreaterOrEqualConditionQuery(q, _params, leftAttribute, rightAttribute);
                // Not (gap > t) is gap <= t; a gap of exactly t lands here.
                case ">": return GetDateDifferenceLessOrEqualConditionQuery(q, _params, leftAttribute, rightAttribute);
                // Not (gap <= t) is gap > t; with t = 5 days, only gaps of 6 and more remain.
                case "<=": return GetDateDifferenceGreaterConditionQuery(q, _params, leftAttribute, rightAttribute);
                // Not (gap >= t) is gap < t; with t = 5 days, only gaps of 4 and less remain.
                case ">=": return GetDateDifferenceLessConditionQuery(q, _params, leftAttribute, rightAttribute);
                // Unknown operator: no filter, as on the true path.
                default: return q;
            }
        }

        /// <summary>
        /// Keeps rows where left minus right equals the threshold, in one of three layouts picked
        /// by how the sides are given: both by id, left by id with right as the current time, or
        /// left as the current time with right by id. Any other combination, including both sides
        /// as the current time, returns the query unchanged. In day mode both sides are compared at
        /// midnight; in hour and minute mode the query compares full timestamps. It serves "=" on
        /// the true path and "!=" on the false path.
        /// </summary>
        private IQueryable<AssetEF> GetDateDifferenceEqualConditionQuery(
            IQueryable<AssetEF> query, 
            DateDifferenceConditionParams _params,
            AttributeDefinition? leftAttribute,
            AttributeDefinition? rightAttribute)
        {
            // Both sides are read from the row. For each side the row must have an attribute value
            // row with that definition id, or the definition must carry a system code, whose date
            // is a property of the asset itself and needs no value row.
            if (_params.LeftArgument.LeftSubstractionAttributeId != null
                && _params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // The definitions are local objects, not row columns, so their SystemAttributeCode
                // is the same for every row and each conditional chain lands on one source per
                // query; the chain covers eleven date codes, and a definition with none of them
                // falls to the first value row for the definition id. The unit text is also fixed
                // per query. left - right = t is written as left = right + t. Example in day mode:
                // right on day 3 with threshold 4 becomes day 7, and rows whose left date is day 7
                // remain.
                query = query
                    .Where(x => (x.AttributeValues.Any(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId) || leftAttribute.SystemAttributeCode != null)
                        && (x.AttributeValues.Any(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId) || rightAttribute.SystemAttributeCode != null)
                        && (_params.RightArgument.TimeUnit == "day"
                            ? ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                ? x.PurchaseDate
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                    ? x.ManufactureDate
                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                        ? x.WarrantyExpired
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                            ? x.ExpiryDate
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                ? x.SupportDate
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                    ? x.NextReviewDate
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                        ? x.LastReviewDate
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                            ? x.LastSeenDate
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                ? x.ReceiptConfirmationDate
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                    ? x.ReturnConfirmationDate
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                        ? x.LoanEndDate
                                                                        : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue
                            ))
                                .Date == ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate
                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate
                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue))
                                    .Date.AddDays(_params.RightArgument.ThresholdValue)
                            : _params.RightArgument.TimeUnit == "hour"
                                ? ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate
                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate
                                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue))                                 
                                    == ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                        ? x.PurchaseDate 
                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                            ? x.ManufactureDate
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                                ? x.WarrantyExpired
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                    ? x.ExpiryDate
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                        ? x.SupportDate
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                            ? x.NextReviewDate
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                                ? x.LastReviewDate
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                    ? x.LastSeenDate
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                        ? x.ReceiptConfirmationDate
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                            ? x.ReturnConfirmationDate
                                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                                ? x.LoanEndDate
                                                                                : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue))
                                        .AddHours(_params.RightArgument.ThresholdValue)
                                : ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate
                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate
                                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue))
                                    == ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                        ? x.PurchaseDate
                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                            ? x.ManufactureDate
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                                ? x.WarrantyExpired
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                    ? x.ExpiryDate
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                        ? x.SupportDate
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                            ? x.NextReviewDate
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                                ? x.LastReviewDate
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                    ? x.LastSeenDate
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                        ? x.ReceiptConfirmationDate
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                            ? x.ReturnConfirmationDate
                                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                                ? x.LoanEndDate
                                                                                : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue))
                                        .AddMinutes(_params.RightArgument.ThresholdValue)
                        ));
            }
            else if (_params.LeftArgument.LeftSubstractionAttributeId != null
                && _params.LeftArgument.RightSubstractionAttributeDateTimeNow)
            {
                // With right as the current time, left - now = t becomes left = now + t, and now +
                // t is computed once here so every row is compared with the same instant, the one
                // taken when the filter is built rather than when the database runs it. In day
                // mode the helper cuts the current time to midnight before adding days, which
                // lines up with the Date applied to the row value; in hour and minute mode nothing
                // is cut.
                var nowPlusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, _params.RightArgument.ThresholdValue);
                // Only the left presence check applies, since the right side is not a column.
                // Example in hour mode: now 15:20:10.4 with threshold 2 gives 17:20:10.4, and only
                // rows whose left value is exactly that instant, fractions included, remain, since
                // nothing on the row side is cut in that mode.
                query = query
                    .Where(x => (x.AttributeValues.Any(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId) || leftAttribute.SystemAttributeCode != null)
                        && (_params.RightArgument.TimeUnit == "day"
                            ? ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                ? x.PurchaseDate
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                    ? x.ManufactureDate
                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                        ? x.WarrantyExpired
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                            ? x.ExpiryDate
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                ? x.SupportDate
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                    ? x.NextReviewDate
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                        ? x.LastReviewDate
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                            ? x.LastSeenDate
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                ? x.ReceiptConfirmationDate
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                    ? x.ReturnConfirmationDate
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                        ? x.LoanEndDate
                                                                        : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue
                            )).Date
                            : ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                ? x.PurchaseDate
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate
                                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue
                            )))==nowPlusTimeShift);
            }
            else if (_params.LeftArgument.LeftSubstractionAttributeDateTimeNow)
            {
                // With left as the current time, the right side must name an attribute; when it is
                // also the current time there is nothing in the row to compare, and the query
                // falls through unchanged.
                if (_params.LeftArgument.RightSubstractionAttributeId != null)
                {
                    // now - right = t is rewritten as right = now - t, so the threshold is negated
                    // before being added. Example in day mode: today is day 20 and threshold 3,
                    // the helper gives midnight of day 17, and rows whose right date is day 17
                    // remain.
                    var nowMinusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, _params.RightArgument.ThresholdValue * -1);
                    // Mirrors the previous layout with the right attribute read from the row and
                    // its own presence check; equality keeps its direction when the sides trade
                    // places, so the comparison stays ==.
                    query = query
                        .Where(x => (x.AttributeValues.Any(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId) || rightAttribute.SystemAttributeCode != null)
                            && (_params.RightArgument.TimeUnit == "day"
                                ? ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate
                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate
                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue
                                ))
                                    .Date
                                    : ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                        ? x.PurchaseDate
                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                            ? x.ManufactureDate
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                                ? x.WarrantyExpired
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                    ? x.ExpiryDate
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                        ? x.SupportDate
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                            ? x.NextReviewDate
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                                ? x.LastReviewDate
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                    ? x.LastSeenDate
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                        ? x.ReceiptConfirmationDate
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                            ? x.ReturnConfirmationDate
                                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                                ? x.LoanEndDate
                                                                                : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue
                                    ))) == nowMinusTimeShift);
                }
            }
          
            // Returns the input query when no layout applied, so an incomplete configuration
            // filters nothing.
            return query;
        }

        /// <summary>
        /// Keeps rows where left minus right differs from the threshold, built like the equality
        /// builder with != in place of ==. It serves "!=" on the true path and "=" on the false
        /// path. The presence checks still apply first, so a row missing an attribute value row is
        /// not kept as unequal, and layouts that match none of the three branches leave the query
        /// unchanged.
        /// </summary>
        private IQueryable<AssetEF> GetDateDifferenceNotEqualConditionQuery(
            IQueryable<AssetEF> query,
            DateDifferenceConditionParams _params,
            AttributeDefinition? leftAttribute,
            AttributeDefinition? rightAttribute)
        {
            // Both sides come from the row, and a row must pass both presence checks before the
            // dates are compared.
            if (_params.LeftArgument.LeftSubstractionAttributeId != null
                && _params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // left - right != t is written as left != right + t. Example in hour mode: right
                // 08:00 with threshold 3 shifts to 11:00; a left of 11:00:00 is removed and a left
                // of 11:00:01 is kept, since full timestamps are compared. In day mode the same
                // pair with threshold 0 is removed, both sides being cut to the same midnight.
                query = query
                    .Where(x => (x.AttributeValues.Any(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId) || leftAttribute.SystemAttributeCode != null)
                        && (x.AttributeValues.Any(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId) || rightAttribute.SystemAttributeCode != null)
                        && (_params.RightArgument.TimeUnit == "day"
                            ? ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                ? x.PurchaseDate 
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                    ? x.ManufactureDate 
                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                        ? x.WarrantyExpired 
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                            ? x.ExpiryDate 
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                ? x.SupportDate 
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                    ? x.NextReviewDate 
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                        ? x.LastReviewDate 
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                            ? x.LastSeenDate 
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                ? x.ReceiptConfirmationDate 
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                    ? x.ReturnConfirmationDate 
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                        ? x.LoanEndDate 
                                                                        : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue
                            )).Date 
                                != ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate 
                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate 
                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired 
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate 
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate 
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate 
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate 
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate 
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate 
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate 
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate 
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue))
                                        .Date.AddDays(_params.RightArgument.ThresholdValue)
                            : _params.RightArgument.TimeUnit == "hour"
                                ? ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate 
                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate 
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired 
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate 
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate 
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate 
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate 
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate 
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate 
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate 
                                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate 
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue))
                                        != ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                            ? x.PurchaseDate 
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                                ? x.ManufactureDate 
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                                    ? x.WarrantyExpired 
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                        ? x.ExpiryDate 
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                            ? x.SupportDate 
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                                ? x.NextReviewDate 
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                                    ? x.LastReviewDate 
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                        ? x.LastSeenDate 
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                            ? x.ReceiptConfirmationDate 
                                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                                ? x.ReturnConfirmationDate 
                                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                                    ? x.LoanEndDate 
                                                                                    : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue))
                                            .AddHours(_params.RightArgument.ThresholdValue)
                                : ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate 
                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate 
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired 
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate 
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate 
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate 
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate 
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate 
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate 
                                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate 
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue))
                                    != ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                        ? x.PurchaseDate 
                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                            ? x.ManufactureDate 
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                                ? x.WarrantyExpired 
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                    ? x.ExpiryDate 
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                        ? x.SupportDate 
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                            ? x.NextReviewDate 
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                                ? x.LastReviewDate 
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                    ? x.LastSeenDate 
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                        ? x.ReceiptConfirmationDate 
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                            ? x.ReturnConfirmationDate 
                                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                                ? x.LoanEndDate 
                                                                                : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue))
                                        .AddMinutes(_params.RightArgument.ThresholdValue)
                        ));
            }
            else if (_params.LeftArgument.LeftSubstractionAttributeId != null
                && _params.LeftArgument.RightSubstractionAttributeDateTimeNow)
            {
                // now + t is fixed once, before the query runs, so the filter uses the time at
                // which it was built; running the returned query later still compares against that
                // instant.
                var nowPlusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, _params.RightArgument.ThresholdValue);
                // left - now != t becomes left != now + t. Example in day mode: today is day 20
                // and threshold -5, the helper gives day 15, and rows whose left date is any day
                // other than day 15 remain.
                query = query
                    .Where(x => (x.AttributeValues.Any(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId) || leftAttribute.SystemAttributeCode != null)
                        && (_params.RightArgument.TimeUnit == "day"
                            ? ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                ? x.PurchaseDate 
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate 
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired 
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate 
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate 
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate 
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate 
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate 
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate 
                                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate 
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue
                            )).Date 
                            : ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                ? x.PurchaseDate 
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate 
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired 
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate 
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate 
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate 
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate 
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate 
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate 
                                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate 
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue
                            ))) != nowPlusTimeShift);
            }
            else if (_params.LeftArgument.LeftSubstractionAttributeDateTimeNow)
            {
                // Left as the current time needs the right side from the row; otherwise the query
                // is returned unchanged.
                if (_params.LeftArgument.RightSubstractionAttributeId != null)
                {
                    // Negating the threshold turns now - right != t into right != now - t. Example
                    // in minute mode: now 10:00:00.250 with threshold 15 gives 09:45:00.250, and
                    // only a right value at exactly that instant is removed.
                    var nowMinusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, _params.RightArgument.ThresholdValue * -1);
                    // Inequality, like equality, keeps its direction when the sides trade places,
                    // so != is used as is on the right attribute.
                    query = query
                        .Where(x => (x.AttributeValues.Any(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId) || rightAttribute.SystemAttributeCode != null)
                            && (_params.RightArgument.TimeUnit == "day"
                                ? ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate 
                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                            ? x.ManufactureDate 
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                                ? x.WarrantyExpired 
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                    ? x.ExpiryDate
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                        ? x.SupportDate 
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                            ? x.NextReviewDate 
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                                ? x.LastReviewDate 
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                    ? x.LastSeenDate 
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                        ? x.ReceiptConfirmationDate 
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                            ? x.ReturnConfirmationDate 
                                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                                ? x.LoanEndDate 
                                                                                : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue
                                )).Date 
                                : ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate 
                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                            ? x.ManufactureDate 
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                                ? x.WarrantyExpired 
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                    ? x.ExpiryDate
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                        ? x.SupportDate 
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                            ? x.NextReviewDate 
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                                ? x.LastReviewDate 
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                    ? x.LastSeenDate 
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                        ? x.ReceiptConfirmationDate 
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                            ? x.ReturnConfirmationDate 
                                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                                ? x.LoanEndDate 
                                                                                : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue))) 
                                != nowMinusTimeShift);
                }
            }

            // Returns the input query when no layout matched.
            return query;
        }

        /// <summary>
        /// Keeps rows where left minus right is less than the threshold; it serves "&lt;" on the
        /// true path and "&gt;=" on the false path. Each layout moves the subtraction across the
        /// comparison, and when the current time sits on the left, moving it flips the comparison
        /// to &gt; on the right value.
        /// </summary>
        private IQueryable<AssetEF> GetDateDifferenceLessConditionQuery(
            IQueryable<AssetEF> query,
            DateDifferenceConditionParams _params,
            AttributeDefinition? leftAttribute,
            AttributeDefinition? rightAttribute)
        {
            // Both sides come from the row, each with its own presence check.
            if (_params.LeftArgument.LeftSubstractionAttributeId != null
                && _params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // left - right < t becomes left < right + t. Example in day mode: right on day 3
                // with threshold 4 gives day 7; left dates on day 6 or earlier remain, day 7 does
                // not. In minute mode, right 09:00 with threshold 90 gives 10:30 and keeps lefts
                // strictly before it.
                query = query
                    .Where(x => (x.AttributeValues.Any(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId) || leftAttribute.SystemAttributeCode != null)
                        && (x.AttributeValues.Any(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId) || rightAttribute.SystemAttributeCode != null)
                        && (_params.RightArgument.TimeUnit == "day"
                            ? ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                ? x.PurchaseDate 
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                    ? x.ManufactureDate 
                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                        ? x.WarrantyExpired 
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                            ? x.ExpiryDate 
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                ? x.SupportDate 
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                    ? x.NextReviewDate 
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                        ? x.LastReviewDate 
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                            ? x.LastSeenDate 
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                ? x.ReceiptConfirmationDate 
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                    ? x.ReturnConfirmationDate 
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                        ? x.LoanEndDate 
                                                                        : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue
                            )).Date 
                                < ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate 
                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate 
                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired 
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate 
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate 
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate 
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate 
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate 
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate 
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate 
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate 
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue))
                                        .Date.AddDays(_params.RightArgument.ThresholdValue)
                            : _params.RightArgument.TimeUnit == "hour"
                                ? ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate 
                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate 
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired 
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate 
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate 
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate 
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate 
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate 
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate 
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate 
                                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate 
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue))
                                        < ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                            ? x.PurchaseDate 
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                                ? x.ManufactureDate 
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                                    ? x.WarrantyExpired 
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                        ? x.ExpiryDate 
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                            ? x.SupportDate 
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                                ? x.NextReviewDate 
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                                    ? x.LastReviewDate 
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                        ? x.LastSeenDate 
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                            ? x.ReceiptConfirmationDate 
                                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                                ? x.ReturnConfirmationDate 
                                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                                    ? x.LoanEndDate 
                                                                                    : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue))
                                            .AddHours(_params.RightArgument.ThresholdValue)
                                : ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate 
                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate 
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired 
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate 
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate 
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate 
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate 
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate 
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate 
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate 
                                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate 
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue))
                                    < ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                        ? x.PurchaseDate 
                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                            ? x.ManufactureDate 
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                                ? x.WarrantyExpired 
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                    ? x.ExpiryDate 
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                        ? x.SupportDate 
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                            ? x.NextReviewDate 
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                                ? x.LastReviewDate 
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                    ? x.LastSeenDate 
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                        ? x.ReceiptConfirmationDate 
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                            ? x.ReturnConfirmationDate 
                                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                                ? x.LoanEndDate 
                                                                                : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue))
                                        .AddMinutes(_params.RightArgument.ThresholdValue)
                        ));
            }
            else if (_params.LeftArgument.LeftSubstractionAttributeId != null
                && _params.LeftArgument.RightSubstractionAttributeDateTimeNow)
            {
                // left - now < t becomes left < now + t, with now + t computed once for the whole
                // query.
                var nowPlusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, _params.RightArgument.ThresholdValue);
                // Example in day mode: today is day 20 and threshold 10, the helper gives day 30;
                // left dates up to day 29 remain, which includes every past date.
                query = query
                    .Where(x => (x.AttributeValues.Any(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId) || leftAttribute.SystemAttributeCode != null)
                        && (_params.RightArgument.TimeUnit == "day"
                            ? ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                ? x.PurchaseDate 
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate 
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired 
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate 
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate 
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate 
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate 
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate 
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate 
                                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate 
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue
                            )).Date 
                            : ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                ? x.PurchaseDate 
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate 
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired 
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate 
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate 
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate 
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate 
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate 
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate 
                                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate 
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue
                            ))) < nowPlusTimeShift);
            }
            else if (_params.LeftArgument.LeftSubstractionAttributeDateTimeNow)
            {
                // Needs the right attribute from the row; with both sides as the current time
                // nothing is filtered.
                if (_params.LeftArgument.RightSubstractionAttributeId != null)
                {
                    // now - right < t is the same as right > now - t, so the threshold is negated
                    // here and the comparison below is >.
                    var nowMinusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, _params.RightArgument.ThresholdValue * -1);
                    // Example in day mode: today is day 20 and threshold 3, the helper gives day
                    // 17; right on day 18 (gap 2) remains, while right on day 17 (gap 3) does not,
                    // since 17 > 17 is false.
                    query = query
                        .Where(x => (x.AttributeValues.Any(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId) || rightAttribute.SystemAttributeCode != null)
                            && (_params.RightArgument.TimeUnit == "day"
                                ? ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate 
                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                            ? x.ManufactureDate 
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                                ? x.WarrantyExpired 
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                    ? x.ExpiryDate
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                        ? x.SupportDate 
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                            ? x.NextReviewDate 
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                                ? x.LastReviewDate 
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                    ? x.LastSeenDate 
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                        ? x.ReceiptConfirmationDate 
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                            ? x.ReturnConfirmationDate 
                                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                                ? x.LoanEndDate 
                                                                                : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue
                                )).Date 
                                : ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate 
                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                            ? x.ManufactureDate 
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                                ? x.WarrantyExpired 
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                    ? x.ExpiryDate
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                        ? x.SupportDate 
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                            ? x.NextReviewDate 
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                                ? x.LastReviewDate 
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                    ? x.LastSeenDate 
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                        ? x.ReceiptConfirmationDate 
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                            ? x.ReturnConfirmationDate 
                                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                                ? x.LoanEndDate 
                                                                                : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue))) 
                                > nowMinusTimeShift);
                }
            }
            
            // Returns the input query when no layout matched.
            return query;
        }

        /// <summary>
        /// Keeps rows where left minus right is greater than the threshold; it serves "&gt;" on the
        /// true path and "&lt;=" on the false path. With the current time on the left, the
        /// comparison turns into &lt; on the right value.
        /// </summary>
        private IQueryable<AssetEF> GetDateDifferenceGreaterConditionQuery(
            IQueryable<AssetEF> query,
            DateDifferenceConditionParams _params,
            AttributeDefinition? leftAttribute,
            AttributeDefinition? rightAttribute)
        {
            // Both sides come from the row, each with its own presence check.
            if (_params.LeftArgument.LeftSubstractionAttributeId != null
                && _params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // left - right > t becomes left > right + t. Example in hour mode: right 12:05
                // with threshold 2 gives 14:05; a left of 14:37 remains and a left of 14:05 does
                // not. With threshold -2 in day mode, rows remain whose left date is at most one
                // day before the right date, or later.
                query = query
                    .Where(x => (x.AttributeValues.Any(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId) || leftAttribute.SystemAttributeCode != null)
                        && (x.AttributeValues.Any(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId) || rightAttribute.SystemAttributeCode != null)
                        && (_params.RightArgument.TimeUnit == "day"
                            ? ((DateTime)( leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                ? x.PurchaseDate 
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                    ? x.ManufactureDate 
                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                        ? x.WarrantyExpired 
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                            ? x.ExpiryDate 
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                ? x.SupportDate 
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                    ? x.NextReviewDate 
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                        ? x.LastReviewDate 
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                            ? x.LastSeenDate 
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                ? x.ReceiptConfirmationDate 
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                    ? x.ReturnConfirmationDate 
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                        ? x.LoanEndDate 
                                                                        : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue
                            )).Date 
                                > ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate 
                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate 
                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired 
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate 
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate 
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate 
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate 
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate 
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate 
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate 
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate 
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue))
                                        .Date.AddDays(_params.RightArgument.ThresholdValue)
                            : _params.RightArgument.TimeUnit == "hour"
                                ? ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate 
                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate 
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired 
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate 
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate 
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate 
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate 
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate 
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate 
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate 
                                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate 
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue))
                                        > ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                            ? x.PurchaseDate 
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                                ? x.ManufactureDate 
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                                    ? x.WarrantyExpired 
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                        ? x.ExpiryDate 
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                            ? x.SupportDate 
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                                ? x.NextReviewDate 
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                                    ? x.LastReviewDate 
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                        ? x.LastSeenDate 
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                            ? x.ReceiptConfirmationDate 
                                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                                ? x.ReturnConfirmationDate 
                                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                                    ? x.LoanEndDate 
                                                                                    : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue))
                                            .AddHours(_params.RightArgument.ThresholdValue)
                                : ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate 
                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate 
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired 
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate 
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate 
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate 
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate 
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate 
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate 
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate 
                                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate 
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue))
                                    > ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                        ? x.PurchaseDate 
                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                            ? x.ManufactureDate 
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                                ? x.WarrantyExpired 
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                    ? x.ExpiryDate 
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                        ? x.SupportDate 
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                            ? x.NextReviewDate 
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                                ? x.LastReviewDate 
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                    ? x.LastSeenDate 
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                        ? x.ReceiptConfirmationDate 
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                            ? x.ReturnConfirmationDate 
                                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                                ? x.LoanEndDate 
                                                                                : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue))
                                        .AddMinutes(_params.RightArgument.ThresholdValue)
                        ));
            }
            else if (_params.LeftArgument.LeftSubstractionAttributeId != null
                && _params.LeftArgument.RightSubstractionAttributeDateTimeNow)
            {
                // left - now > t becomes left > now + t. In day mode the helper's midnight value
                // lines up with the Date applied to the row value.
                var nowPlusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, _params.RightArgument.ThresholdValue);
                // Example in day mode: today is day 20 and threshold 30, the helper gives day 50,
                // and only rows whose left date is after day 50 remain. With threshold 0 this
                // keeps left dates from tomorrow on.
                query = query
                    .Where(x => (x.AttributeValues.Any(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId) || leftAttribute.SystemAttributeCode != null)
                        && (_params.RightArgument.TimeUnit == "day"
                            ? ((DateTime)( leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                ? x.PurchaseDate 
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate 
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired 
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate 
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate 
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate 
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate 
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate 
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate 
                                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate 
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue
                            )).Date 
                            : ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                ? x.PurchaseDate 
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate 
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired 
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate 
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate 
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate 
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate 
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate 
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate 
                                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate 
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue
                            ))) > nowPlusTimeShift);
            }
            else if (_params.LeftArgument.LeftSubstractionAttributeDateTimeNow)
            {
                // Needs the right attribute from the row; otherwise the query passes through
                // unfiltered.
                if (_params.LeftArgument.RightSubstractionAttributeId != null)
                {
                    // now - right > t is rewritten as right < now - t, so the threshold is negated
                    // here.
                    var nowMinusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, _params.RightArgument.ThresholdValue * -1);
                    // Example in hour mode: now 15:20 with threshold 24 gives 15:20 on the
                    // previous day; right values earlier than that remain, meaning values more
                    // than 24 hours old.
                    query = query
                        .Where(x => (x.AttributeValues.Any(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId) || rightAttribute.SystemAttributeCode != null)
                            && (_params.RightArgument.TimeUnit == "day"
                                ? ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate 
                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                            ? x.ManufactureDate 
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                                ? x.WarrantyExpired 
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                    ? x.ExpiryDate
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                        ? x.SupportDate 
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                            ? x.NextReviewDate 
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                                ? x.LastReviewDate 
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                    ? x.LastSeenDate 
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                        ? x.ReceiptConfirmationDate 
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                            ? x.ReturnConfirmationDate 
                                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                                ? x.LoanEndDate 
                                                                                : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue
                                )).Date 
                                : ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate 
                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                            ? x.ManufactureDate 
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                                ? x.WarrantyExpired 
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                    ? x.ExpiryDate
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                        ? x.SupportDate 
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                            ? x.NextReviewDate 
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                                ? x.LastReviewDate 
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                    ? x.LastSeenDate 
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                        ? x.ReceiptConfirmationDate 
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                            ? x.ReturnConfirmationDate 
                                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                                ? x.LoanEndDate 
                                                                                : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue))) 
                                < nowMinusTimeShift);
                }
            }
            
            // Returns the input query when no layout matched.
            return query;
        }

        /// <summary>
        /// Keeps rows where left minus right is at most the threshold; it serves "&lt;=" on the
        /// true path and "&gt;" on the false path. It uses the same expressions as the greater
        /// builder with the comparison inverted, which is what lets the two split the rows that
        /// pass the presence checks.
        /// </summary>
        private IQueryable<AssetEF> GetDateDifferenceLessOrEqualConditionQuery(
            IQueryable<AssetEF> query,
            DateDifferenceConditionParams _params,
            AttributeDefinition? leftAttribute,
            AttributeDefinition? rightAttribute)
        {
            // Both sides come from the row, each with its own presence check.
            if (_params.LeftArgument.LeftSubstractionAttributeId != null
                && _params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // left - right <= t becomes left <= right + t. Example in day mode: right on day 3
                // with threshold 4 gives day 7; a left on day 7 now remains, unlike in the less
                // builder.
                query = query
                    .Where(x => (x.AttributeValues.Any(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId) || leftAttribute.SystemAttributeCode != null)
                        && (x.AttributeValues.Any(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId) || rightAttribute.SystemAttributeCode != null)
                        && (_params.RightArgument.TimeUnit == "day"
                            ? ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                ? x.PurchaseDate 
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                    ? x.ManufactureDate 
                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                        ? x.WarrantyExpired 
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                            ? x.ExpiryDate 
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                ? x.SupportDate 
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                    ? x.NextReviewDate 
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                        ? x.LastReviewDate 
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                            ? x.LastSeenDate 
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                ? x.ReceiptConfirmationDate 
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                    ? x.ReturnConfirmationDate 
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                        ? x.LoanEndDate 
                                                                        : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue
                            )).Date 
                                <= ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate 
                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate 
                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired 
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate 
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate 
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate 
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate 
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate 
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate 
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate 
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate 
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue))
                                        .Date.AddDays(_params.RightArgument.ThresholdValue)
                            : _params.RightArgument.TimeUnit == "hour"
                                ? ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate 
                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate 
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired 
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate 
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate 
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate 
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate 
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate 
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate 
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate 
                                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate 
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue))
                                        <= ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                            ? x.PurchaseDate 
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                                ? x.ManufactureDate 
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                                    ? x.WarrantyExpired 
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                        ? x.ExpiryDate 
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                            ? x.SupportDate 
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                                ? x.NextReviewDate 
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                                    ? x.LastReviewDate 
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                        ? x.LastSeenDate 
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                            ? x.ReceiptConfirmationDate 
                                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                                ? x.ReturnConfirmationDate 
                                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                                    ? x.LoanEndDate 
                                                                                    : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue))
                                            .AddHours(_params.RightArgument.ThresholdValue)
                                : ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate 
                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate 
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired 
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate 
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate 
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate 
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate 
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate 
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate 
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate 
                                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate 
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue))
                                    <= ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                        ? x.PurchaseDate 
                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                            ? x.ManufactureDate 
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                                ? x.WarrantyExpired 
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                    ? x.ExpiryDate 
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                        ? x.SupportDate 
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                            ? x.NextReviewDate 
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                                ? x.LastReviewDate 
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                    ? x.LastSeenDate 
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                        ? x.ReceiptConfirmationDate 
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                            ? x.ReturnConfirmationDate 
                                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                                ? x.LoanEndDate 
                                                                                : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue))
                                        .AddMinutes(_params.RightArgument.ThresholdValue)
                        ));
            }
            else if (_params.LeftArgument.LeftSubstractionAttributeId != null
                && _params.LeftArgument.RightSubstractionAttributeDateTimeNow)
            {
                // left - now <= t becomes left <= now + t, fixed once for the query.
                var nowPlusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, _params.RightArgument.ThresholdValue);
                // Example in minute mode: now 10:00 with threshold 15 gives 10:15; left values up
                // to and including that instant remain, which covers everything already past.
                query = query
                    .Where(x => (x.AttributeValues.Any(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId) || leftAttribute.SystemAttributeCode != null)
                        && (_params.RightArgument.TimeUnit == "day"
                            ? ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                ? x.PurchaseDate 
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate 
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired 
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate 
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate 
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate 
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate 
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate 
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate 
                                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate 
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue
                            )).Date 
                            : ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                ? x.PurchaseDate 
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate 
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired 
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate 
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate 
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate 
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate 
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate 
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate 
                                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate 
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue
                            ))) <= nowPlusTimeShift);
            }
            else if (_params.LeftArgument.LeftSubstractionAttributeDateTimeNow)
            {
                // Needs the right attribute from the row; with both sides as the current time
                // nothing is filtered.
                if (_params.LeftArgument.RightSubstractionAttributeId != null)
                {
                    // now - right <= t becomes right >= now - t, hence the negated threshold.
                    var nowMinusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, _params.RightArgument.ThresholdValue * -1);
                    // Example in day mode: today is day 20 and threshold 3, the helper gives day
                    // 17; right on day 17 (gap 3) remains, as does anything later, while day 16
                    // (gap 4) is dropped.
                    query = query
                        .Where(x => (x.AttributeValues.Any(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId) || rightAttribute.SystemAttributeCode != null)
                            && (_params.RightArgument.TimeUnit == "day"
                                ? ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate 
                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                            ? x.ManufactureDate 
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                                ? x.WarrantyExpired 
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                    ? x.ExpiryDate
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                        ? x.SupportDate 
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                            ? x.NextReviewDate 
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                                ? x.LastReviewDate 
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                    ? x.LastSeenDate 
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                        ? x.ReceiptConfirmationDate 
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                            ? x.ReturnConfirmationDate 
                                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                                ? x.LoanEndDate 
                                                                                : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue
                                )).Date 
                                : ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate 
                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                            ? x.ManufactureDate 
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                                ? x.WarrantyExpired 
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                    ? x.ExpiryDate
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                        ? x.SupportDate 
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                            ? x.NextReviewDate 
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                                ? x.LastReviewDate 
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                    ? x.LastSeenDate 
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                        ? x.ReceiptConfirmationDate 
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                            ? x.ReturnConfirmationDate 
                                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                                ? x.LoanEndDate 
                                                                                : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue))) 
                                >= nowMinusTimeShift);
                }
            }
                
            // Returns the input query when no layout matched.
            return query;
        }

        /// <summary>
        /// Keeps rows where left minus right is at least the threshold; it serves "&gt;=" on the
        /// true path and "&lt;" on the false path. Its expressions match the less builder with the
        /// comparison inverted, and the current-time-on-the-left layout again flips the comparison
        /// to &lt;= on the right value.
        /// </summary>
        private IQueryable<AssetEF> GetDateDifferenceGreaterOrEqualConditionQuery(
            IQueryable<AssetEF> query,
            DateDifferenceConditionParams _params,
            AttributeDefinition? leftAttribute,
            AttributeDefinition? rightAttribute)
        {
            // Both sides come from the row, each with its own presence check.
            if (_params.LeftArgument.LeftSubstractionAttributeId != null
                && _params.LeftArgument.RightSubstractionAttributeId != null)
            {
                // left - right >= t becomes left >= right + t. Example in minute mode: right 09:00
                // with threshold 30 gives 09:30, and a left of exactly 09:30:00 remains.
                query = query
                    .Where(x => (x.AttributeValues.Any(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId) || leftAttribute.SystemAttributeCode != null)
                        && (x.AttributeValues.Any(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId) || rightAttribute.SystemAttributeCode != null)
                        && (_params.RightArgument.TimeUnit == "day"
                            ? ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                ? x.PurchaseDate 
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                    ? x.ManufactureDate 
                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                        ? x.WarrantyExpired 
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                            ? x.ExpiryDate 
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                ? x.SupportDate 
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                    ? x.NextReviewDate 
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                        ? x.LastReviewDate 
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                            ? x.LastSeenDate 
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                ? x.ReceiptConfirmationDate 
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                    ? x.ReturnConfirmationDate 
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                        ? x.LoanEndDate 
                                                                        : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue
                            )).Date 
                                >= ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate 
                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate 
                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired 
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate 
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate 
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate 
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate 
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate 
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate 
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate 
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate 
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue))
                                        .Date.AddDays(_params.RightArgument.ThresholdValue)
                            : _params.RightArgument.TimeUnit == "hour"
                                ? ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate 
                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate 
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired 
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate 
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate 
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate 
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate 
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate 
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate 
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate 
                                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate 
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue))
                                        >= ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                            ? x.PurchaseDate 
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                                ? x.ManufactureDate 
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                                    ? x.WarrantyExpired 
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                        ? x.ExpiryDate 
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                            ? x.SupportDate 
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                                ? x.NextReviewDate 
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                                    ? x.LastReviewDate 
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                        ? x.LastSeenDate 
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                            ? x.ReceiptConfirmationDate 
                                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                                ? x.ReturnConfirmationDate 
                                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                                    ? x.LoanEndDate 
                                                                                    : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue))
                                            .AddHours(_params.RightArgument.ThresholdValue)
                                : ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate 
                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate 
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired 
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate 
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate 
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate 
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate 
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate 
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate 
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate 
                                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate 
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue))
                                    >= ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                        ? x.PurchaseDate 
                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                            ? x.ManufactureDate 
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                                ? x.WarrantyExpired 
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                    ? x.ExpiryDate 
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                        ? x.SupportDate 
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                            ? x.NextReviewDate 
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                                ? x.LastReviewDate 
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                    ? x.LastSeenDate 
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                        ? x.ReceiptConfirmationDate 
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                            ? x.ReturnConfirmationDate 
                                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                                ? x.LoanEndDate 
                                                                                : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue))
                                        .AddMinutes(_params.RightArgument.ThresholdValue)
                        ));
            }
            else if (_params.LeftArgument.LeftSubstractionAttributeId != null
                && _params.LeftArgument.RightSubstractionAttributeDateTimeNow)
            {
                // left - now >= t becomes left >= now + t, fixed once for the query.
                var nowPlusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, _params.RightArgument.ThresholdValue);
                // Example in day mode: today is day 20 and threshold 7, the helper gives day 27;
                // left dates from day 27 on remain, so an asset whose date is a week or more ahead
                // is kept.
                query = query
                    .Where(x => (x.AttributeValues.Any(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId) || leftAttribute.SystemAttributeCode != null)
                        && (_params.RightArgument.TimeUnit == "day"
                            ? ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                ? x.PurchaseDate 
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate 
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired 
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate 
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate 
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate 
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate 
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate 
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate 
                                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate 
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue
                            )).Date 
                            : ((DateTime)(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                ? x.PurchaseDate 
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                        ? x.ManufactureDate 
                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                            ? x.WarrantyExpired 
                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                ? x.ExpiryDate
                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                    ? x.SupportDate 
                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                        ? x.NextReviewDate 
                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                            ? x.LastReviewDate 
                                                            : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                ? x.LastSeenDate 
                                                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                    ? x.ReceiptConfirmationDate 
                                                                    : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                        ? x.ReturnConfirmationDate 
                                                                        : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                            ? x.LoanEndDate 
                                                                            : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.LeftSubstractionAttributeId).DateTimeValue
                            ))) >= nowPlusTimeShift);
            }
            else if (_params.LeftArgument.LeftSubstractionAttributeDateTimeNow)
            {
                // Needs the right attribute from the row; with both sides as the current time
                // nothing is filtered.
                if (_params.LeftArgument.RightSubstractionAttributeId != null)
                {
                    // now - right >= t becomes right <= now - t, hence the negated threshold.
                    var nowMinusTimeShift = RoundUpDateTimeAndAddValue(DateTime.UtcNow, _params.RightArgument.TimeUnit, _params.RightArgument.ThresholdValue * -1);
                    // Example in day mode: today is day 40 and threshold 30, the helper gives day
                    // 10; right dates on day 10 or earlier remain, meaning 30 or more calendar
                    // days ago.
                    query = query
                        .Where(x => (x.AttributeValues.Any(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId) || rightAttribute.SystemAttributeCode != null)
                            && (_params.RightArgument.TimeUnit == "day"
                                ? ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate 
                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                            ? x.ManufactureDate 
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                                ? x.WarrantyExpired 
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                    ? x.ExpiryDate
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                        ? x.SupportDate 
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                            ? x.NextReviewDate 
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                                ? x.LastReviewDate 
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                    ? x.LastSeenDate 
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                        ? x.ReceiptConfirmationDate 
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                            ? x.ReturnConfirmationDate 
                                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                                ? x.LoanEndDate 
                                                                                : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue
                                )).Date 
                                : ((DateTime)(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate
                                    ? x.PurchaseDate 
                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate
                                            ? x.ManufactureDate 
                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired
                                                ? x.WarrantyExpired 
                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate
                                                    ? x.ExpiryDate
                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate
                                                        ? x.SupportDate 
                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate
                                                            ? x.NextReviewDate 
                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate
                                                                ? x.LastReviewDate 
                                                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate
                                                                    ? x.LastSeenDate 
                                                                    : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate
                                                                        ? x.ReceiptConfirmationDate 
                                                                        : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate
                                                                            ? x.ReturnConfirmationDate 
                                                                            : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate
                                                                                ? x.LoanEndDate 
                                                                                : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == (Guid)_params.LeftArgument.RightSubstractionAttributeId).DateTimeValue))) 
                                    <= nowMinusTimeShift);
                }
            }

            // Returns the input query when no layout matched.
            return query;
        }

        /// <summary>
        /// Reads one side's date for the loaded asset, the in-memory counterpart of the conditional
        /// chains in the query builders. A definition with a system code reads the matching asset
        /// property; one without reads the first attribute value row whose AttributeId equals the
        /// id. Returns null when that property or value is unset, when no value row matches, or
        /// when the system code is not one of the eleven date codes checked here, and each null
        /// makes CheckCondition return false.
        /// </summary>
        private DateTime? GetAttributeValue(Guid id)
        {
            // The list must be non-null and contain the id, because the definition found here is
            // read on the next line; the first of any duplicates is used.
            var att = attributes.Where(x => x.Id == id).FirstOrDefault();
            // A system code means the date is a fixed property of the asset rather than an
            // attribute value row.
            if (att.SystemAttributeCode != null)
            {
                // Each code maps to one property, and a definition carries a single code, so the
                // order of these checks does not change the result.
                if (att.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired)
                    return asset.WarrantyExpired;
                if (att.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate)
                    return asset.ExpiryDate;
                if (att.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate)
                    return asset.PurchaseDate;
                if (att.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate)
                    return asset.ManufactureDate;
                if (att.SystemAttributeCode == SystemAttributeCode.AssetSupportDate)
                    return asset.SupportDate;
                if (att.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate)
                    return asset.NextReviewDate;
                if (att.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate)
                    return asset.LastReviewDate;
                if (att.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate)
                    return asset.LastSeenDate;
                if (att.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate)
                    return asset.ReceiptConfirmationDate;
                if (att.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate)
                    return asset.ReturnConfirmationDate;
                if (att.SystemAttributeCode == SystemAttributeCode.AssetLoanEndDate)
                    return asset.LoanEndDate;
            }
            else
            {
                // The null-conditional access makes a missing value row yield null instead of
                // throwing. If several rows share the id, the first in the collection's order is
                // used.
                return asset.AttributeValues.Where(x => x.AttributeId == id).FirstOrDefault()?.DateTimeValue;
            }

            // Reached only for a system code outside the eleven listed, giving null and so a false
            // condition.
            return null;
        }

        /// <summary>
        /// Builds the fixed instant the current-time query layouts compare against: the given time
        /// moved by the value in the chosen unit, where callers pass the threshold or its negation.
        /// Only day mode rounds, down to midnight, which lines up with the Date applied to row
        /// values; hour and minute modes keep the full time, fractions of a second included.
        /// </summary>
        private DateTime RoundUpDateTimeAndAddValue(DateTime dateTime, string timeUnit, int value)
        {
            // Unit text is matched case-sensitively, and any text other than "day" and "hour" is
            // handled as minutes, as in CheckCondition.
            switch (timeUnit)
            {
                case "day":
                    // Example: 15:20 on day 20 with value -3 gives 00:00 on day 17.
                    return dateTime.Date.AddDays(value);
                case "hour":
                    // Example: 15:20:30.5 with value 2 gives 17:20:30.5, with no rounding.
                    return dateTime.AddHours(value);
                default:
                    // Example: 15:20 with value -45 gives 14:35. A value that pushes the result
                    // outside the DateTime range makes AddMinutes throw
                    // ArgumentOutOfRangeException, as AddDays and AddHours do above.
                    return dateTime.AddMinutes(value);
            }
        }
    }
}
