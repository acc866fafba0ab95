namespace ReadWriteCsv {
    /// <summary>
    /// Reads comma separated rows from a file. A cell in double quotes may hold commas, and two
    /// double quotes inside it stand for one.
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
            System.Text.StringBuilder cell = new System.Text.StringBuilder();
            bool quoted = false;
            for (int i = 0; i < row.LineText.Length; i++) {
                char c = row.LineText[i];
                if (c == '"' && quoted && i + 1 < row.LineText.Length && row.LineText[i + 1] == '"') {
                    cell.Append('"');
                    i++;
                } else if (c == '"') {
                    quoted = !quoted;
                } else if (c == ',' && !quoted) {
                    row.Add(cell.ToString());
                    cell.Length = 0;
                } else {
                    cell.Append(c);
                }
            }
            row.Add(cell.ToString());
            return true;
        }
    }
}
