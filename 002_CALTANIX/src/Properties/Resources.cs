namespace CALTANIX.Properties
{
    /// <summary>
    /// The section titles that TreeViewSvc appends, as XML comments, to a section one of whose
    /// elements was redacted.
    /// </summary>
    public static class Resources
    {
        public static string Immunization { get { return "<!-- IMMUNIZATIONS -->"; } }
        public static string Allergies { get { return "<!-- ALLERGIES, ADVERSE REACTIONS, ALERTS -->"; } }
        public static string Problems { get { return "<!-- PROBLEMS/ENCOUNTER DIAGNOSES -->"; } }
        public static string Medications { get { return "<!-- MEDICATIONS -->"; } }
    }
}
