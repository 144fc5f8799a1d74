/*
 * Runs an SQL statement against dBASE III files through the Jet OLE DB provider, where Data Source
 * is the folder path, and returns the rows of the filled DataTable. These rows stay usable after
 * the connection closes. On any exception the SQL and the error are shown in a message box and
 * null is returned.
 */
using System;
using System.Data;
using System.Data.OleDb;


namespace DBase_Test
{
    public class DbsdBase
    {

        // gibt alle Datensätze als DataRowCollection
        public static DataRowCollection selectdBase(string path, string sql)
        {
            OleDbConnection myconn = null;
            try
            {
                myconn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=dBASE III; Data Source=" + path);
                myconn.Open();
                var adapter = new OleDbDataAdapter(sql, myconn);

                var tabelle = new DataTable();
                adapter.Fill(tabelle);
                myconn.Close();
                return tabelle.Rows;

            }
            catch (Exception ex)
            {
                if (myconn != null) myconn.Close();
                Basis.ErrorMsg("Fehler mit Select: \r\n" + sql + "\r\n" + ex, "Fehler selectdBase");
            }
            return null;
        }
    }
}
