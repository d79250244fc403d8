/*
 * Callback type that receives an EMLevelOfService when the selection changes.
 */
namespace NORVOTRO.Model
{
    public delegate void SelectedEMLevelOfServiceChanged(EMLevelOfService emLevelOfService);
}
