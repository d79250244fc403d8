using BEHRxGenerator.Printing;
using BEHRxGenerator.Templates;
using BEHRxGenerator.Templates.VC;
using SELNONEX;

namespace BEHRxGenerator.VC
{
    /// <summary>
    /// Logs each printed item on the server (BEHORX PRINT LOG): order ID, target code, printer,
    /// reason code and comment (empty when no reason).
    /// </summary>
    internal class RxPrintLog : IRxPrintLog
    {
        private readonly ICSS_Session _session;
        private readonly TargetToAbbreviationStringMapper _targetMapper = new TargetToAbbreviationStringMapper();

        public RxPrintLog(ICSS_Session session)
        {
            _session = session;
        }

        public void LogPrint(IPrintable printable, Target target, Printer printer, PrintReason reason)
        {
            var orderId = printable["OrderID"];
            _session.CallRPCStr("BEHORX PRINT LOG", orderId == null ? string.Empty : orderId.Text, _targetMapper.Map(target), printer.Name,
                reason == null ? string.Empty : reason.Item.Code, reason == null ? string.Empty : reason.Comment ?? string.Empty);
        }
    }
}
