/*
 * Describes a printable screen as the renderer and detectors use it: its field instances, looked
 * up by id or enumerated, its header and footer, and related record data.
 */
using System.Collections.Generic;
using BEHRxGenerator.Templates;
using EnumerableFixer;
using Medsphere.Widgets;

namespace BEHRxGenerator
{
    public interface IPrintable : IScreen
    {
        IFormGeneratorEntity PatientRecord { get; }
        NameValueCollection<string, IPrintableCustomValue> PrintableCustomValues { get; }
        IEnumerable<IFieldInstance> Fields { get; }
        /// <summary>
        /// Callers here treat a null result as a field that is absent from the printable.
        /// </summary>
        IFieldInstance this[string itemId] { get; }
        Header Header { get; }
        Footer Footer { get; }
        string BucketName { get; }
    }
}
