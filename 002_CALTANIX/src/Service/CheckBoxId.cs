namespace CALTANIX.Service
{
    /// <summary>
    /// The Uid of the tree check box the user clicked last: the node with this Id starts the
    /// cascade and the rebuild of the document.
    /// </summary>
    public static class CheckBoxId
    {
        public static string checkBoxId;
    }
}
