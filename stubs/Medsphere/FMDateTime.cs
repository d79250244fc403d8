// STAND-IN: the Medsphere.FMDateTime library (FileMan date/time parsing and formatting) and its
// session-bound part Medsphere.FMDateTime.VC. FileMan dates are read and written by the
// framework's own DateFunctions (042); free text goes to the server's CIAVMRPC STRTODAT, as 043's
// ControlCom.ServerParseFMDate sends it.
using System;
using FENLEVEL.VC.Common;
using SELNONEX;

namespace Medsphere.FMDateTime
{
    /// <summary>Text to a date and time; null when the text is not one.</summary>
    public interface IDateTimeParser
    {
        DateTime? Parse(string text);
    }

    public interface IFMDateTimeParser : IDateTimeParser
    {
    }

    public interface IFMDateTimeFormatter
    {
        string Format(DateTime dateTime);
    }

    public interface ICurrentDateTime
    {
        DateTime Now { get; }
    }

    /// <summary>Reads a FileMan date ("3261214.1030").</summary>
    public class FMDateTimeParser : IFMDateTimeParser
    {
        public DateTime? Parse(string text)
        {
            if (!DateFunctions.IsFMDateTime(text)) return null;
            DateTime dt = DateFunctions.FMStringToDate(text);
            return DateFunctions.IsNullDate(dt) ? (DateTime?)null : dt;
        }
    }

    public class FMDateTimeFormatter : IFMDateTimeFormatter
    {
        public string Format(DateTime dateTime)
        {
            return DateFunctions.DateToFMDateStr(dateTime);
        }
    }

    /// <summary>Dates the way this machine writes them ("12/14/2026 10:30").</summary>
    public class StandardDateTimeParser : IDateTimeParser
    {
        public DateTime? Parse(string text)
        {
            DateTime dt;
            return DateTime.TryParse(text, out dt) ? dt : (DateTime?)null;
        }
    }

    /// <summary>The first parser that reads the text wins.</summary>
    public class CompoundDateTimeParser : IDateTimeParser
    {
        private readonly IDateTimeParser[] _parsers;

        public CompoundDateTimeParser(params IDateTimeParser[] parsers)
        {
            _parsers = parsers;
        }

        public DateTime? Parse(string text)
        {
            foreach (var p in _parsers)
            {
                DateTime? dt = p.Parse(text);
                if (dt.HasValue) return dt;
            }
            return null;
        }
    }

    /// <summary>
    /// FileMan writes midnight as hour 24 of the day before (".24"); the inner parser's FileMan
    /// reading (DateFunctions.FMStringToDate) already turns that into 00:00 of the next day.
    /// </summary>
    public class MidnightQuirkFMDateTimeParser : IFMDateTimeParser
    {
        private readonly IFMDateTimeParser _inner;

        public MidnightQuirkFMDateTimeParser(IFMDateTimeParser inner)
        {
            _inner = inner;
        }

        public DateTime? Parse(string text)
        {
            return _inner.Parse(text);
        }
    }
}

namespace Medsphere.FMDateTime.VC
{
    /// <summary>Free text ("T+1", "12/14/2026@10:30") read by the server into a FileMan date.</summary>
    public class ServerFMDateTimeParser : IFMDateTimeParser
    {
        private readonly ICSS_Session _session;
        private readonly IFMDateTimeParser _fmParser;

        public ServerFMDateTimeParser(ICSS_Session session, IFMDateTimeParser fmParser)
        {
            _session = session;
            _fmParser = fmParser;
        }

        public DateTime? Parse(string text)
        {
            if (string.IsNullOrEmpty(text)) return null;
            return _fmParser.Parse(_session.CallRPCStr("CIAVMRPC STRTODAT", text, "PTSX"));
        }
    }

    /// <summary>The server's date and time, as the session knows it (as VCInit.FMNow reads it).</summary>
    public class ServerCurrentDateTime : ICurrentDateTime
    {
        private readonly ICSS_Session _session;

        public ServerCurrentDateTime(ICSS_Session session)
        {
            _session = session;
        }

        public DateTime Now
        {
            get { return _session.HostDateTime; }
        }
    }
}
