/*
 * Wraps a UI Conditions object and builds condition sets from simple inputs. It builds XML text
 * and loads it into the inner object with LoadFromXML. One constructor makes a single equality,
 * one makes one condition per field/value pair, and one makes a bracketed list of values on one
 * field. ApplyAdditionalCondition then merges other sets into this one by editing bracket counts
 * and relationships in place. CommonConditions returns a new single-purpose set on every access.
 */
using SBO.UI.Collections;

namespace SBO.UI
{

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using SAPbouiCOM;

    /// <summary>
    /// Does not wrap type in SBO, encapsulates wrapping of functionality though
    /// </summary>
    public class B1Conditions
    {
        public B1Conditions()
        {
            this.InnerConditions = new SAPbouiCOM.Conditions();
        }

        /// <summary>
        /// Keeps the passed object by reference, so changes made through this wrapper also show up
        /// in the caller's Conditions.
        /// </summary>
        public B1Conditions(SAPbouiCOM.Conditions conditions)
        {
            this.InnerConditions = conditions;
        }

        /// <summary>
        /// Builds exactly one equality condition with no brackets and no relationship. A null field
        /// or value is turned into an empty string before escaping. For example ("CardType", "C")
        /// gives alias CardType, cond_value C, and the co_EQUAL operation.
        /// </summary>
        public B1Conditions(string @field, string value)
        {
            this.InnerConditions = new SAPbouiCOM.Conditions();
            var xml = new StringBuilder();
            xml.AppendFormat(@"<?xml version=""1.0"" encoding=""UTF-16""?>");
            xml.AppendFormat(@"<conditions> ");
            xml.AppendFormat(@"<condition alias=""{0}"" ", TransformIllegalXmlChars(field ?? string.Empty));
            xml.AppendFormat(@" bracket_close_num=""0"" ");
            xml.AppendFormat(@" bracket_open_num=""0"" ");
            xml.AppendFormat(@" compare_fields=""0"" ");
            xml.AppendFormat(@" compared_field_alias="""" ");
            xml.AppendFormat(@" cond_end_val="""" ");
            xml.AppendFormat(@" cond_value=""{0}"" ", TransformIllegalXmlChars(value ?? string.Empty));
            // The XML carries enum members as their integer values, not their names.
            xml.AppendFormat(@" operation=""{0}"" ", Convert.ToInt32(SAPbouiCOM.BoConditionOperation.co_EQUAL));
            xml.AppendFormat(@" relationship=""0"" ");
            xml.AppendFormat(@" use_result=""0""/>");
            xml.AppendFormat(@"</conditions>");

            this.InnerConditions.LoadFromXML(xml.ToString());
        }

        /// <summary>
        /// The string is loaded as given, with no escaping, so it must already be valid conditions
        /// XML.
        /// </summary>
        public B1Conditions(string xmlCondition)
        {
            this.InnerConditions = new SAPbouiCOM.Conditions();
            this.InnerConditions.LoadFromXML(xmlCondition);
        }

