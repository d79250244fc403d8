using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace EvviMex
{
    /// <summary>
    /// Builds the reference link of an INFOBUTTON event. The event text is "^"-separated pieces, each
    /// "TAG=value" (Keys.Tags) or the bare flag NOTIFYINFOCLOSE, e.g.
    /// "NOTIFYINFOCLOSE^TYPE=ICD^CODE=E11.65^NAME=Type 2 diabetes^SYSTEM=ED_BUTTON". SYSTEM picks the
    /// service (Keys.GetService); the link is a context-aware knowledge request to it
    /// (Keys.MainSearchCriteriaStrings).
    /// </summary>
    public class URLBuilder
    {
        /// <summary>Where each service takes its requests.</summary>
        private static readonly Dictionary<string, string> ServiceUrls = new Dictionary<string, string>
        {
            { Keys.Services.MEDLINEPLUS, "https://connect.medlineplus.gov/application" },
            { Keys.Services.CLINICALKEY, "https://www.clinicalkey.com/infobutton" },
        };

        private readonly Dictionary<string, string> tags = new Dictionary<string, string>();
        private readonly string siteId, userId;

        public string Type { get; private set; }
        public string Code { get; private set; }
        public string Name { get; private set; }
        public string TraceLogText { get; private set; }
        public bool NotifyInfoClose { get; private set; }
        public bool IsLab { get; private set; }

        public URLBuilder(string stub, string site, string user)
        {
            foreach (string piece in stub.Split('^'))
            {
                int eq = piece.IndexOf('=');
                if (eq < 0)
                    tags[piece.Trim().ToUpperInvariant()] = "";
                else
                    tags[piece.Substring(0, eq).Trim().ToUpperInvariant()] = piece.Substring(eq + 1).Trim();
            }
            siteId = site ?? "";
            userId = user ?? "";
            Type = Tag(Keys.Tags.TYPE).ToUpperInvariant();
            Code = Tag(Keys.Tags.CODE);
            Name = Tag(Keys.Tags.NAME, Tag(Keys.Tags.TEXT));
            NotifyInfoClose = tags.ContainsKey(Keys.Tags.NOTIFYINFOCLOSE);
            IsLab = Type == Keys.Types.LAB;
        }

        private string Tag(string name, string deflt = "")
        {
            string value;
            return tags.TryGetValue(name, out value) && value != "" ? value : deflt;
        }

        /// <summary>
        /// The link for the event: "" when it has no code in a known code system (the caller then
        /// searches the web for Name), or when the service is the subscribed one (INFO_BUTTON) and
        /// accountNumbers holds no account for it.
        /// </summary>
        public string BuildURL(Dictionary<string, string> accountNumbers)
        {
            string system = Tag(Keys.Tags.SYSTEM, Keys.Systems.INFO_BUTTON).ToUpperInvariant();
            string service = Keys.GetService(system);
            string codeSystem = "", code = Code, account = "";
            List<string> query = new List<string>();

            switch (Type)
            {
                case Keys.Types.ICD:
                    if (Regex.IsMatch(code, Keys.RegexPatterns.ICD10)) codeSystem = Keys.MainSearchCriteriaStrings.ICD10;
                    else if (Regex.IsMatch(code, Keys.RegexPatterns.ICD9)) codeSystem = Keys.MainSearchCriteriaStrings.ICD9;
                    break;
                case Keys.Types.CPT:
                    codeSystem = Keys.MainSearchCriteriaStrings.CPT;
                    break;
                case Keys.Types.NDC:
                    codeSystem = Tag(Keys.Tags.RXCUI) != "" ? Keys.MainSearchCriteriaStrings.RXNORM : Keys.MainSearchCriteriaStrings.NDC;
                    code = Tag(Keys.Tags.RXCUI, Code);
                    break;
                case Keys.Types.LAB:
                    code = Tag(Keys.Tags.LOINC, Code);
                    codeSystem = Keys.MainSearchCriteriaStrings.LOINC;
                    break;
                case Keys.Types.SNOMED:
                    code = Tag(Keys.Tags.SNOMED, Code);
                    codeSystem = Keys.MainSearchCriteriaStrings.SNOMED;
                    break;
            }
            TraceLogText = String.Format("{0} {1} {2} {3}", service, Type, code, Name).Trim();

            if (service == Keys.Services.CLINICALKEY && !accountNumbers.TryGetValue(system, out account))
                return "";
            // A code is looked up only in a system it is read in; without one the name is searched.
            if (code == "" || codeSystem == "")
                return "";

            query.Add(codeSystem);
            query.Add(Keys.MainSearchCriteriaStrings.CODE + Uri.EscapeDataString(code));
            if (Name != "")
                query.Add(Keys.MainSearchCriteriaStrings.NAME + Uri.EscapeDataString(Name));
            query.Add(Keys.MainSearchCriteriaStrings.LANGUAGE + Keys.LangCodes(Tag(Keys.Tags.LANG).ToUpperInvariant()));
            // The subscribed service is told the account, the site and the user asking.
            if (service == Keys.Services.CLINICALKEY)
            {
                query.Add("holder.assignedEntity.n=" + Uri.EscapeDataString(account));
                query.Add("representedOrganization.id.root=" + Uri.EscapeDataString(siteId));
                query.Add("assignedAuthorizedPerson.id.root=" + Uri.EscapeDataString(userId));
            }

            return ServiceUrls[service] + "?" + String.Join("&", query.ToArray());
        }
    }
}
