/*
 * Reads and writes templates through RPCs on the session, naming each type by the code the target
 * mapper gives and passing dates as FileMan strings. GetAll parses the list lines into entries,
 * Get fetches one template's text and deserializes it, and Save sends the template's text along
 * with its name and dates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BEHRxGenerator.Mapping;
using BEHRxGenerator.Serialization;
using BEHRxGenerator.VC;
using Medsphere.FMDateTime;
using SELNONEX;

namespace BEHRxGenerator.Templates.VC
{
    /// <summary>
    /// Templates are kept on the server by type code (the target's abbreviation) and name; the
    /// name is the template's ID. BEHORX TEMPLATE LIST answers one "name^active^inactive" line
    /// (FileMan dates) per template of a type.
    /// </summary>
    internal class TemplateRepository : ITemplateRepository
    {
        private readonly ICSS_Session _session;
        private readonly ISerializer<Template> _serializer;
        private readonly IMapper<Target, string> _typeMapper;
        private readonly IFMDateTimeParser _fmdtParser;
        private readonly IFMDateTimeFormatter _fmdtFormatter;

        public TemplateRepository(ICSS_Session session, ISerializer<Template> serializer, IMapper<Target, string> typeMapper,
            IFMDateTimeParser fmdtParser, IFMDateTimeFormatter fmdtFormatter)
        {
            _session = session;
            _serializer = serializer;
            _typeMapper = typeMapper;
            _fmdtParser = fmdtParser;
            _fmdtFormatter = fmdtFormatter;
        }

        public IEnumerable<TemplateEntry> GetAll(Target target)
        {
            // Blank lines are skipped; each other line splits on ^ into name, active date and
            // inactive date.
            return _session.CallRpcIList("BEHORX TEMPLATE LIST", _typeMapper.Map(target))
                .Where(s => !string.IsNullOrEmpty(s))
                .Select(s => s.Split('^'))
                .Select(p =>
                {
                    // The name serves as both Id and Name.
                    var entry = TemplateEntry.CreateExisting(p[0], target, p[0]);
                    // Missing pieces give null dates, so a line holding only a name yields an
                    // entry with no dates.
                    entry.ActiveOn = p.Length > 1 ? _fmdtParser.Parse(p[1]) : null;
                    entry.InactiveOn = p.Length > 2 ? _fmdtParser.Parse(p[2]) : null;
                    return entry;
                }).ToArray();
        }

        public Template Get(TemplateEntry entry)
        {
            // Empty text gives null through Deserialize, and the presenter replaces that with an
            // empty template.
            return _serializer.Deserialize(_session.CallRPCText("BEHORX TEMPLATE GET", _typeMapper.Map(entry.Target), entry.Id));
        }

        public TemplateEntry Save(TemplateEntry entry, Template template)
        {
            // Sent under the entry's Name, so a new entry's name becomes its stored ID.
            _session.CallRPCStr("BEHORX TEMPLATE SAVE", _typeMapper.Map(entry.Target), entry.Name,
                Format(entry.ActiveOn), Format(entry.InactiveOn), _serializer.Serialize(template));
            // Built the way GetAll would build this name, with the dates just sent.
            var saved = TemplateEntry.CreateExisting(entry.Name, entry.Target, entry.Name);
            saved.ActiveOn = entry.ActiveOn;
            saved.InactiveOn = entry.InactiveOn;
            return saved;
        }

        private string Format(DateTime? dt)
        {
            // A missing date is sent as an empty string.
            return dt.HasValue ? _fmdtFormatter.Format(dt.Value) : string.Empty;
        }
    }
}