        /// <summary>
        /// Emits one equality condition per key, in the order the keys are enumerated. Keys and
        /// values are escaped, and these are not null-coalesced, so a null key or value would throw
        /// inside Replace.
        /// </summary>
        public B1Conditions(ConditionPairs conditionsPairs, bool allMustBeTrue)
        {
            this.InnerConditions = new SAPbouiCOM.Conditions();

            int i = 1;
            var xml = new StringBuilder();

            xml.AppendFormat(@"<?xml version=""1.0"" encoding=""UTF-16""?>");
            xml.AppendFormat(@"<conditions>");

            foreach (var key in conditionsPairs.Keys)
            {
                xml.AppendFormat(@"<condition alias=""{0}"" ", TransformIllegalXmlChars(key));
                xml.AppendFormat(@"    bracket_close_num=""0"" ");
                xml.AppendFormat(@"    bracket_open_num=""0"" ");
                xml.AppendFormat(@"    compare_fields=""0"" ");
                xml.AppendFormat(@"    compared_field_alias="""" ");
                xml.AppendFormat(@"    cond_end_val="""" ");
                xml.AppendFormat(@"    cond_value=""{0}"" ", TransformIllegalXmlChars(conditionsPairs[key]));
                xml.AppendFormat(@"    operation=""{0}"" ", Convert.ToInt32(SAPbouiCOM.BoConditionOperation.co_EQUAL));

                // Every condition except the last links to the next one with AND when
                // allMustBeTrue is set, and with OR otherwise. The last one gets relationship 0.
                // With two pairs, the first condition gets the AND or OR value and the second gets
                // 0.
                if (i != conditionsPairs.Count) 
                {
                    xml.AppendFormat(@"    relationship=""{0}"" ", allMustBeTrue ? Convert.ToInt32(SAPbouiCOM.BoConditionRelationship.cr_AND) : Convert.ToInt32(SAPbouiCOM.BoConditionRelationship.cr_OR));
                }
                else
                {
                    xml.AppendFormat(@"    relationship=""0"" ");
                }

                xml.AppendFormat(@"    use_result=""0""/>");

                i++;
            }

            xml.AppendFormat(@"</conditions>");

            var xmlString = xml.ToString();

            this.InnerConditions.LoadFromXML(xmlString);
        }

        /// <summary>
        /// The ints are copied into a list so that the target constructor can read Count. The
        /// values are always included, never excluded.
        /// </summary>
        public B1Conditions(string field, IEnumerable<int> values)
            : this(field, values.Select(x => x.ToString()).ToList(), B1ConditionExcludeInclude.IncludeCondition)
        {
        }

        /// <summary>
        /// Builds one condition per value on the same field, wrapped in a single pair of brackets.
        /// For example, field F with values 1, 2, 3 gives (F = 1 OR F = 2 OR F = 3). With
        /// ExcludeCondition it gives (F &lt;&gt; 1 AND F &lt;&gt; 2 AND F &lt;&gt; 3).
        /// </summary>
        public B1Conditions(string field, ICollection<string> values, B1ConditionExcludeInclude conditionExcludeInclude = B1ConditionExcludeInclude.IncludeCondition)
        {
            this.InnerConditions = new SAPbouiCOM.Conditions();
            int i = 1;
            var xml = new StringBuilder();

            xml.AppendFormat(@"<?xml version=""1.0"" encoding=""UTF-16""?>");
            xml.AppendFormat(@"<conditions>");

            foreach (var value in values)
            {
                xml.AppendFormat(@"<condition alias=""{0}"" ", TransformIllegalXmlChars(field));
                // The opening bracket goes on the first condition only. With a single value, that
                // same condition also gets the closing bracket.
                if (i == 1)
                {
                    xml.AppendFormat(@"    bracket_open_num=""1"" ");
                }
                else
                {
                    xml.AppendFormat(@"    bracket_open_num=""0"" ");
                }

                if (i == values.Count)
                {
                    xml.AppendFormat(@"    bracket_close_num=""1"" ");
                }
                else
                {
                    xml.AppendFormat(@"    bracket_close_num=""0"" ");
                }

                xml.AppendFormat(@"    compare_fields=""0"" ");
                xml.AppendFormat(@"    compared_field_alias="""" ");
                xml.AppendFormat(@"    cond_end_val="""" ");
                xml.AppendFormat(@"    cond_value=""{0}"" ", TransformIllegalXmlChars(value));
                // Exclude turns each test into not-equal joined by AND, so all values are ruled
                // out. Include keeps equality joined by OR, so any value matches.
                xml.AppendFormat(@"    operation=""{0}"" ", Convert.ToInt32(conditionExcludeInclude == B1ConditionExcludeInclude.ExcludeCondition ? SAPbouiCOM.BoConditionOperation.co_NOT_EQUAL : SAPbouiCOM.BoConditionOperation.co_EQUAL));

                if (i != values.Count)
                {
                    xml.AppendFormat(@"    relationship=""{0}"" ", Convert.ToInt32(conditionExcludeInclude == B1ConditionExcludeInclude.ExcludeCondition ? SAPbouiCOM.BoConditionRelationship.cr_AND : SAPbouiCOM.BoConditionRelationship.cr_OR));
                }
                else
                {
                    xml.AppendFormat(@"    relationship=""0"" ");
                }

                xml.AppendFormat(@"    use_result=""0""/>");

                i++;
            }

            xml.AppendFormat(@"</conditions>");

            // An empty values collection yields an empty conditions element, so Count is 0.
            this.InnerConditions.LoadFromXML(xml.ToString());
        }

