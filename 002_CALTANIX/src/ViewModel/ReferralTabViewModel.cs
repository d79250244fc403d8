/*
 * Holds one referral row's document, vendor, contact and visit details as settable properties.
 * Setting Email or FaxNumber also refreshes the matching HasEmail or HasFaxNumber flag, so each
 * flag follows the last value given to its setter.
 */
namespace CALTANIX.ViewModel
{
    public class ReferralTabViewModel
    {
        private string _email;
        private string _faxNumber;

        public int DocumentId { get; set; }

        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                // Null and empty both count as no email, but whitespace counts as present.
                HasEmail = !string.IsNullOrEmpty(_email);
            }
        }

        public string FaxNumber
        {
            get { return _faxNumber; }
            set
            {
                _faxNumber = value;
                // Reads the property just assigned, so the flag matches the new fax number.
                HasFaxNumber = !string.IsNullOrEmpty(FaxNumber);
            }
        }

        public bool HasEmail { get; set; }
        public bool HasFaxNumber { get; set; }
        public string ReferenceDetail { get; set; }
        public string ReferenceNumber { get; set; }
        public string ReferralIen { get; set; }
        public bool Select { get; set; }
        public string Status { get; set; }
        public string Type { get; set; }
        public string Vendor { get; set; }
        public string VisitDate { get; set; }
        public string VisitDescriptor { get; set; }
        public int VisitId { get; set; }
        public string VisitLocation { get; set; }
        public string VisitStatus { get; set; }
        public string VisitString { get; set; }
        public string VisitTime { get; set; }
    }
}
