// The server stand-in's reading of the master tables it serves (Data/S3_DEV/Tables/*.csv, every cell quoted):
// its rules (costs, rewards, levels, stages) come from the same rows the client loads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Server
{
    public sealed class Row
    {
        readonly Dictionary<string, string> cells;

        public Row(Dictionary<string, string> cells) { this.cells = cells; }

        public string Str(string column)
        {
            string value;
            return cells.TryGetValue(column, out value) ? value : string.Empty;
        }

        public int Int(string column)
        {
            int value;
            return int.TryParse(Str(column), out value) ? value : 0;
        }

        public int Id { get { return Int("row_id"); } }
    }

    public static class Tables
    {
        static readonly Dictionary<string, List<Row>> cache = new Dictionary<string, List<Row>>();

        // A CSV file of the data folder (a table under S3_DEV/Tables/, or the server's own under Server/), rows
        // with status_code 0 left out.
        public static List<Row> Read(string relativePath)
        {
            lock (cache)
            {
                List<Row> rows;
                if (cache.TryGetValue(relativePath, out rows)) return rows;
                rows = new List<Row>();
                var path = Path.Combine(StubServer.DataFolder, relativePath);
                if (File.Exists(path))
                {
                    var lines = File.ReadAllLines(path).Where(l => l.Length > 0).ToArray();
                    var header = Split(lines[0]);
                    foreach (var line in lines.Skip(1))
                    {
                        var cells = Split(line);
                        var row = new Dictionary<string, string>();
                        for (int i = 0; i < header.Length && i < cells.Length; i++) row[header[i]] = cells[i];
                        if (!row.ContainsKey("status_code") || row["status_code"] != "0") rows.Add(new Row(row));
                    }
                }
                cache[relativePath] = rows;
                return rows;
            }
        }

        static string[] Split(string line)
        {
            return line.Split(new[] { "\",\"" }, StringSplitOptions.None).Select(c => c.Replace("\"", string.Empty)).ToArray();
        }

        public static List<Row> Get(string table) { return Read("S3_DEV/Tables/" + table + ".csv"); }

        public static Row ById(string table, int id) { return Get(table).FirstOrDefault(r => r.Id == id); }

        public static List<Row> Where(string table, string column, int value)
        {
            return Get(table).Where(r => r.Int(column) == value).OrderBy(r => r.Int("sequence_no")).ToList();
        }

        // A row counts as open when now lies between its opened_time and closed_time (either may be absent).
        public static bool IsOpen(Row row, DateTime now)
        {
            DateTime t;
            if (DateTime.TryParse(row.Str("opened_time"), out t) && now < t) return false;
            if (DateTime.TryParse(row.Str("closed_time"), out t) && now > t) return false;
            return true;
        }
    }
}
