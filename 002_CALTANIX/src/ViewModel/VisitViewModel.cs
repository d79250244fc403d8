using System;

namespace CALTANIX.ViewModel
{
    public class VisitViewModel
    {
        private string _visitId;
        private string _visitIEN = "";
        public bool Select { get; set; }
        public DateTime Date { get; set; }
        public string Location { get; set; }
        public string Status { get; set; }
        public string VisitString { get; set; }
        public string VisitDescriptor { get; set; }

        public string DateAndTime { get; set; }

        public string VisitId
        {
            get
            {
                // VisitId is read from VisitDescriptor: "a;b;c;42" yields "42". A null descriptor
                // or fewer than four fields yields the stored value.
                if (VisitDescriptor != null)
                {
                    string[] words = VisitDescriptor.Split(';');
                    if (words.Length > 3)
                        return words[3];
                }
                return _visitId;
            }
            // The stored value is read back when the descriptor gives no id.
            set { _visitId = value; }
        }

        public string GetVisitInfo(string xmlContent)
        {
            return "Visit: " + Date + " Location: " + Location;
        }

        public string VisitIEN
        {
            get { return _visitIEN; }
            set { _visitIEN = value; }
        }
    }
}
