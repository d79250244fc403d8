/*
 * Holds the values a Template had before it was first edited, with one B-prefixed value per
 * property and a Saved flag beside each. Template setters write a pair only on the first change of
 * a template with a valid ID. Each B value therefore means something only while its Saved flag is
 * true.
 */
using NORVOTRO.Model;

namespace NORVOTRO.Templates
{
    public class TemplateBackupRec
    {
        /// <summary>
        /// Defaults such as null strings, zero and false carry no meaning on their own; read a
        /// value only after checking its matching Saved flag.
        /// </summary>
        public string BPrintName    { get; set; }
        public int BGap             { get; set; }
        public TemplateType BRealType { get; set; }
        public bool BActive         { get; set; }
        public bool BDisplayOnly    { get; set; }
        public bool BFirstLine      { get; set; }
        public bool BOneItemOnly    { get; set; }
        public bool BHideDlgItems     { get; set; }
        public bool BHideItems      { get; set; }
        public bool BIndentItems    { get; set; }
        public bool BExclude        { get; set; }
        public bool BDialog         { get; set; }
        public long BPersonalOwner  { get; set; }
        public string BBoilerPlate  { get; set; }
        public string BItemIENs     { get; set; }
        public string BDescription  { get; set; }
        public string BReminderDialog { get; set; }
        public bool BLock           { get; set; }
        public int BCOMObject       { get; set; }
        public string BCOMParam     { get; set; }
        public string BFileLink     { get; set; }

        /// <summary>
        /// Each flag marks its B partner as filled. Once a flag is set, Template setters no longer
        /// overwrite that partner, so it keeps the oldest value.
        /// </summary>
        public bool SavedPrintName      { get; set; }
        public bool SavedGap            { get; set; }
        public bool SavedRealType       { get; set; }
        public bool SavedActive         { get; set; }
        public bool SavedDisplayOnly    { get; set; }
        public bool SavedFirstLine      { get; set; }
        public bool SavedOneItemOnly    { get; set; }
        public bool SavedHideDlgItems     { get; set; }
        public bool SavedHideItems      { get; set; }
        public bool SavedIndentItems    { get; set; }
        public bool SavedExclude        { get; set; }
        public bool SavedDialog         { get; set; }
        public bool SavedPersonalOwner  { get; set; }
        public bool SavedBoilerPlate    { get; set; }
        public bool SavedItemIENs       { get; set; }
        public bool SavedDescription    { get; set; }
        public bool SavedReminderDialog { get; set; }
        public bool SavedLock           { get; set; }
        public bool SavedCOMObject      { get; set; }
        public bool SavedCOMParam       { get; set; }
        public bool SavedFileLink       { get; set; }
    }
}