        ~B1Conditions()
        {
            InnerConditions = null;
            GC.Collect();
        }

        public Conditions InnerConditions { get; private set; }

        /// <summary>
        /// The index is passed straight to Item. ApplyAdditionalCondition reads this with
        /// zero-based indexes.
        /// </summary>
        public Condition this[int index]
        {
            get
            {
                return this.InnerConditions.Item(index);
            }
        }

        public int Count
        {
            get
            {
                return this.InnerConditions.Count;
            }
        }

        public string GetAsXml()
        {
            return this.InnerConditions.GetAsXML();
        }

        public Condition Add()
        {
            return this.InnerConditions.Add();
        }

        /// <summary>
        /// Mutates this instance and returns it for chaining. The existing conditions get one extra
        /// bracket pair, the new ones are copied in with their own extra pair, and the two groups
        /// are joined. For example, existing A plus added B, C with cr_AND gives (A) AND (B C).
        /// </summary>
        public B1Conditions ApplyAdditionalCondition(B1Conditions additionalCondition, BoConditionRelationship relationshipToPreviousCondition)
        {
            // A null or empty addition leaves this set untouched, and no brackets are added.
            if (additionalCondition == null || additionalCondition.Count == 0)
            {
                return this;
            }

            //  Add potential brackets
            if (this.InnerConditions.Count > 0)
            {
                // The existing group is wrapped by raising the open count on its first condition
                // and the close count on its last.
                var firstPreviousCondition = this.InnerConditions.Item(0);
                firstPreviousCondition.BracketOpenNum = firstPreviousCondition.BracketOpenNum + 1;
                var lastPreviousCondition = this.InnerConditions.Item(this.InnerConditions.Count - 1);
                lastPreviousCondition.BracketCloseNum = lastPreviousCondition.BracketCloseNum + 1;
                // The join operator is set on the last existing condition. When this set is empty,
                // this branch is skipped and the relationship argument has no effect.
                lastPreviousCondition.Relationship = relationshipToPreviousCondition;
            }

            // The counter is one-based, and i - 1 indexes the source condition.
            for (int i = 1; i <= additionalCondition.Count; i++)
            {
                //  Add new condition
                var newCondition = this.InnerConditions.Add();

                //  Copy values
                var additionalInnerCondition = additionalCondition[i - 1];
                newCondition.Alias = additionalInnerCondition.Alias;
                newCondition.BracketOpenNum = additionalInnerCondition.BracketOpenNum;
                newCondition.BracketCloseNum = additionalInnerCondition.BracketCloseNum;
                newCondition.CompareFields = additionalInnerCondition.CompareFields;
                newCondition.ComparedAlias = additionalInnerCondition.ComparedAlias;
                newCondition.CondEndVal = additionalInnerCondition.CondEndVal;
                newCondition.CondVal = additionalInnerCondition.CondVal;
                newCondition.Operation = additionalInnerCondition.Operation;
                // Relationships are copied as they are, so the added group's last condition keeps
                // whatever link it had. The constructors here set that link to 0.
                newCondition.Relationship = additionalInnerCondition.Relationship;
                newCondition.UseResult = additionalInnerCondition.UseResult;

                //  Wrap the added conditions in an extra pair of brackets
                if (i == 1)
                {
                    newCondition.BracketOpenNum = newCondition.BracketOpenNum + 1;
                }

                if (i == additionalCondition.InnerConditions.Count)
                {
                    newCondition.BracketCloseNum = newCondition.BracketCloseNum + 1;
                }
            }

            // The same instance is returned, so calls can be chained.
            return this;
        }

