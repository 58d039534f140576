namespace CVK.Services
{
    /// <summary>
    /// A grid of keys: its zone, number of rows and columns, key size, spacing and top-left
    /// position, in keyboard units.
    /// </summary>
    public class SquareBlocksOfKeys
    {
        public SquareBlocksOfKeys(string zoneName, int columns, int rows)
        {
            ZoneName = zoneName;
            Columns = columns;
            Rows = rows;
        }

        public string ZoneName { get; set; }
        public int Columns { get; set; }
        public int Rows { get; set; }
        public int keysHeight { get; set; }
        public int keysWidth { get; set; }
        public int HorizontalSpacing { get; set; }
        public int VerticalSpacing { get; set; }
        public int XtopLeftLocation { get; set; }
        public int YtopLeftLocation { get; set; }
    }
}
