/*
 * Shows the records of a user-chosen dBase file as text in the window's editor box, by one of two
 * routes. The first button opens a file dialog and passes the chosen path to readDbaseFile, which
 * splits it, builds a SELECT using the bare file name, in brackets, as the table name, gets rows from
 * DbsdBase.selectdBase and prints the first four columns of each row. The second button hands the
 * path to a DBase instance and shows whatever string its readdBaseFile returns. Either route
 * replaces the editor's whole text.
 */
using System;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace DBase_Test
{
    /// <summary>
    /// 	Interaction Logic for MainWindow.xaml
    ///        Handling of events 
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Constructors
        public MainWindow()
        {
            InitializeComponent();

            string numberstr = "1234.5500";
            decimal resultnumber;
            decimal returnnumber;

            // InvariantCulture makes '.' the decimal separator whatever the user's locale; these
            // styles reject thousands separators and exponents, so such input falls to 0. Here
            // "1234.5500" parses to 1234.5500M, keeping its four decimal places.
            if (decimal.TryParse(numberstr, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out resultnumber))
                returnnumber = resultnumber;
            else
                returnnumber = 0.0M;
        } // End Constructor
        #endregion

        private void bnOpendBase_Click(object sender, RoutedEventArgs e)
        {
            // Dialog-Instanz erzeugen
            OpenFileDialog openFileDialog = new OpenFileDialog();

            // Filter
            openFileDialog.Filter = "dBase (*.dbf)|*.dbf|Alle Dateien (*.*)|*.*";
            // FilterIndex counts from 1, so 1 selects the dBase filter, not "all files".
            openFileDialog.FilterIndex = 1;

            // Standard Datei-Namenserweiterung
            openFileDialog.DefaultExt = ".dbf";

            // Ausgangsordner zum Anzeigen von Dateien auf das aktuelle Dateiverzeichnis setzen
            openFileDialog.InitialDirectory = System.Environment.CurrentDirectory;

            // Einstellung der Auswahl: EINE Datei muss ausgewählt werden
            openFileDialog.Multiselect = false;

            // nach dem Schließen das aktuelle Diektory setzen
            openFileDialog.RestoreDirectory = true;

            // Preselects test.dbf in the name box; the second button's dialog leaves the name
            // empty.
            openFileDialog.FileName = "test.dbf";

            // Messagebox zur Auswahl der Datei anzeigen
            var messageBoxResult = openFileDialog.ShowDialog();

            // Verarbeitung starten, wenn OK gedrückt wurde
            if (messageBoxResult == true)
            {
                // Dateinamen lesen
                string filename = openFileDialog.FileName;

                // Datei lesen
                readDbaseFile(filename);
            }
        } // End bnOpendBase_Click

        /// <summary>
        ///    Read File: Zuerst öffnen mit bnOpendBase_Click und Pfad herausfinden
        /// </summary>
        private void readDbaseFile(string filename)
        {
            // splitFilename fills all three: filepath serves as the data source folder, dBase as
            // the table name, extension only for the error message.
            string filepath, dBase, extension;

            // Dateinamen herausfinden. Zuerst den Pfad ohne Dateimanem, danach nur den Dateimanem.
            Basis.splitFilename(filename, out filepath, out dBase, out extension);

            // Long String für viele Reihen und Zeilen mit vielen Zeichen
            StringBuilder TextBildung = new StringBuilder();

            // Die Datenbank enthält logisch eine Basis und eine Tabelle. Die Datenbank stimmt mit der Datei überein
            string select = "SELECT * FROM [" + dBase + "]";

            // Die Felddaten aus der dBase-Datenbank holen
            DataRowCollection oRs = DbsdBase.selectdBase(filepath, select);

            // A null collection is treated as a failed open; the message joins dBase and extension
            // back into the file name.
            if (oRs == null)
                TextBildung.AppendLine("  Die Datei " + dBase + extension + " konnte nicht geöffnet werden ");
            else
            {
                foreach (DataRow row in oRs)
                {
                    // Takes the values that the row has, at most the first four; DBNull values
                    // print as empty strings.
                    string[] werte = Array.ConvertAll(row.ItemArray, o => o.ToString());

                    // Indents two spaces and separates columns by four, e.g. values 1, A, B, C
                    // give "  1    A    B    C".
                    TextBildung.AppendLine("  " + string.Join("    ", werte, 0, Math.Min(werte.Length, 4)));
                }
            }
            // An empty table leaves the editor blank, since nothing was appended.
            editor.Text = TextBildung.ToString();
        } // End readDbaseFile

        private void bnOpendBase2_Click(object sender, RoutedEventArgs e)
        {
            // Dialog-Instanz erzeugen
            OpenFileDialog openFileDialog = new OpenFileDialog();

            // Filter
            openFileDialog.Filter = "dBase (*.dbf)|*.dbf|Alle Dateien (*.*)|*.*";
            // Same dialog setup as the first button, but without a preset file name.
            openFileDialog.FilterIndex = 1;

            // Standard Datei-Namenserweiterung
            openFileDialog.DefaultExt = ".dbf";

            // Ausgangsordner zum Anzeigen von Dateien auf das aktuelle Dateiverzeichnis setzen
            openFileDialog.InitialDirectory = System.Environment.CurrentDirectory;

            // Einstellung der Auswahl: EINE Datei muss ausgewählt werden
            openFileDialog.Multiselect = false;

            // nach dem Schließen das aktuelle Diektory setzen
            openFileDialog.RestoreDirectory = true;

            // Messagebox zur Auswahl der Datei anzeigen
            var messageBoxResult = openFileDialog.ShowDialog();

            // Verarbeitung starten, wenn OK gedrückt wurde
            if (messageBoxResult == true)
            {
                // Lesen der Daten in dBase in eine Schleife
                DBase o = new DBase();
                // All reading and formatting happen inside DBase; its returned string replaces the
                // editor content.
                editor.Text = o.readdBaseFile(openFileDialog.FileName);
            }
        } // End bnOpendBase2_Click

    } // End class
} // End namespace
