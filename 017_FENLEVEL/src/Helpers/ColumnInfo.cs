namespace FENLEVEL.Helpers
{
    /// <summary>
    /// A printed column: the DataGrid column header it shows and its share of the page width.
    /// </summary>
    public class ColumnInfo
    {
        public ColumnInfo(string name, double width)
        {
            Name = name;
            Width = width;
        }

        public string Name { get; private set; }

        public double Width { get; private set; }
    }
}
