using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Data;
using EngineStandIn;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The master tables: downloaded from the server stand-in into the cache and parsed into the MST_* tables,
    // as leaving Title or Download does (LoadSceneDataManager.StartLoadScene -> TotalDataManager.LoadCSVandABTables).
    [Collection("game")]
    public class MasterTableTests
    {
        static bool LoadTables()
        {
            var tables = TotalDataManager.Instance;
            bool done = false;
            tables.StartCoroutine(Then(tables.LoadCSVandABTables(), () => done = true));
            return Host.RunUntil(() => done, 120f);
        }

        static IEnumerator Then(IEnumerator work, Action end)
        {
            yield return work;
            end();
        }

        static string Cache(string file)
        {
            return Network.NetworkManager.Instance.pathmanager.NetworkGetCachePath() + file;
        }

        [Fact]
        public void TheTablesLoadFromTheServerAndARowIsReadByItsId()
        {
            Phone.BootNew("Title");
            Assert.True(LoadTables());

            var take = TotalDataManager.Instance.TakeData;
            Assert.Equal("放課後の結菜", take.Take("CardTableData", "CardName", "1002"));
            Assert.Equal(2, take.TakeInt("CardTableData", "Rarity", "1002"));
            Assert.Equal("home_bgm_2", TotalDataManager.Instance.Table_Bgms.GetDataByID(2).GetFileName());
            Assert.True(File.Exists(Cache("mst_character_card.csv")));
        }

        // The ETag (the server's MD5) against the local file's MD5: an unchanged table is not downloaded
        // again, a changed local copy is replaced by the server's.
        [Fact]
        public void OnlyATableWhoseLocalCopyDiffersFromItsETagIsDownloadedAgain()
        {
            Phone.BootNew("Title");
            Assert.True(LoadTables());

            var bgm = Cache("mst_bgm.csv");
            var card = Cache("mst_character_card.csv");
            var cardFromServer = File.ReadAllText(card);
            var old = new DateTime(2000, 1, 1);
            File.SetLastWriteTimeUtc(bgm, old);
            File.WriteAllText(card, cardFromServer.Replace("放課後の結菜", "書き換えた結菜"));

            Assert.True(LoadTables());
            Assert.Equal(old, File.GetLastWriteTimeUtc(bgm));
            Assert.Equal(cardFromServer, File.ReadAllText(card));
            Assert.Equal("放課後の結菜", TotalDataManager.Instance.TakeData.Take("CardTableData", "CardName", "1002"));
        }

        // Two rows with one row_id: the table's load fails (logged) and its callback never runs, so the later
        // rows are not taken in silently over the first.
        [Fact]
        public void ATableWithADuplicateRowIdIsRejected()
        {
            var served = Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
            var copy = Path.Combine(Path.GetTempPath(), "serverdata-" + Guid.NewGuid().ToString("N"));
            CopyFolder(Server.StubServer.DataFolder, copy);
            var file = Path.Combine(copy, "S3_DEV", "Tables", "mst_bgm.csv");
            var lines = new List<string>(File.ReadAllLines(file));
            lines.Add(lines[1].Replace(lines[1].Split(',')[2], "\"dup_bgm\""));
            File.WriteAllLines(file, lines);
            Environment.SetEnvironmentVariable("GAME_SERVER_DATA", copy);
            try
            {
                Phone.BootNew("Title");
                var errors = new List<string>();
                Action<string, string> log = (level, text) => { if (text.Contains("CSV from cache fail load")) errors.Add(text); };
                Debug.Logged += log;
                bool loaded = false;
                TotalDataManager.Instance.Table_Bgms.Load(() => loaded = true);
                Host.RunSeconds(5f);
                Debug.Logged -= log;

                Assert.False(loaded);
                Assert.Single(errors);
                Assert.Equal("home_bgm_1", TotalDataManager.Instance.Table_Bgms.GetDataByID(1).GetFileName());
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_SERVER_DATA", served);
                Directory.Delete(copy, true);
            }
        }

        // A table file that ends with a line break, as editors save one: its last row's last cell is read without it.
        [Fact]
        public void ATableThatEndsWithALineBreakKeepsNoBreakInItsLastCell()
        {
            var served = Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
            var copy = Path.Combine(Path.GetTempPath(), "serverdata-" + Guid.NewGuid().ToString("N"));
            CopyFolder(Server.StubServer.DataFolder, copy);
            File.AppendAllText(Path.Combine(copy, "S3_DEV", "Tables", "mst_event_pu_re_com.csv"), "\n");
            Environment.SetEnvironmentVariable("GAME_SERVER_DATA", copy);
            try
            {
                Phone.BootNew("Title");
                Assert.True(LoadTables());
                Assert.Equal(Server.Tables.ById("mst_event_pu_re_com", 1).Str("q_display_text_10"),
                    TotalDataManager.Instance.Table_Event_Pu_Re_Com.AllData[0].q_display_text_10);
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_SERVER_DATA", served);
                Directory.Delete(copy, true);
            }
        }

        // A column the client does not know, before the known ones: it is passed over and the rows still load.
        [Fact]
        public void AnUnknownColumnBeforeTheKnownOnesIsPassedOver()
        {
            var bgm = new MST_Bgm_Table(null);
            bgm.RowData = new[] { "\"memo\",\"row_id\",\"status_code\",\"name\",\"jpn_name\"", "\"x\",\"2\",\"1\",\"home_bgm_2\",\"放課後\"" };
            bgm.ParseAllLines();
            Assert.Equal("home_bgm_2", bgm.GetDataByID(2).GetFileName());
        }

        static void CopyFolder(string from, string to)
        {
            foreach (var dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(dir.Replace(from, to));
            foreach (var f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                File.Copy(f, f.Replace(from, to));
        }
    }
}
