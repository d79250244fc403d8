namespace BEHPCP
{
    /// <summary>
    /// Changes the provider designated for one category; the category stays as it is.
    /// Saved like an addition (BEHOPTPC SETBDP), with "Edit" as the refresh event's stub.
    /// </summary>
    public class frmEditPCP : frmAddPCP
    {
        /// <param name="category">category of the entry</param>
        /// <param name="IEN">IEN of its provider</param>
        /// <param name="provider">name of its provider</param>
        public frmEditPCP(string category, string IEN, string provider)
        {
            Text = "Edit Designated Provider";
            txtCategory.Text = category;
            txtCategory.ReadOnly = true;
            txtProvider.Text = provider;
            providerIEN = IEN;
            eType = "Edit";
        }
    }
}
