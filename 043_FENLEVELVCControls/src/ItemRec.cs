/*
 * Plain data record pairing an item's full and shown text with two object slots and a check state.
 */
namespace FENLEVEL.VC.Controls
{
  public class ItemRec 
  {
    public string FullText;
    public string ShowText;
    public object Reference;
    public object UserObject;
    public System.Windows.Forms.CheckState CheckedState;
  }
}
