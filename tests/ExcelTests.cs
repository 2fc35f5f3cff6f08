/*
 * Builds a minimal workbook package with System.IO.Compression and reads it back through
 * Excel.ReadExcel, first by taking the first sheet and then by sheet name, and checks that a
 * missing file gives null from both overloads. Each sheet array's first row only names the sheet;
 * the rows after it become the sheet's rows, the first of them the header.
 */
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using IxtaZo;
using Xunit;

namespace Tests
{
    public class ExcelTests : FolderTest
    {
        /// <summary>
        /// Writes the smallest .xlsx that holds the given sheets, each a list of rows of text.
        /// </summary>
        private static void WriteWorkbook(string file, params string[][][] sheets)
        {
            using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Create))
            {
                string main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
                string rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
                // The content-types part needs one override per worksheet, numbered from 1 to
                // match the parts written in the loop below.
                Write(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>"
                    + string.Concat(sheets.Select((s, i) => "<Override PartName=\"/xl/worksheets/sheet" + (i + 1) + ".xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/>")) + "</Types>");
                Write(zip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"r1\" Type=\"" + rel + "/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                // Relationship ids r1, r2 and so on tie each sheet entry to its worksheet part;
                // .rels above also uses r1, but ids only need to be unique within one
                // relationships part.
                Write(zip, "xl/workbook.xml", "<workbook xmlns=\"" + main + "\" xmlns:r=\"" + rel + "\"><sheets>"
                    + string.Concat(sheets.Select((s, i) => "<sheet name=\"" + s[0][0] + "\" sheetId=\"" + (i + 1) + "\" r:id=\"r" + (i + 1) + "\"/>")) + "</sheets></workbook>");
                Write(zip, "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
                    + string.Concat(sheets.Select((s, i) => "<Relationship Id=\"r" + (i + 1) + "\" Type=\"" + rel + "/worksheet\" Target=\"worksheets/sheet" + (i + 1) + ".xml\"/>")) + "</Relationships>");
                for (int i = 0; i < sheets.Length; i++)
                {
                    StringBuilder rows = new StringBuilder();
                    // r starts at 1 to skip the name row, so array row 1 becomes sheet row 1;
                    // columns are lettered 'A' + c, which covers only up to 26 columns. Inline
                    // strings avoid a shared-strings part.
                    for (int r = 1; r < sheets[i].Length; r++)
                        rows.Append("<row r=\"" + r + "\">").Append(string.Concat(sheets[i][r].Select((v, c) => "<c r=\"" + (char)('A' + c) + r + "\" t=\"inlineStr\"><is><t>" + v + "</t></is></c>"))).Append("</row>");
                    Write(zip, "xl/worksheets/sheet" + (i + 1) + ".xml", "<worksheet xmlns=\"" + main + "\"><sheetData>" + rows + "</sheetData></worksheet>");
                }
            }
        }

        private static void Write(ZipArchive zip, string name, string text)
        {
            // Disposing the writer closes the entry before the next is created, which Create mode
            // requires since it allows one open entry at a time.
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open()))
                writer.Write(text);
        }

        [Fact]
        public void ReadExcelReadsASheetWithItsHeaderRowAsText()
        {
            string file = Path.GetFullPath("book.xlsx");
            WriteWorkbook(file,
                new[] { new[] { "People" }, new[] { "Name", "Age" }, new[] { "Ann", "30" }, new[] { "Bob", "41" } },
                new[] { new[] { "Zoo" }, new[] { "Animal" }, new[] { "Cat" } });

            // A null sheet name reads the first sheet; the header row gives the column names and
            // cells come back as text.
            DataTable first = Excel.ReadExcel(file, null);
            Assert.Equal(new[] { "Name", "Age" }, first.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray());
            Assert.Equal(2, first.Rows.Count);
            Assert.Equal("41", first.Rows[1]["Age"]);

            string msg;
            // Sheets are named with a trailing $, and this overload also reports a message.
            DataTable zoo = Excel.ReadExcel(file, "Zoo$", out msg);
            Assert.Equal("已经成功读取Excel数据！", msg);
            Assert.Equal("Cat", zoo.Rows.Cast<DataRow>().Single()["Animal"]);
        }

        [Fact]
        public void AMissingWorkbookGivesNullAndTheError()
        {
            // Both overloads give null; the message then starts with a fixed prefix.
            Assert.Null(Excel.ReadExcel("missing.xlsx", null));
            string msg;
            Assert.Null(Excel.ReadExcel("missing.xlsx", "Sheet1$", out msg));
            Assert.StartsWith("读取Excel错误信息：", msg);
        }
    }
}
