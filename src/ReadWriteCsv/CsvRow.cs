/*
 * A line's cells as list items plus its unsplit text, both filled by CsvFileReader.ReadRow.
 */
namespace ReadWriteCsv {
    public class CsvRow : System.Collections.Generic.List<string> {
        public CsvRow() {}
        public string LineText {
            get;
            set;
        }
    }
}
