/*
 * Tests DBase.readdBaseFile by writing small dBase files byte by byte to the temp folder, reading
 * them back and checking substrings of the returned text. schreibeDbf builds each file, and lies
 * reads it under invariant culture and then deletes it. The cases cover field type mapping,
 * skipped deleted records, reading past memo and unknown fields, a header with backlink, and a
 * missing file.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace DBase_Test.Tests
{
    public class DBaseTests
    {
        // Schreibt eine dBase-Datei: Header, je Feld 32 Byte, 0x0D, bei Id 0x30 noch 263 Byte Backlink,
        // die Datensätze (jeweils mit Statusbyte), 0x1A.
        private static string schreibeDbf(byte id, (string name, char typ, byte size, byte nk)[] felder, params string[] saetze)
        {
            var filename = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dbf");
            var backlink = id == 0x30 ? 263 : 0;
            using (var w = new BinaryWriter(File.Create(filename)))
            {
                w.Write(new byte[] { id, 124, 1, 15 });
                w.Write((uint)saetze.Length);
                // Five fields give 32 + 160 + 1 = 193 bytes.
                w.Write((ushort)(32 + 32 * felder.Length + 1 + backlink));
                // The status byte counts as well: in the first test 1 + 8 + 4 + 7 + 1 + 8 = 29,
                // which is the length of each record string.
                w.Write((ushort)(1 + felder.Sum(f => f.size)));
                // 4 + 4 + 2 + 2 + 20 bytes complete the 32-byte header.
                w.Write(new byte[20]);
                foreach (var f in felder)
                {
                    // Names are zero-padded to 11 bytes, and a longer name makes CopyTo throw.
                    var name = new byte[11];
                    Encoding.ASCII.GetBytes(f.name).CopyTo(name, 0);
                    w.Write(name);
                    w.Write((byte)f.typ);
                    // Together 11 + 1 + 4 + 1 + 1 + 14 makes a 32-byte descriptor.
                    w.Write(0u);
                    w.Write(f.size);
                    w.Write(f.nk);
                    w.Write(new byte[14]);
                }
                w.Write((byte)0x0D);
                w.Write(new byte[backlink]);
                // Callers must pass strings exactly one record long, starting with the status
                // character.
                foreach (var s in saetze) w.Write(Encoding.ASCII.GetBytes(s));
                w.Write((byte)0x1A);
            }
            return filename;
        }

        private static string lies(string filename)
        {
            // Under invariant culture, decimals print with a dot, such as 3.5.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // The finally block deletes the file even if reading throws.
            try { return new DBase().readdBaseFile(filename); }
            finally { File.Delete(filename); }
        }

        [Fact]
        public void readdBaseFile_zeigtHeaderFelderUndNurLebendeDatensaetze()
        {
            var text = lies(schreibeDbf(0x03,
                new[] { ("NAME", 'C', (byte)8, (byte)0), ("ANZ", 'N', (byte)4, (byte)0), ("PREIS", 'N', (byte)7, (byte)2),
                        ("AKTIV", 'L', (byte)1, (byte)0), ("DATUM", 'D', (byte)8, (byte)0) },
                " Erste     12   3.50T20240115",
                "*Weg        5   1.00F20230101",
                " Zweite     7  10.25F20231231"));

            Assert.Contains("Anz-Datensätze: 3", text);
            // An N field with zero decimals is reported as I, and one with decimals as F.
            Assert.Contains("fieldname: ANZ\r\nTyp: I\r\n", text);
            Assert.Contains("fieldname: PREIS\r\nTyp: F\r\n", text);
            // The header claims 3 records, but the '*' record is skipped, leaving 2.
            Assert.Contains("anzDatensaetze:2" + Environment.NewLine, text);
            Assert.Contains(Environment.NewLine + "Erste     12     3.5     True     20240115     " + Environment.NewLine, text);
            Assert.Contains(Environment.NewLine + "Zweite     7     10.25     False     20231231     " + Environment.NewLine, text);
            Assert.DoesNotContain("Weg", text);
        }

        [Fact]
        public void readdBaseFile_liestNachMemofeldUndUnbekanntemFeldtypWeiter()
        {
            // If the M and B fields were not skipped by their full 10 bytes, NAME would not line
            // up.
            var text = lies(schreibeDbf(0x83,
                new[] { ("ID", 'N', (byte)4, (byte)0), ("NOTE", 'M', (byte)10, (byte)0), ("BILD", 'B', (byte)10, (byte)0),
                        ("NAME", 'C', (byte)8, (byte)0) },
                "    1         1         1Erste   ",
                "    2         2         2Zweite  "));

            Assert.Contains("anzDatensaetze:2" + Environment.NewLine + "1     Erste     " + Environment.NewLine
                + "2     Zweite     " + Environment.NewLine, text);
        }

        [Fact]
        public void readdBaseFile_liestDatensaetzeAbHeadersize()
        {
            var text = lies(schreibeDbf(0x30, new[] { ("NAME", 'C', (byte)8, (byte)0) }, " Erste   "));

            Assert.Contains("anzDatensaetze:1" + Environment.NewLine + "Erste     " + Environment.NewLine, text);
        }

        [Fact]
        public void readdBaseFile_meldetFehlendeDatei()
        {
            var filename = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dbf");

            // No file exists, so the method returns error text instead of throwing.
            var text = new DBase().readdBaseFile(filename);

            Assert.StartsWith("Fehler beim Öffnen der Datei:", text);
            Assert.Contains(filename, text);
        }
    }
}
