using System.Collections.Generic;
using System.Linq;
using NORVOTRO.Base;

namespace NORVOTRO.Model
{
    /// <summary>
    /// A problem status: the server's one-letter code and the name shown (the same pairs as
    /// PickListRepos.LongStatus).
    /// </summary>
    public class ProblemStatus
    {
        public static readonly ProblemStatus Chronic = new ProblemStatus("A", "Chronic");
        public static readonly ProblemStatus Subacute = new ProblemStatus("S", "Sub-Acute");
        public static readonly ProblemStatus Episodic = new ProblemStatus("E", "Episodic");
        public static readonly ProblemStatus Social = new ProblemStatus("O", "Social/Environmental");
        public static readonly ProblemStatus Inactive = new ProblemStatus("I", "Inactive");
        public static readonly ProblemStatus PersonalHx = new ProblemStatus("P", "Personal Hx");
        public static readonly ProblemStatus RoutineAdmin = new ProblemStatus("R", "Routine/Admin");

        private ProblemStatus(string code, string name)
        {
            Code = code;
            Name = name;
        }

        public string Code { get; private set; }
        public string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }

        public static IList<ProblemStatus> ToList()
        {
            return new List<ProblemStatus> { Chronic, Subacute, Episodic, Social, Inactive, PersonalHx, RoutineAdmin };
        }

        /// <summary>By code or name (the name in any case); anything else is Episodic, the status a new problem gets.</summary>
        public static ProblemStatus FromCode(string code)
        {
            return ToList().FirstOrDefault(s => s.Code == code || string.Equals(s.Name, code, System.StringComparison.OrdinalIgnoreCase)) ?? Episodic;
        }
    }

    /// <summary>A status filter check box of the main view (no status: the inpatient box).</summary>
    public class ProblemStatusCheckBox : BaseModel
    {
        private bool _isChecked;

        public ProblemStatusCheckBox(bool isChecked) : this(null, isChecked)
        {
        }

        public ProblemStatusCheckBox(ProblemStatus status, bool isChecked)
        {
            ProblemStatus = status;
            _isChecked = isChecked;
        }

        public ProblemStatus ProblemStatus { get; private set; }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                NotifyPropertyChanged("IsChecked");
            }
        }
    }
}
