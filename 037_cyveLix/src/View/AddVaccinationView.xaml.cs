namespace cyveLix.View
{
    /// <summary>Records an immunization given now, given before, or not given (AddVaccinationViewModel).</summary>
    public partial class AddVaccinationView
    {
        public AddVaccinationView()
        {
            InitializeComponent();
        }
    }
}
