namespace cyveLix.View
{
    /// <summary>Chooses which visits' CPTs a query adds to a category (QueryViewModel).</summary>
    public partial class QueryView
    {
        public QueryView()
        {
            InitializeComponent();
        }
    }
}
