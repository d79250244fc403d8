namespace galdaTix.Model
{
    /// <summary>
    /// The visit a record belongs to. Id is the visit's record number (0 while the visit is not yet
    /// on the server); IEN is the same number as text.
    /// </summary>
    public class Visit
    {
        public long Id { get; set; }

        public string IEN
        {
            get { return Id == 0 ? "" : Id.ToString(); }
            set
            {
                long id;
                Id = long.TryParse(value, out id) ? id : 0;
            }
        }

        public StringId Location { get; set; }
        public StringId Provider { get; set; }
        public bool IsLocked { get; set; }
        public string VisitStr { get; set; }
    }
}
