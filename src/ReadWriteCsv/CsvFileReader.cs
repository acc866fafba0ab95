namespace ReadWriteCsv {
    /// <summary>
    /// Reads comma separated rows from a file.
    /// </summary>
    public class CsvFileReader : System.IO.StreamReader {
        public CsvFileReader(string path) : base(path) {}
        /// <summary>
        /// Fills the row with the cells of the next line and returns false at the end of the file.
        /// </summary>
        public bool ReadRow(CsvRow row) {
            row.LineText = ReadLine();
            if (row.LineText == null) {
                return false;
            }
            row.Clear();
            row.AddRange(row.LineText.Split(','));
            return true;
        }
    }
}
