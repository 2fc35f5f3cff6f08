/*
 * Unit tests for the IxtaZo helpers: conversions with fallback values, month lengths, enum
 * attributes, hashing and AES, byte, JSON and XML round trips, the ring list, file and folder
 * operations, XSL formatting, province parsing, and the pie chart and code images. Pay and Book
 * are fixtures made for these tests. The file and XSL tests use relative paths, so the files they
 * write land in the current directory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using IxtaZo;
using IxtaZo.Base;
using IxtaZo.Data;
using IxtaZo.Drawing;
using IxtaZo.Extention;
using IxtaZo.Generic;
using Xunit;
using IxFile = IxtaZo.File;

namespace Tests
{
    /// <summary>
    /// The attribute is limited to fields so it can mark enum members; because it derives from
    /// DisplayNameAttribute, GetEnumDisplayName can find the text it carries.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class FieldDisplayNameAttribute : DisplayNameAttribute
    {
        public FieldDisplayNameAttribute(string name) : base(name) { }
    }

    /// <summary>
    /// Cash carries both attributes and Card carries none, so the tests see both the found case and
    /// the missing case.
    /// </summary>
    public enum Pay
    {
        [Description("现金支付"), FieldDisplayName("现金")]
        Cash,
        Card
    }

    /// <summary>
    /// A plain serializable class with one string and one int property, used for the clone, byte,
    /// JSON and XML round trips.
    /// </summary>
    [Serializable]
    public class Book
    {
        public string Title { get; set; }

        public int Pages { get; set; }
    }

    public class LogicTests : FolderTest
    {
        [Fact]
        public void UtilConvertsOrFallsBack()
        {
            Assert.Equal(12, Util.ToInt("12"));
            // The string parser accepts only whole numbers: "12.5" falls back to 0, and 30
            // February falls back to 1900-01-01.
            Assert.Equal(0, Util.ToInt("12.5"));
            Assert.Equal(2.5m, Util.ToDecimal("2.5"));
            Assert.Equal(new DateTime(2024, 2, 29), Util.ToDateTime("2024-02-29"));
            Assert.Equal(new DateTime(1900, 1, 1), Util.ToDateTime("2024-02-30"));
            Assert.True(Util.ToBool("True"));
            // The object overload behaves differently from the string one: it turns the number 2.5
            // into 2, where the string "12.5" gave 0.
            Assert.Equal(2, Util.ToInt((object)2.5));
            Assert.Equal(0, Util.ToInt((object)"abc"));
            Assert.Equal(new DateTime(1900, 1, 1), Util.ToDateTime((object)"x"));
            // "yes" is not a bool text, so the result is false; a null input gives 0 for decimals.
            Assert.False(Util.ToBool((object)"yes"));
            Assert.Equal(0m, Util.ToDecimal((object)null));
            int i;
            // The out overloads return whether parsing worked; on failure the date out value is
            // still set to the 1900-01-01 fallback.
            Assert.True(Util.ToInt("7", out i));
            Assert.Equal(7, i);
            Assert.False(Util.ToInt("x", out i));
            DateTime d;
            Assert.False(Util.ToDateTime("", out d));
            Assert.Equal(new DateTime(1900, 1, 1), d);
            decimal m;
            Assert.True(Util.ToDecimal(3, out m));
            bool b;
            Assert.False(Util.ToBool("maybe", out b));
        }

        [Fact]
        public void GetLastDayKnowsEachMonthAndLeapYears()
        {
            // Months 1 to 12 of 2000 are read in order; 2000 is a leap year because it divides by
            // 400, while 2100 divides by 100 but not by 400, so its February has 28 days. Month 13
            // gives -1, and the string overload parses both of its arguments.
            Assert.Equal(new[] { 31, 29, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 }, Enumerable.Range(1, 12).Select(mo => DateTimeCom.GetLastDay(mo, 2000)).ToArray());
            Assert.Equal(28, DateTimeCom.GetLastDay(2, 2100));
            Assert.Equal(-1, DateTimeCom.GetLastDay(13, 2024));
            Assert.Equal(30, DateTimeCom.GetLastDay("11", "2024"));
        }

        [Fact]
        public void EnumsGiveTheirDescriptionAndDisplayName()
        {
            Assert.Equal("现金支付", Pay.Cash.GetEnumDesc());
            Assert.Equal("现金", Pay.Cash.GetEnumDisplayName());
            Assert.Null(Pay.Card.GetEnumDesc());
            // GetFieldList returns the members in declaration order, each with its name and
            // underlying value: Cash is 0 and Card is 1.
            Assert.Equal(new object[] { "Cash", 0, "Card", 1 }, typeof(Pay).GetFieldList().SelectMany(f => new[] { f.Name, f.Value }).ToArray());
        }

        [Fact]
        public void Md5GivesTheKnownDigest()
        {
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", "abc".ToMD5());
            // For ASCII text, the default encoding and "utf-8" give the same digest.
            Assert.Equal("abc".ToMD5(), "abc".ToMD5("utf-8"));
            Assert.Equal("中", "中".ToAES("k").FromAES("k"));
            // Decrypting with the wrong key returns an empty string instead of throwing.
            Assert.Equal("", "中".ToAES("k").FromAES("other key"));
        }

        [Fact]
        public void ObjectsGoToBytesJsonAndXmlAndBack()
        {
            Book book = new Book { Title = "书", Pages = 300 };
            // Clone returns a new object that holds equal values.
            Book copy = book.Clone<Book>();
            Assert.NotSame(book, copy);
            Assert.Equal("书", copy.Title);
            Assert.Equal(300, book.ToBytes().ToObject<Book>().Pages);
            string json = book.ToJson();
            Assert.Contains("300", json);
            Assert.Equal("书", json.ToObjectFromJson<Book>().Title);
            string xml = book.ToXml();
            // ToXml writes a utf-8 declaration and declares the "Simple" namespace prefix on the
            // root.
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", xml);
            Assert.Contains("xmlns:Simple=\"http://www.namespace.example/\"", xml);
            Assert.Equal(300, xml.ToObjectFromXml<Book>().Pages);
        }

        [Fact]
        public void CircleListKeepsItsRing()
        {
            // CircleList links its last node back to its first, so enumeration must stop on its
            // own after Count items.
            CircleList<int> list = new CircleList<int>();
            for (int n = 0; n < 10; n++)
                list.AddLast(n);
            Assert.Equal(Enumerable.Range(0, 10), list);
            // Each enumeration ends after 10 items even when another one is running over the same
            // list, so the nested loops give 10 × 10 = 100 items.
            Assert.Equal(100, list.SelectMany(n => list).Count());
            // For each n, Find and the indexer both return the node that holds n, so Find(n) +
            // list[n] - n equals n.
            Assert.Equal(Enumerable.Range(0, 10), list.Select(n => list.Find(o => o.Value == n).Value + list[n].Value - n));
            Assert.Same(list.First, list.Last.Next);
            Assert.Equal(8, list[8].Value);
            Assert.Equal(2, list[2].Value);
            Assert.Equal(5, list.Find(n => n.Value > 4).Value);
            Assert.Null(list.Find(n => n.Value > 40));

            // Remove accepts either a value or a node. After 0 and 9 are removed the list holds 1
            // to 8, so list[3] is the node for 4. Removing the first node moves First to 1, and
            // the ring stays closed in both directions.
            list.Remove(0);
            list.Remove(9);
            list.Remove(list[3]);
            Assert.Equal(new[] { 1, 2, 3, 5, 6, 7, 8 }, list);
            Assert.Equal(1, list.First.Value);
            Assert.Same(list.First, list.Last.Next);
            Assert.Same(list.Last, list.First.Previous);

            list.Clear();
            Assert.Empty(list);
            // A single node is its own Next; removing it leaves First null and Count 0.
            list.AddLast(42);
            Assert.Same(list.First, list.First.Next);
            list.Remove(42);
            Assert.Null(list.First);
            Assert.Equal(0, list.Count);
        }

        [Fact]
        public void FilesAreCopiedListedWrittenReadAndDeleted()
        {
            IxFile.WriteText(Path.Combine("src", "sub", "b.txt"), "乙");
            IxFile.WriteText(Path.Combine("src", "a.txt"), "甲");
            // The third argument appends, so a.txt holds "甲丙"; without it, b.txt is overwritten
            // with "丁".
            IxFile.WriteText(Path.Combine("src", "a.txt"), "丙", true);
            Assert.Equal("甲丙", IxFile.ReadText(Path.Combine("src", "a.txt")));
            IxFile.WriteText(Path.Combine("src", "sub", "b.txt"), "丁");
            Assert.Equal("丁", IxFile.ReadText(Path.Combine("src", "sub", "b.txt")));

            // CopyFolder copies subfolders along with their files.
            IxFile.CopyFolder("src", "dst");
            Assert.Equal("丁", IxFile.ReadText(Path.Combine("dst", "sub", "b.txt")));
            List<IxFile> list = IxFile.GetFileList("dst");
            // GetFileList lists folders before files, with Type 0 for a folder and 1 for a file.
            Assert.Equal(new[] { "sub:0", "a.txt:1" }, list.Select(f => f.Name + ":" + f.Type).ToArray());

            // DeleteTree removes the files directly inside dst but leaves sub/b.txt in place.
            IxFile.DeleteTree("dst");
            Assert.Empty(Directory.GetFiles("dst"));
            Assert.True(System.IO.File.Exists(Path.Combine("dst", "sub", "b.txt")));
        }

        [Fact]
        public void XslFormatsAFileAndADocument()
        {
            System.IO.File.WriteAllText("t.xsl", "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:output method=\"html\"/><xsl:template match=\"/\"><p><xsl:value-of select=\"/book/title\"/></p></xsl:template></xsl:stylesheet>");
            System.IO.File.WriteAllText("b.xml", "<book><title>书名</title></book>");
            // The stylesheet prints /book/title inside a p element; Format accepts either a file
            // path or an XmlDocument that is already loaded.
            Xsl xsl = new Xsl("t.xsl");
            Assert.Equal("<p>书名</p>", xsl.Format("b.xml").Trim());
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<book><title>Other</title></book>");
            Assert.Equal("<p>Other</p>", xsl.Format(doc).Trim());
        }

        [Fact]
        public void ProvinceIsReadFromTheArea()
        {
            // For these inputs, an area containing 省 yields the text up to and including it, 广西 is
            // found by its name, and 北京市 yields an empty province.
            Assert.Equal("广东省", new IPLocation { Area = "广东省深圳市" }.Province);
            Assert.Equal("广西", new IPLocation { Area = "广西南宁市" }.Province);
            Assert.Equal("", new IPLocation { Area = "北京市" }.Province);
        }

        [Fact]
        public void PieDrawsLegendSlicesAndTheOtherShare()
        {
            // The values add up to 100, so each value is also its percentage; 5% is 18 degrees,
            // and that much is left for the Other slice.
            List<PieItem> items = new List<PieItem>
            {
                new PieItem { Area = "Small", Data = 5, FillColor = Color.Blue },
                new PieItem { Area = "Big", Data = 75, FillColor = Color.Red },
                new PieItem { Area = "Mid", Data = 20, FillColor = Color.Green },
            };
            using (Bitmap pie = new Pie().DrawingPie(items))
            {
                // The bitmap is 500 by 300 pixels.
                Assert.Equal(new Size(500, 300), pie.Size);
                // Slices start at 0 degrees (3 o'clock) and run clockwise: Big takes 270 degrees,
                // Mid the next 72, and the Other slice, in the smallest item's colour, the rest.
                Assert.Equal(Color.Red.ToArgb(), pie.GetPixel(100, 200).ToArgb());
                Assert.Equal(Color.Green.ToArgb(), pie.GetPixel(200, 80).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), pie.GetPixel(265, 140).ToArgb());
                // Legend boxes: Big, Mid, then Other.
                Assert.Equal(Color.Red.ToArgb(), pie.GetPixel(310, 47).ToArgb());
                // The legend boxes sit at x 310, spaced 20 pixels apart (y 47, 67, 87), in the
                // same order as the slices.
                Assert.Equal(Color.Green.ToArgb(), pie.GetPixel(310, 67).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), pie.GetPixel(310, 87).ToArgb());
            }
        }

        [Fact]
        public void ValidateCodeDrawsCharactersOfItsSet()
        {
            ValidateCode code = new ValidateCode();
            // RandomChar picks four characters from the comma-separated CharCollection; a set with
            // only "x" makes the result fully predictable.
            string text = code.RandomChar();
            Assert.Equal(4, text.Length);
            Assert.All(text, c => Assert.Contains(c.ToString(), code.CharCollection.Split(',')));
            code.CharCollection = "x";
            Assert.Equal("xxxx", code.RandomChar());
            using (Bitmap image = code.CreateCode(text))
            {
                Color background = Color.WhiteSmoke;
                // Counts the pixels that differ from WhiteSmoke; a count between 20 and half the
                // image means text was drawn without filling the whole picture.
                int drawn = Enumerable.Range(0, image.Width * image.Height).Count(p => image.GetPixel(p % image.Width, p / image.Width).ToArgb() != background.ToArgb());
                Assert.InRange(drawn, 20, image.Width * image.Height / 2);
            }
        }
    }
}