        /// <summary>
        /// Each entry re-wraps everything gathered so far, so the nesting grows. A, then B with
        /// op1, then C with op2 gives ((A) op1 (B)) op2 (C). Entries are applied in the
        /// dictionary's enumeration order.
        /// </summary>
        public B1Conditions ApplyAdditionalConditions(IDictionary<B1Conditions, BoConditionRelationship> conditionsAndRelationships)
        {
            foreach (var conditionAndRelationship in conditionsAndRelationships)
            {
                this.ApplyAdditionalCondition(conditionAndRelationship.Key, conditionAndRelationship.Value);
            }

            return this;
        }

        /// <summary>
        /// Joins every condition with the same relationship, nesting in the same way as the
        /// dictionary overload.
        /// </summary>
        public B1Conditions ApplyAdditionalConditions(ICollection<B1Conditions> conditions, BoConditionRelationship relationship)
        {
            foreach (var condition in conditions)
            {
                this.ApplyAdditionalCondition(condition, relationship);
            }

            return this;
        }

        public void LoadFromXml(string xmlStr)
        {
            InnerConditions.LoadFromXML(xmlStr);
        }

        /// <summary>
        /// Special characters are first turned into a "$AND$" placeholder plus the entity name, and
        /// the real ampersand goes in only at the end. This keeps the entities already made from
        /// being escaped twice. For example, a&lt;b&amp;c becomes a$AND$lt;b$AND$amp;c and then
        /// a&amp;lt;b&amp;amp;c.
        /// </summary>
        private static string TransformIllegalXmlChars(string data)
        {
            return data.Replace("<", "$AND$lt;")
                .Replace(">", "$AND$gt;")
                .Replace("'", "$AND$apos;")
                .Replace("\"", "$AND$quot;")
                .Replace("&", "$AND$amp;")
                .Replace("$AND$", "&");
        }

        /// <summary>
        /// Each property builds a new B1Conditions on every read. Mutating one of them through
        /// ApplyAdditionalCondition therefore never changes what later reads return.
        /// </summary>
        public struct CommonConditions
        {
            public static B1Conditions BpOnlyCustomers
            {
                get
                {
                    return new B1Conditions("CardType", "C");
                }
            }

            public static B1Conditions OpenDocuments
            {
                get
                {
                    return new B1Conditions("DocStatus", "O");
                }
            }

            public static B1Conditions BpOnlySuppliers
            {
                get
                {
                    return new B1Conditions("CardType", "S");
                }
            }

            public static B1Conditions BpOnlyLeads
            {
                get
                {
                    return new B1Conditions("CardType", "L");
                }
            }

            public static B1Conditions BpOnlyCustomersAndLeads
            {
                get
                {
                    // allMustBeTrue is false, so the two card-type tests are joined by OR.
                    return new B1Conditions(new ConditionPairs{
                        {"CardType", "L"},
                        {"cardType", "C"}}, false);
                }
            }

            public static B1Conditions BpOnlyCustomersAndSuppliers
            {
                get
                {
                    return new B1Conditions(new ConditionPairs{
                        {"CardType", "S"},
                        {"cardType", "C"}}, false);
                }
            }

            public static B1Conditions Accounts
            {
                get
                {
                    return new B1Conditions("Postable", "Y");
                }
            }

            public static B1Conditions AccountHeaders
            {
                get
                {
                    return new B1Conditions("Postable", "N");
                }
            }

            public static B1Conditions ItemsSales
            {
                get
                {
                    return new B1Conditions("SellItem", "Y");
                }
            }

            public static B1Conditions ItemsPurchase
            {
                get
                {
                    return new B1Conditions("PrchseItem", "Y");
                }
            }

            public static B1Conditions ItemsInventory
            {
                get
                {
                    return new B1Conditions("InvntItem", "Y");
                }
            }


            public static B1Conditions ProjectsActive
            {
                get
                {
                    return new B1Conditions("Active", "Y");
                }
            }
        }
    }
}
