/*
 * Maps the first letter of a printable's ProcessStatus field to a template target. The CII check
 * then picks between the two variants for that letter.
 */
using System;
using System.Collections.Generic;
using BEHRxGenerator.Templates;
using EnumerableFixer;

namespace BEHRxGenerator
{
    public class ProcessStatusPrintableTargetAutoDetector : IPrintableTargetAutoDetector
	{
        private const string PROCESS_STATUS_FIELD_ID = "ProcessStatus";

        /// <summary>
        /// Keys are matched case-sensitively. "E" gives a printed target, and "P" and "Q" share the
        /// signature target chosen by the DEA PIN rule.
        /// </summary>
        private static readonly Dictionary<string, Func<IPrintable, Target?>> StatusMap =
            new Dictionary<string, Func<IPrintable, Target?>>
            {
                {"E", p => p.IsCii() ? Target.ForPrintedAndSigned : Target.ForPrinted},
                {"P", GetOrderForSignatureTarget},
                {"Q", GetOrderForSignatureTarget}
            };

        public Target? Detect(IPrintable printable)
        {
            IFieldInstance processStatusField = printable[PROCESS_STATUS_FIELD_ID];

            // The status letter selects a function that is then applied to the printable. p =>
            // null is passed for a letter with no entry, which yields no target.
            return StatusMap.GetOrDefault(GetProcessStatus(processStatusField), p => null)(printable);
        }

        private static string GetProcessStatus(IFieldInstance field)
        {
            // A missing or empty field gives an empty string, which has no map entry. Otherwise
            // only the first character counts; for example, "Pending" gives "P".
            if (field == null || string.IsNullOrEmpty(field.Text)) return String.Empty;

            return field.Text.Substring(0, 1);
        }

        private static Target? GetOrderForSignatureTarget(IPrintable p)
        {
            return p.IsCii() ? Target.ForSignatureWithDeaPin : Target.ForSignatureWithoutDeaPin;
        }
	}
}
