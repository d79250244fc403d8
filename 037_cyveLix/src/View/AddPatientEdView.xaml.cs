namespace cyveLix.View
{
    /// <summary>Records a patient education topic (AddPatientEdViewModel).</summary>
    public partial class AddPatientEdView
    {
        public AddPatientEdView()
        {
            InitializeComponent();
        }
    }
}
