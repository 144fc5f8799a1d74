/*
 * Static helpers for a WPF program: saving and restoring window geometry in the registry, typed
 * read/write wrappers for HKEY_CURRENT_USER and HKEY_LOCAL_MACHINE, filename and path splitting,
 * catalogue key extraction, date strings, character escaping, message boxes and TextBox number
 * checks. The registry wrappers catch every exception, show it through ErrorMsg and return a
 * neutral value (0, "" or false). A caller therefore can't tell a missing value from a failed
 * read. writeWindowPosition2Registry and setWindowPositionFromRegistry use the same four value
 * names built from the title, so both must be called with the same regadr and title.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace DBase_Test
{
    public class Basis
    {
        #region WindowPosition   //==================================================================

        /// <summary>
        /// Each of the four values read here is 0 when the key or value is missing, so top &gt; 0
        /// fails on a first start and the fallback position is used. The stored geometry is only
        /// applied when top is positive, the top minus half the height (height&gt;&gt;1) is not
        /// below the virtual screen height, left lies inside the virtual screen's horizontal range
        /// and width exceeds 50. Example: top 1200, height 600, screen height 1080 gives 1200 - 300
        /// = 900, which passes.
        /// </summary>
        public static void setWindowPositionFromRegistry(Window dialog, string regadr, string title)  // WindowPosition aus Registry setzen
        {
            var top = ReadRegInt(regadr, title + "_Top1");
            var left = ReadRegInt(regadr, title + "_Left1");
            var width = ReadRegInt(regadr, title + "_Width1");
            var height = ReadRegInt(regadr, title + "_Height1");

            var swL = (int)SystemParameters.VirtualScreenLeft;
            var swW = (int)SystemParameters.VirtualScreenWidth;
            var swH = (int)SystemParameters.VirtualScreenHeight;

            // The fallback branch sets only Top and Left, so Width and Height keep whatever the
            // window already had.
            if (top > 0 && top - (height>>1) <= swH && left >= swL && left <= swL + swW && width>50)
            { dialog.Top = top; dialog.Left = left; dialog.Width = width; dialog.Height = height; } // sonst Standardposition
            else  // StandardFensterposition
            { dialog.Top = 100; dialog.Left = 20; }
        }
        /// <summary>
        /// Window coordinates are doubles and are cut to int by the casts before being stored as
        /// DWORD values.
        /// </summary>
        public static void writeWindowPosition2Registry(Window dialog, string regadr, string title)  // WindowPosition in Registry schreiben
        {
            WriteRegInt(regadr, title + "_Top1", (int)dialog.Top);
            WriteRegInt(regadr, title + "_Left1", (int)dialog.Left);
            WriteRegInt(regadr, title + "_Width1", (int)dialog.Width);
            WriteRegInt(regadr, title + "_Height1", (int)dialog.Height);
        }
        /// <summary>
        /// Only the calendar day of each last write time is compared, packed as year*10000 +
        /// month*100 + day so that a later day gives a larger number. Two writes on the same day
        /// count as not newer. A missing destination always counts as newer.
        /// </summary>
        public static bool isSourceNewer(string sourceFilename, string destFilename)
        {
            if (File.Exists(destFilename))
            {
                var iS = new FileInfo(sourceFilename);
                var dS = iS.LastWriteTime;
                var nS = dS.Year * 10000 + dS.Month * 100 + dS.Day;
                var iD = new FileInfo(destFilename);
                var dD = iD.LastWriteTime;
                var nD = dD.Year * 10000 + dD.Month * 100 + dD.Day;
                return nS > nD;
            }
            else return true;
        }
        #endregion

        #region Katalognummern   //==================================================================

        /// <summary>
        /// trennt vom Filenamemen oder der CD-Katalognummer die ersten 5 Zeichen ab (nach dem '_' oder '-') 
        /// </summary>
        public static string getKatalogKeyLeft(string value)
        {
            var key = "";
            // Inputs of five characters or fewer come back unchanged, '-' and '_' included. Longer
            // inputs lose every '-' and '_' before the first five characters are taken, e.g.
            // "AB-12_345" becomes "AB12345" and then "AB123". If stripping leaves five or fewer,
            // that stripped string is returned.
            if (value.Length > 5)
            {
                value = value.Replace("-", "");
                value = value.Replace("_", "");
                key = value.Length > 5 ? value.Substring(0, 5) : value;
            }
            else key = value;
            return key;
        }
        /// <summary>
        /// trennt vom Filenamemen oder der CD-Katalognummer die letzten 6 Zeichen ab (nach dem '_' oder '-') 
        /// </summary>
        public static string getKatalogKeyRight(string value)
        {
            var key = "";
            // Same as getKatalogKeyLeft but keeps the last six characters: "AB-12_3456" becomes
            // "AB123456" and then "123456". A null value throws on Length in both methods.
            if (value.Length > 6)
            {
                value = value.Replace("-", "");
                value = value.Replace("_", "");
                key = value.Length > 6 ? value.Substring(value.Length - 6, 6) : value;
            }
            else key = value;
            return key;
        }

        #endregion

        #region Pfad-Methoden   //==================================================================

        public static string getProgPath2()
        {
            // Based on the current working directory, which can differ from the folder returned by
            // getProgPath.
            return Environment.CurrentDirectory.EndsWith("\\") ? Environment.CurrentDirectory : Environment.CurrentDirectory + "\\";
        }
        /// <summary>
        /// Takes the program path from the first command-line argument and keeps everything up to
        /// and including its last backslash, e.g. "dir\prog.exe" gives "dir\".
        /// </summary>
        public static string getProgPath()
        {
            var commandline = Environment.GetCommandLineArgs();
            var fullPathFilename = commandline[0];
            var pos = fullPathFilename.LastIndexOf("\\");
            var path = fullPathFilename.Substring(0, pos + 1);
            // With no backslash, pos is -1, the substring is empty and the result becomes "\".
            if (!path.EndsWith("\\")) path += "\\";

            return path;
        }
        #endregion

        #region Datum   //=========================================================================	
        /// <summary>
        /// NowDay, NowMonth and NowYear each read DateTime.Now on their own, so calling them one
        /// after another around midnight can mix values from two different days.
        /// </summary>
        public static int NowDay()
        {
            var dt = DateTime.Now;
            return dt.Day;
        }
        public static int NowMonth()
        {
            var dt = DateTime.Now;
            return dt.Month;
        }
        public static int NowYear()
        {
            var dt = DateTime.Now;
            return dt.Year;
        }
        public static string NowDate()
        {
            var dt = DateTime.Now;
            // Day and month are padded to two digits and the year is not, giving the form
            // dd.mm.yyyy.
            return dt.Day.ToString("00") + "." + dt.Month.ToString("00") + "." + dt.Year;
        }
        public static string getDatumBackup()
        {
            var dt = DateTime.Now;
            // Year first, with zero-padded month and day, so these strings sort in time order when
            // compared as text.
            return dt.Year + "-" + dt.Month.ToString("00") + "-" + dt.Day.ToString("00");
        }
        public static string getTimeBackup()
        {
            var dt = DateTime.Now;
            // Uses the 24-hour clock with '-' in place of ':', because DeleteBadFilenameChars
            // strips ':' and CheckFilename rejects it.
            return dt.Hour.ToString("00") + "-" + dt.Minute.ToString("00");
        }
        #endregion

        #region Unicode's ersetzen

        public static string UML(string input)
        {
            // null yields an empty string rather than an exception.
            if (input == null) return "";

            // Replaces umlauts and ß with decimal numeric character references and escapes '<' and
            // '>' the same way. '&' is left as it is.
            var ret = input.Replace("ä", "&#228;");
            ret = ret.Replace("ä", "&#228;");
            ret = ret.Replace("Ä", "&#196;");
            ret = ret.Replace("ö", "&#246;");
            ret = ret.Replace("Ö", "&#214;");
            ret = ret.Replace("ü", "&#252;");
            ret = ret.Replace("Ü", "&#220;");
            ret = ret.Replace("ß", "&#223;");
            ret = ret.Replace(">", "&#62;");
            ret = ret.Replace("<", "&#60;");
            return ret;
        }
        #endregion

        #region Message   //========================================================================
        public static MessageBoxResult readYesNoCancel(string message, string title)
        {
            // The caller gets the raw result so that Cancel can be told apart from No.
            return MessageBox.Show(message, title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
        }
        public static bool readYesNo(string message, string title)
        {
            // True only when Yes was chosen.
            return (MessageBox.Show(message, title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes);
        }
        public static void Message(string text, string title)
        {
            // Asterisk shows the information icon, while ErrorMsg below uses Hand, the error icon.
            MessageBox.Show(text, title, MessageBoxButton.OK, MessageBoxImage.Asterisk);

        }
        public static void ErrorMsg(string text, string title)
        {
            MessageBox.Show(text, title, MessageBoxButton.OK, MessageBoxImage.Hand);

        }
        #endregion

        #region Dateinamen/Path   //================================================================
        public static bool createPath(string path)
        {
            try
            {
                // CreateDirectory also creates missing parent folders and succeeds when the folder
                // already exists. Any exception turns into false, with no message.
                Directory.CreateDirectory(path);
                return true;
            }
            catch { return false; };

        }
        public static string DeleteBadFilenameChars(string input)
        {
            // Deletes each listed character wherever it occurs. The result can be empty, which
            // CheckFilename rejects. A null input throws.
            var ret = input.Replace(";", "");
            ret = ret.Replace(":", "");
            ret = ret.Replace(",", "");
            ret = ret.Replace("=", "");
            ret = ret.Replace("+", "");
            ret = ret.Replace("<", "");
            ret = ret.Replace(">", "");
            ret = ret.Replace("|", "");
            ret = ret.Replace("\"", "");
            ret = ret.Replace("/", "");
            ret = ret.Replace("\\", "");
            ret = ret.Replace("[", "");
            ret = ret.Replace("]", "");
            ret = ret.Replace("{", "");
            ret = ret.Replace("}", "");
            ret = ret.Replace("*", "");
            ret = ret.Replace("?", "");
            return ret;
        }
        /// <summary>
        /// keine Pfad, keine Sonderzeichen zugelassen
        /// </summary>
        public static bool CheckFilename(string filename)
        {
            // An empty name is rejected. After that the name is only checked against the nine
            // characters in the switch, so characters such as ';' or '[' that
            // DeleteBadFilenameChars strips pass here. The loop does not stop at the first bad
            // character, which does not change the result.
            if (filename.Length == 0) return false;
            var ret = true;
            for (var i = 0; i < filename.Length; i++)
            {
                switch (filename.Substring(i, 1))
                {
                    case "\\":
                        ret = false;
                        break;
                    case "/":
                        ret = false;
                        break;
                    case ":":
                        ret = false;
                        break;
                    case "?":
                        ret = false;
                        break;
                    case "*":
                        ret = false;
                        break;
                    case "\"":
                        ret = false;
                        break;
                    case "<":
                        ret = false;
                        break;
                    case ">":
                        ret = false;
                        break;
                    case "|":
                        ret = false;
                        break;
                }
            }
            return ret;
        }
        //----------------------------------------------------------------------------
        public static void splitFilename(string pathFilename, out string path, out string filename)
        {

            // Only the backslash counts as a separator, so '/' stays in the filename part.
            // "a\b\c.txt" gives path "a\b\" with its trailing backslash and filename "c.txt".
            // Without a backslash, path is "".
            var pos = pathFilename.LastIndexOf("\\");
            if (pos >= 0)
            {
                path = pathFilename.Substring(0, pos + 1);
                filename = pathFilename.Substring(pos + 1);
            }
            else
            {
                filename = pathFilename;
                path = "";
            }
        }
        public static void splitFilename(string sPathFilename, out string path, out string name, out string ext)
        {
            var sFilename = sPathFilename;
            // The path is split off first so that a dot in a folder name cannot be taken for the
            // extension.
            var pos = sFilename.LastIndexOf('\\');
            if (pos >= 0)
            {
                path = sFilename.Substring(0, pos + 1);
                sFilename = sFilename.Substring(pos + 1);
            }
            else path = "";
            // The last dot decides, and ext keeps the dot: "archive.tar.gz" gives name
            // "archive.tar" and ext ".gz", and ".ini" gives an empty name.
            pos = sFilename.LastIndexOf('.');
            if (pos >= 0)
            {
                name = sFilename.Substring(0, pos);
                ext = sFilename.Substring(pos);
            }
            else
            {
                name = sFilename;
                ext = "";
            }
        }
        public static string HeaderFolder(string path)
        {
            // Paths of three characters or fewer, such as a drive root, come back unchanged.
            if (path.Length <= 3) return path;
            if (path.EndsWith(@"\"))
            {
                path = path.Substring(0, path.Length - 1);
            }
            var pos = path.LastIndexOf(@"\");
            if (pos >= 0)
            {
                string[] d = { @"\" };
                var s = path.Split(d, StringSplitOptions.None);
                // Paths with more than two segments are shortened to the first three characters
                // plus "..." plus the last folder, e.g. "C:\a\b\c" becomes "C:\...c". "C:\a\" has
                // its trailing backslash removed and, with two segments, comes back as "C:\a".
                return (s.Length <= 2) ? path : path.Substring(0, 3) + "..." + path.Substring(pos + 1);
            }
            return path;
        }
        /// <summary>
        /// Drops one trailing backslash and returns the text after the last remaining one, e.g.
        /// "C:\a\b\" gives "b". Paths of three characters or fewer come back unchanged.
        /// </summary>
        public static string getLastFolder(string path)
        {
            if (path.Length <= 3) return path;
            if (path.EndsWith(@"\"))
            {
                path = path.Substring(0, path.Length - 1);
            }
            var pos = path.LastIndexOf(@"\");
            if (pos >= 0)
            {
                return path.Substring(pos + 1);
            }
            return path;
        }
        public static string getPath(string filename)
        {
            // Same split as the two-output splitFilename: the folder part keeps its trailing
            // backslash, and the result is "" when there is none.
            var pos = filename.LastIndexOf("\\");
            if (pos >= 0)
            {
                return filename.Substring(0, pos + 1);
            }

            return "";
        }

        public static string getFilename(string sPathFilename)
        {
            var pos = sPathFilename.LastIndexOf('\\');
            return pos >= 0 ? sPathFilename.Substring(pos + 1) : sPathFilename;
        }

        #endregion

        #region Registry-Zugriff  //================================================================

        /// <summary>
        /// OpenSubKey opens the key read-only. A missing key or value gives "", and any value type
        /// is turned into text through ToString.
        /// </summary>
        public static string ReadRegString(string root, string KeyName)
        {
            try
            {
                string sValue;
                var rk = Registry.CurrentUser.OpenSubKey(root);
                if (rk == null) { return ""; }
                if (rk.GetValue(KeyName) != null) sValue = rk.GetValue(KeyName).ToString();
                else sValue = "";
                rk.Close();
                return sValue;
            }
            catch (Exception ex)
            {
                ErrorMsg(ex.ToString(), "Writing registry " + KeyName.ToUpper());
                return "";
            }
        }
        public static long ReadRegLong(string root, string KeyName)
        {
            try
            {
                // The stored value goes through text and Convert.ToUInt64, so text with a minus
                // sign throws and ends in the catch branch (message box, result 0). Values above
                // long.MaxValue come back negative after the cast.
                long lValue;
                var rk = Registry.CurrentUser.OpenSubKey(root);
                if (rk == null) { return 0; }
                if (rk.GetValue(KeyName) != null)
                {
                    var sValue = rk.GetValue(KeyName) + "";
                    lValue = (long)Convert.ToUInt64(sValue);
                }
                else lValue = 0;
                rk.Close();
                return lValue;
            }
            catch (Exception ex)
            {
                ErrorMsg(ex.ToString(), "Reading registry long" + KeyName.ToUpper());
                return 0;
            }
        }
        public static int ReadRegInt(string root, string KeyName)
        {
            try
            {
                int iValue;
                var rk = Registry.CurrentUser.OpenSubKey(root);
                if (rk == null) { return 0; }
                if (rk.GetValue(KeyName) != null)
                {
                    var sValue = rk.GetValue(KeyName) + "";
                    // Works for DWORD values and for string values that hold an integer. Any other
                    // text throws FormatException, which shows a message box and returns 0.
                    iValue = Convert.ToInt32(sValue);
                }
                else iValue = 0;
                rk.Close();
                return iValue;
            }
            catch (Exception ex)
            {
                ErrorMsg(ex.ToString(), "Reading registry int" + KeyName.ToUpper());
                return 0;
            }
        }
        public static ulong ReadRegULong(string root, string KeyName)
        {
            string sValue;
            ulong lValue = 0;
            try
            {
                var rk = Registry.CurrentUser.OpenSubKey(root);
                if (rk == null) { return 0; }
                if (rk.GetValue(KeyName) != null)
                {
                    sValue = rk.GetValue(KeyName) + "";
                    lValue = Convert.ToUInt64(sValue);
                }
                else lValue = 0;
                rk.Close();
                return lValue;
            }
            catch (Exception ex)
            {
                ErrorMsg(ex.ToString(), "Reading registry double" + KeyName.ToUpper());
                return 0;
            }
        }

        public static double ReadRegDouble(string root, string KeyName)
        {
            string sValue;
            double lValue = 0;
            try
            {
                var rk = Registry.CurrentUser.OpenSubKey(root);
                if (rk == null) { return 0; }
                if (rk.GetValue(KeyName) != null)
                {
                    sValue = rk.GetValue(KeyName) + "";
                    lValue = Convert.ToDouble(sValue);
                }
                else lValue = 0;
                rk.Close();
                return lValue;
            }
            catch (Exception ex)
            {
                ErrorMsg(ex.ToString(), "Reading registry double" + KeyName.ToUpper());
                return 0;
            }
        }
        public static bool ReadRegBool(string root, string KeyName)
        {
            try
            {
                bool bValue;
                var rk = Registry.CurrentUser.OpenSubKey(root);
                if (rk == null) { return false; }
                if (rk.GetValue(KeyName) != null)
                {
                    // The cast only works for DWORD values such as those written by WriteRegBool.
                    // A string value throws InvalidCastException and the result is false. Only the
                    // value 1 counts as true.
                    var iValue = (int)rk.GetValue(KeyName);
                    bValue = (iValue == 1);
                }
                else bValue = false;
                rk.Close();
                return bValue;
            }
            catch (Exception ex)
            {
                ErrorMsg(ex.ToString(), "Reading registry bool" + KeyName.ToUpper());
                return false;
            }
        }
        public static bool WriteRegString(string root, string KeyName, string Value)
        {
            try
            {
                // CreateSubKey opens the key for writing and creates it if it is missing. Each
                // writer returns true on success and false after showing the exception.
                var rk = Registry.CurrentUser.CreateSubKey(root);
                if (rk == null) { return false; }
                rk.SetValue(KeyName, Value, RegistryValueKind.String);

                rk.Close();
                return true;
            }
            catch (Exception ex) { ErrorMsg(ex.ToString(), "Writing registry string" + KeyName.ToUpper()); return false; }
        }
        public static bool WriteRegULong(string root, string KeyName, ulong Value)
        {
            try
            {
                var rk = Registry.CurrentUser.CreateSubKey(root);
                if (rk == null) { return false; }
                // Stored as a 64-bit QWORD, the form ReadRegULong expects to read back.
                rk.SetValue(KeyName, Value, RegistryValueKind.QWord);
                rk.Close();
                return true;
            }
            catch (Exception ex) { ErrorMsg(ex.ToString(), "Writing registry long" + KeyName.ToUpper()); return false; }
        }

        public static bool WriteRegInt(string root, string KeyName, int Value)
        {
            try
            {
                var rk = Registry.CurrentUser.CreateSubKey(root);
                if (rk == null) { return false; }
                // DWORD matches what ReadRegInt and setWindowPositionFromRegistry read back.
                rk.SetValue(KeyName, Value, RegistryValueKind.DWord);
                rk.Close();
                return true;
            }
            catch (Exception ex) { ErrorMsg(ex.ToString(), "Writing registry int" + KeyName.ToUpper()); return false; }
        }
        public static bool WriteRegDouble(string root, string KeyName, double Value)
        {
            try
            {
                var rk = Registry.CurrentUser.CreateSubKey(root);
                if (rk == null) { return false; }
                // Stored as text in the current culture, not as a binary number, which is why
                // ReadRegDouble parses with the current culture.
                rk.SetValue(KeyName, Value.ToString(), RegistryValueKind.String);
                rk.Close();
                return true;
            }
            catch (Exception ex) { ErrorMsg(ex.ToString(), "Writing registry double" + KeyName.ToUpper()); return false; }
        }
        public static bool WriteRegBool(string root, string KeyName, bool Value)
        {
            try
            {
                var rk = Registry.CurrentUser.CreateSubKey(root);
                if (rk == null) { return false; }
                // true and false become DWORD 1 and 0, the only form ReadRegBool can unbox.
                if (Value) rk.SetValue(KeyName, 1, RegistryValueKind.DWord);
                else rk.SetValue(KeyName, 0, RegistryValueKind.DWord);
                rk.Close();
                return true;
            }
            catch (Exception ex) { ErrorMsg(ex.ToString(), "Writing registry bool" + KeyName.ToUpper()); return false; }
        }
        #endregion

        #region try...

        public static bool tryDecimal(string error, TextBox tItem, out decimal deci)
        {
            // A comma is turned into a dot and the text is parsed in the invariant culture with
            // only a decimal point allowed, so "1,5" gives 1.5. Signs, thousands separators and
            // inner spaces fail, e.g. "1.000,5" becomes "1.000.5" and fails. On every failure the
            // message is shown, the TextBox gets focus and false is returned.
            if (!decimal.TryParse(tItem.Text.Trim().Replace(',', '.'), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out deci))
            {
                ErrorMsg(error, "Hinweis"); tItem.Focus(); return false;
            }
            // Values below 0.1 are rejected, so 0 and 0.05 get the "positive value" message.
            if (deci < 0.1M)
            {
                ErrorMsg("Bitte geben Sie einen positiven Wert ein", "Hinweis"); tItem.Focus(); return false;
            }
            return true;
        }

        public static bool tryDecimalPosNeg(string error, TextBox tItem, out decimal deci)
        {
            // Same parsing as tryDecimal with a leading sign also allowed, and no lower limit.
            if (!decimal.TryParse(tItem.Text.Trim().Replace(',', '.'), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out deci))
            {
                ErrorMsg(error, "Hinweis"); tItem.Focus(); return false;
            }
            return true;
        }
        public static bool tryDouble(string error, TextBox tItem, out double dValue)
        {
            // Parsed like tryDecimal, but 0 and values below 0.1 are accepted here.
            if (!double.TryParse(tItem.Text.Trim().Replace(',', '.'), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out dValue))
            {
                ErrorMsg(error, "Hinweis"); tItem.Focus(); return false;
            }
            if (dValue < 0)
            {
                ErrorMsg("Bitte geben Sie einen positiven Wert ein", "Hinweis"); tItem.Focus(); return false;
            }
            return true;
        }
        public static bool tryInt(string error, TextBox tItem, out int iValue)
        {
            // int.TryParse uses the current culture and allows a sign and surrounding spaces.
            if (!int.TryParse(tItem.Text.Trim(), out iValue))
            {
                ErrorMsg(error, "Hinweis"); tItem.Focus(); return false;
            }
            // Comparing the int with 0.1M rejects 0 and every negative value, so 1 is the smallest
            // value accepted.
            if (iValue < 0.1M)
            {
                ErrorMsg("Bitte geben Sie einen positiven Wert ein", "Hinweis"); tItem.Focus(); return false;
            }
            return true;
        }


        public static int ReadRegIntLocal_Maschine(string root, string KeyName)
        {
            try
            {
                int iValue;
                // Same as ReadRegInt, but reads from HKEY_LOCAL_MACHINE.
                var rk = Registry.LocalMachine.OpenSubKey(root);
                if (rk == null) { return 0; }
                if (rk.GetValue(KeyName) != null)
                {
                    var sValue = rk.GetValue(KeyName) + "";
                    iValue = Convert.ToInt32(sValue);
                }
                else iValue = 0;
                rk.Close();
                return iValue;
            }
            catch (Exception ex)
            {
                ErrorMsg(ex.ToString(), "Reading registry int" + KeyName.ToUpper());
                return 0;
            }
        }
        public static string ReadRegStringLocal_Maschine(string root, string KeyName)
        {
            try
            {
                string sValue;
                // Same as ReadRegString, but reads from HKEY_LOCAL_MACHINE.
                var rk = Registry.LocalMachine.OpenSubKey(root);
                if (rk == null) { return ""; }
                if (rk.GetValue(KeyName) != null) sValue = rk.GetValue(KeyName).ToString();
                else sValue = "";
                rk.Close();
                return sValue;
            }
            catch (Exception ex)
            {
                ErrorMsg(ex.ToString(), "Reading registry String" + KeyName.ToUpper());
                return "";
            }
        }
        #endregion
    }

}
