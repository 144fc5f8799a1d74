/*
 * Parses a dBASE table file byte by byte and returns a text report of the header, the field
 * descriptors, the count of records not marked deleted and each such record's values.
 * readdBaseFile reads the 32-byte header through Dbheader3_rec, then 32-byte Field_rec descriptors
 * until a 0x0D byte, seeks to the header size and lets Row.loadRow decode each record field by
 * field in descriptor order. Any exception stops parsing. The report then holds whatever was
 * appended before it, followed by the file name and the exception text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace DBase_Test
{
    public class DBase
    {
        public string readdBaseFile(string filename)
        {
            var sb2 = new StringBuilder();
            var rows = new List<Row>();

            FileStream inStream=null;
            BinaryReader reader=null;

            try
            {
                var h = new Dbheader3_rec();

                inStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
                reader = new BinaryReader(inStream);

                h.load(reader);

                sb2.AppendLine("Header: ");
                sb2.AppendLine(h.ToString());

                var fields = new List<Field_rec>();

                while (true)
                {

                    var field = new Field_rec();
                    field.load(reader);
                    fields.Add(field);
                    // Da letztes Feld oft verkürzt ist auf 0x0D folgt immer 0x0D !!
                    var pos = inStream.Position;

                    // After each descriptor one byte is peeked: 0x0D ends the descriptor list, and
                    // any other byte is the start of the next descriptor, so the stream is moved
                    // back to pos.
                    var x = reader.ReadByte();
                    if (x == 0x0D) break;
                    inStream.Seek(pos, SeekOrigin.Begin);
                }
                // headersize from the header decides where records start, since bytes may lie
                // between the 0x0D terminator and the first record.
                inStream.Seek(h.headersize, SeekOrigin.Begin); // Datensätze beginnen nach dem Header, evtl. nach weiteren Bytes
                sb2.AppendLine();
                sb2.AppendLine("Felder");
                foreach (var f in fields) sb2.AppendLine(f.ToString());

                while (true)
                {
                    // für jeden Datensatz
                    var status = reader.ReadByte();
                    // Each record starts with one status byte, and 0x1A marks the end of data. A
                    // file that ends without 0x1A makes ReadByte throw at end of stream, and the
                    // report ends with that exception.
                    if (status == 0x1A) break; // End of file

                    var r = new Row();
                    r.loadRow(reader, fields);
                    // Deleted records are still read in full so that the stream stays aligned to
                    // the next record.
                    if (status != 0x2A) rows.Add(r); // bei den gelöschten wird Statusflag auf 0x2A (*) gesetzt
                }

                // Can be smaller than anzrec from the header, because deleted records are not
                // counted.
                var anz = rows.Count;   // Anzahl der Datensätze (hängt von vorher evtl. gelöschten Datensätze ab)
                sb2.AppendLine("anzDatensaetze:" + anz);
                foreach (var r in rows)
                {
                    r.printFields(sb2);
                }
                reader.Close();
                inStream.Close();
            }
            catch (Exception ex)
            {
                sb2.AppendLine("Fehler beim Öffnen der Datei:");
                sb2.Append("  ");
                sb2.AppendLine(filename);
                sb2.AppendLine("Fehlermeldung:");
                sb2.Append("  ");
                sb2.AppendLine(ex.ToString());
                // Only streams that were actually created get closed, since an exception in the
                // FileStream constructor leaves both null.
                if(reader!=null)reader.Close();
                if(inStream!=null)inStream.Close();
            }
            return sb2.ToString();
        }

        #region Daten-klassen  //===================================================================
        /// <summary>
        /// Mirrors the 32-byte dBASE header: four single bytes, a 4-byte record count, two 2-byte
        /// sizes and 20 bytes that are skipped.
        /// </summary>
        private class Dbheader3_rec
        {

            public byte id;
            public byte jahr;
            public byte monat;
            public byte tag;
            public uint anzrec;
            public UInt16 headersize;
            public UInt16 recsize;
            /// <summary>
            /// Allocated in the constructor, but load reads past the 20 bytes without storing them
            /// here.
            /// </summary>
            public byte[] dummy;
            public Dbheader3_rec()
            {
                dummy = new byte[20];
                id = 0;
                jahr = 0;
                tag = 0;
                monat = 0;
                anzrec = 0;
                headersize = 0;
                recsize = 0;
            }
            public void load(BinaryReader inStream)
            {
                id = inStream.ReadByte();
                jahr = inStream.ReadByte();
                monat = inStream.ReadByte();
                tag = inStream.ReadByte();
                anzrec = inStream.ReadUInt32();
                headersize = inStream.ReadUInt16();
                recsize = inStream.ReadUInt16();
                for (var i = 0; i < 20; i++)
                    inStream.ReadByte();
            }

            /// <summary>
            /// The date bytes are printed as stored, so the year appears as its raw byte value.
            /// </summary>
            public override string ToString()
            {
                return "Id: " + id + "\r\n" +
                    "Datum: " + jahr + "." + monat + "." + tag + "\r\n" +
                    "Anz-Datensätze: " + anzrec + "\r\n" +
                    "Headersize: " + headersize + "\r\n" +
                    "Länge eines Datensatzes: " + recsize;
            }
        }
        //===============================================================
        private class Field_rec
        {
            /// <summary>
            /// Shared by every Field_rec instance and cleared before each use.
            /// </summary>
            private static readonly StringBuilder sb = new StringBuilder();
            public string fieldname;
            public char typ;
            public uint fieldadr;
            public byte size;
            public byte nk;
            public UInt16 offset;
            public Field_rec()
            {
                fieldname = "";
                typ = ' ';
                fieldadr = 0;
                size = 0;
                nk = 0;
                offset = 0;
            }

            /// <summary>
            /// A 32-byte descriptor: an 11-byte name cut at its first zero byte, with each byte
            /// mapped directly to one char, then type, 4-byte address, size, decimal count and 14
            /// skipped bytes.
            /// </summary>
            public void load(BinaryReader inStream)
            {
                var dummy = inStream.ReadBytes(11);
                sb.Clear();
                foreach (var bx in dummy)
                {
                    if (bx == 0) break;
                    sb.Append((char)bx);
                }
                fieldname = sb.ToString();
                typ = (char)inStream.ReadByte();
                fieldadr = inStream.ReadUInt32();
                size = inStream.ReadByte();
                nk = inStream.ReadByte();
                // 'N' is replaced by 'I' when there are no decimals and by 'F' otherwise, so
                // Row.loadRow never sees 'N'.
                if (typ == 'N') // distinguish integer/float
                {
                    if (nk == 0) typ = 'I'; else typ = 'F';
                }
                for (var i = 0; i < 14; i++)
                    inStream.ReadByte();
            }
            public override string ToString()
            {
                return "fieldname: " + fieldname + "\r\n" +
                "Typ: " + typ + "\r\n" +
                "size: " + size + "\r\n" +
                "nk: " + nk + "\r\n";

            }
        }
        //===============================================================
        private class Row
        {
            /// <summary>
            /// sb and dummy are static and shared by all Row instances, and dummy is replaced by
            /// each ReadBytes call.
            /// </summary>
            private static readonly StringBuilder sb = new StringBuilder();
            private static byte[] dummy = new byte[255];
            /// <summary>
            /// Fields of type M or of an unknown type are read but add nothing, so the list can be
            /// shorter than the field list and its positions then no longer match the descriptors.
            /// </summary>
            public List<object> attribs = new List<object>(); // Liste von Attributen, Typen parallel zum Header

            /// <summary>
            /// The parameter sb hides the static sb, so values go into the caller's report.
            /// </summary>
            public void printFields(StringBuilder sb)
            {
                foreach (var a in attribs)
                {
                    sb.Append(a.ToString());
                    sb.Append("     ");

                }
                sb.AppendLine();
            }
            public void loadRow(BinaryReader inStream, List<Field_rec> fieldlist)
            {
                foreach (var f in fieldlist)
                {
                    switch (f.typ)
                    {
                        // Each byte becomes one char, and the text is trimmed of its padding.
                        case 'C':
                            dummy = inStream.ReadBytes(f.size);
                            sb.Clear();
                            for (var i = 0; i < f.size; i++)
                                sb.Append((char)dummy[i]);
                            var s = sb.ToString();
                            attribs.Add(s.Trim());
                            break;
                        // int.TryParse uses the current culture and allows surrounding spaces, so
                        // "   42" gives 42. Blank, non-numeric or out-of-range text gives 0.
                        case 'I':
                            dummy = inStream.ReadBytes(f.size);
                            sb.Clear();
                            for (var i = 0; i < f.size; i++)
                                sb.Append((char)dummy[i]);
                            s = sb.ToString();
                            int iV;
                            if (int.TryParse(s, out iV))
                                attribs.Add(iV);
                            else attribs.Add(0);
                            break;
                        // Parsed in the invariant culture with sign and decimal point, so "-3.50"
                        // gives -3.5. Exponents or blank fields give 0.0.
                        case 'F':
                            dummy = inStream.ReadBytes(f.size);
                            sb.Clear();
                            for (var i = 0; i < f.size; i++)
                                sb.Append((char)dummy[i]);
                            s = sb.ToString().Trim();
                            double dV;
                            if (double.TryParse(s, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out dV))
                                attribs.Add(dV);
                            else attribs.Add(0.0);
                            break;
                        // True only for T, t, Y, y, True or Wahr after trimming. Every other text,
                        // "F" or "?" for example, gives false.
                        case 'L':
                            dummy = inStream.ReadBytes(f.size);
                            var ls = Encoding.ASCII.GetString(dummy).Trim();
                            attribs.Add(ls.Equals("T") || ls.Equals("t") || ls.Equals("Y") || ls.Equals("y") || ls.Equals("True") || ls.Equals("Wahr"));
                            break;
                        // Kept as raw untrimmed text, with no date conversion.
                        case 'D':
                            dummy = inStream.ReadBytes(f.size);
                            sb.Clear();
                            for (var i = 0; i < f.size; i++)
                                sb.Append((char)dummy[i]);
                            s = sb.ToString();
                            attribs.Add(s);
                            break;
                        // The field bytes are only skipped. Memo contents are not read.
                        case 'M':
                        default:
                            dummy = inStream.ReadBytes(f.size);
                            break;
                    }
                }
            }
        }
        #endregion
    }
}
