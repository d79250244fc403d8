/*
 * Holds the setting the batch print reads to decide whether to print multiple items per page.
 */
namespace BEHRxGenerator.Printing
{
  public class MultiplePerPageParameter
  {
    public bool MultiplePerPage { get; set; }
  }
}
