using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Collections;

namespace ClassLibrary1
{
    /// <summary>
    /// Static helpers over DataTable and DataRow data; every method builds or returns tables and
    /// lists in memory, and several modify the table passed in.
    /// </summary>
    public class CommonUtil
    {
        /// <summary>
        /// Compare les deux table par clé de lignes
        /// </summary>
        /// <param name="dt1">table source 1</param>
        /// <param name="dt2">table source 2</param>
        /// <param name="pPrimaryKey">cle de ligne</param>
        /// <returns></returns>
        public static DataTable CompareTwoDataTableByPrimaryKey(DataTable dt1, DataTable dt2, string pPrimaryKey)
        {
            //Verifier si le nombre des colonnes identiques
            if (dt2.Columns.Count != dt1.Columns.Count)
                throw new Exception("dt1 has not the same column numbers that dt2");

            //initiatialiser la table resultat 
            DataTable dtResult = dt1.Clone();

            //1- cas ou aucune ligne dans dt2 
            if (!IsTableEmpty(dt1) && IsTableEmpty(dt2))
                return dt1;

            //2 - cas ou aucune ligne dans dt1 
            if (!IsTableEmpty(dt2) && IsTableEmpty(dt1))
                return dt2;

            //3- cas aucune ligne dasn dt1 et dt2
            if (IsTableEmpty(dt1) && IsTableEmpty(dt2))
                return dtResult;

            //Chercher les postes pas affectés
            bool vFound = false;
            // First pass keeps the rows of dt1 whose key appears nowhere in dt2. The scan is
            // nested, so the cost is rows(dt1) times rows(dt2).
            foreach (DataRow vDataRowSource in dt1.Rows)
            {
                // vFound must be reset for each source row.
                vFound = false;
                // Keys are compared as strings through getString, so DBNull and null both become
                // "" and match each other.
                string vSPSource = FormatUtil.getString(vDataRowSource[pPrimaryKey]);
                foreach (DataRow vDataRowDest in dt2.Rows)
                {
                    string vSPDestination = FormatUtil.getString(vDataRowDest[pPrimaryKey]);

                    // Comparison is ordinal and case-sensitive: "A1" and "a1" count as different
                    // keys.
                    if (vSPSource.Equals(vSPDestination))
                    {
                        vFound = true;
                        break;
                    }
                }

                // No match in dt2, so the row is unique to dt1; ImportRow copies values and row
                // state into dtResult.
                if (!vFound)
                {
                    dtResult.ImportRow(vDataRowSource);
                }
            }

            //Chercher les postes pas utilisés
            // Second pass is the mirror image and adds rows unique to dt2. Result is the symmetric
            // difference, e.g. keys {1,2,3} and {2,3,4} give rows 1 then 4.
            foreach (DataRow vDataRowDest in dt2.Rows)
            {
                vFound = false;
                string vSPDestination = FormatUtil.getString(vDataRowDest[pPrimaryKey]);
                foreach (DataRow vDataRowSource in dt1.Rows)
                {
                    string vSPSource = FormatUtil.getString(vDataRowSource[pPrimaryKey]);

                    if (vSPDestination.Equals(vSPSource))
                    {

                        vFound = true;
                        break;
                    }
                }

                // A key that repeats inside one table still produces one row per occurrence when
                // it has no partner.
                if (!vFound)
                {
                    dtResult.ImportRow(vDataRowDest);
                }
            }

            //retourner la table resultata 
            return dtResult;
        }

        /// <summary>
        /// Verifier si vide une collection
        /// </summary>
        /// <param name="pCol">collection à verifier</param>
        /// <returns></returns>
        public static bool IsCollectionEmpty(ICollection pCol)
        {
            // A null collection counts as empty, so callers need no separate null check.
            if (pCol == null || pCol.Count == 0)
                return true;
            return false;
        }

        /// <summary>
        /// Verifier si vide un IEnumerable
        /// </summary>
        /// <param name="pIE">IEnumerable</param>
        /// <returns></returns>
        public static bool IsEnumerableEmpty(IEnumerable pIE)
        {
            if (pIE == null || !pIE.GetEnumerator().MoveNext())
                return true;
            return false;
        }

        /// <summary>
        /// Charger un DataTable 
        /// </summary>
        /// <param name="pTableInit">datatableà charger</param>
        /// <param name="pRows">lignes à copier dans pTableInit</param>
        /// <returns></returns>
        public static DataTable BuildDataTableWithRowCollection(DataTable pTableInit, DataRowCollection pRows)
        {
            //si ilmmn a pas de table en entrée retourner il meme
            if (pTableInit == null)
                return pTableInit;

            // Clone copies the schema and constraints but no rows; the input table is left
            // unchanged.
            DataTable retour = pTableInit.Clone();

            // If pRows is null the foreach throws; rows may come from another table because
            // ImportRow copies them.
            foreach (DataRow row in pRows)
                retour.ImportRow(row);

            return retour;
        }

        /// <summary>
        /// Charger un DataTable 
        /// </summary>
        /// <param name="pTableInit">datatableà charger</param>
        /// <param name="pRows">lignes à copier dans pTableInit</param>
        /// <returns></returns>
        public static DataTable BuildDataTableWithRowCollection(DataTable pTableInit, DataRow[] pRows)
        {
            //si ilmmn a pas de table en entrée retourner il meme
            if (pTableInit == null)
                return pTableInit;

            // Same contract as the DataRowCollection overload, for a DataRow array such as the
            // result of Select.
            DataTable retour = pTableInit.Clone();

            foreach (DataRow row in pRows)
                retour.ImportRow(row);



            return retour;
        }

        /// <summary>
        /// Retourne lesdifferentes valeurs de la colonne DPOCTCPS d'une table 
        /// </summary>
        /// <param name="pTable">table à interoger</param>
        /// <param name="pNomPrimaryKey">nom de la colonne DPOCTCPS</param>
        /// <returns></returns>
        public static List<string> getDifferentRowsByPrimaryKey(DataTable pTable, string pNomPrimaryKey)
        {
            // Only consecutive duplicates are removed, so the table must be sorted on the key
            // first. Keys A,A,B,A give A,B,A.
            List<string> vListePrimaryKey = new List<string>();

            // An empty table returns an empty list, not null.
            if (pTable.Rows.Count == 0)
                return vListePrimaryKey;

            // Starts at "", so a first row whose key is "" or DBNull is never added.
            string vLastPrimaryKey = "";

            //boucle sur la source
            foreach (DataRow vDataRow in pTable.Rows)
            {
                //recuperer le DPOCTCPS
                string vCurrentPrimaryKey = vDataRow[pNomPrimaryKey].ToString();

                //comparer avec dernier
                if (!vLastPrimaryKey.Equals(vCurrentPrimaryKey))
                {
                    // The list keeps the first-seen order of each run of equal keys.
                    vListePrimaryKey.Add(vCurrentPrimaryKey);
                }
                // Updated on every row, so a run is only broken by a change of value.
                vLastPrimaryKey = vCurrentPrimaryKey;
            }

            return vListePrimaryKey;
        }

        /// <summary>
        /// Retourner de table avec une seule colonne redefinit
        /// </summary>
        /// <param name="pTable">table a interoger</param>
        /// <param name="pColumnName">nom de la colonne</param>
        /// <returns></returns>
        public static DataTable ExtractColumnOfDataTable(string pColumnName, DataTable pTable)
        {
            // The result holds a single column with the source column's name and type.
            DataTable vDataTableResult = new DataTable();

            // An unknown column gives an empty table with no columns, not an exception.
            if (pTable.Columns[pColumnName] == null)
                return new DataTable();

            vDataTableResult.Columns.Add(new DataColumn(pColumnName, pTable.Columns[pColumnName].DataType));
            bool vIsString = IsStringDataColumn(pTable.Columns[pColumnName].DataType.FullName);

            foreach (DataRow vDataRow in pTable.Rows)
            {
                DataRow vResultRow = vDataTableResult.NewRow();
                // A string column gets the text, so DBNull becomes ""; other columns get the value as
                // it is, DBNull included.
                string vCell = vDataRow[pColumnName].ToString();

                vResultRow[pColumnName] = vIsString ? vCell : vDataRow[pColumnName];

                // Every row is copied, duplicates included, in source order.
                vDataTableResult.Rows.Add(vResultRow);
            }

            return vDataTableResult;
        }


        /// <summary>
        /// Retourner de table avec une seule colonne redefinit sans doublons
        /// </summary>
        /// <param name="pTable">table a interoger</param>
        /// <param name="pColumnName">nom de la colonne</param>
        /// <returns></returns>
        public static DataTable ExtractColumnOfDataTableSansDoublon(string pColumnName, DataTable pTable)
        {
            // Same shape as ExtractColumnOfDataTable, keeping only the first occurrence of each
            // value.
            DataTable vDataTableResult = new DataTable();

            if (pTable.Columns[pColumnName] == null)
                return new DataTable();

            vDataTableResult.Columns.Add(new DataColumn(pColumnName, pTable.Columns[pColumnName].DataType));
            bool vIsString = IsStringDataColumn(pTable.Columns[pColumnName].DataType.FullName);

            // Distinct values are detected on their string form, so two values with the same text
            // count once.
            Hashtable caracsDistincts = new Hashtable();

            foreach (DataRow vDataRow in pTable.Rows)
            {
                string vCell = vDataRow[pColumnName].ToString();

                // Rows are added in first-seen order, unlike getDifferentValuesOfColumns, whose
                // order follows the Hashtable.
                if (!caracsDistincts.ContainsKey(vCell))
                {
                    caracsDistincts.Add(vCell, vCell);

                    DataRow vResultRow = vDataTableResult.NewRow();

                    vResultRow[pColumnName] = vIsString ? vCell : vDataRow[pColumnName];

                    vDataTableResult.Rows.Add(vResultRow);
                }
            }

            return vDataTableResult;
        }

        /// <summary>
        /// verifier si le dataset est vide
        /// </summary>
        /// <param name="pDs">dataset à verifier</param>
        /// <returns></returns>
        public static bool IsDataSetEmpty(DataSet pDs)
        {
            // A DataSet with tables whose rows are all empty still counts as not empty; only the
            // table count is checked.
            if (pDs == null)
                return true;
            if (pDs.Tables == null)
                return true;
            if (pDs.Tables.Count == 0)
                return true;

            return false;
        }

        /// <summary>
        /// verifier si un tableau est vide
        /// </summary>
        /// <param name="pTable">tableau à verifier</param>
        /// <returns></returns>
        public static bool IsTableEmpty(DataTable pTable)
        {
            // A null table and a table with zero rows are treated the same; callers depend on that
            // for an early return.
            if (pTable == null)
                return true;
            if (pTable.Rows == null)
                return true;
            if (pTable.Rows.Count == 0)
                return true;

            return false;
        }

        /// <summary>
        /// verifier si un tableau est vide
        /// </summary>
        /// <param name="pRows">tableau à verifier</param>
        /// <returns></returns>
        public static bool IsRowsEmpty(DataRow[] pRows)
        {
            // A null array and a zero-length array are both empty.
            if (pRows == null)
                return true;
            if (pRows.Length == 0)
                return true;

            return false;
        }

        /// <summary>
        /// Resolves the column by position and sorts by name, so an index out of range throws
        /// before any sort.
        /// </summary>
        public static DataTable getSortedDataTableByIndex(DataTable pTable, int pColumnIndex, string pSortOrder)
        {
            // pSortOrder is appended raw, so it must be "ASC", "DESC" or "".
            return getSortedDataTableByName(pTable, pTable.Columns[pColumnIndex].ColumnName, pSortOrder);
        }

        /// <summary>
        /// Methode permettant de changer l'entete d'un datable 
        /// </summary>
        /// <param name="pTable"></param>
        /// <param name="pOldNamesNewNames"></param>
        /// <returns></returns>
        public static DataTable getReplaceHeaderTextColumns(DataTable pTable, Hashtable pOldNamesNewNames)
        {
            //Passer sur toutes les anciennes valeurs
            foreach (DictionaryEntry caract in pOldNamesNewNames)
            {
                // The hashtable is keyed by the final name and holds the current name as its
                // value; each current column is renamed to its key.
                string currentName = caract.Value.ToString();
                string newName = caract.Key.ToString();

                //si trouvé
                if (pTable.Columns[currentName] != null && currentName.Equals(pTable.Columns[currentName].ColumnName))
                {
                    // The rename is done in place on pTable, which is also the returned object.
                    pTable.Columns[currentName].ColumnName = newName;
                }
            }

            // Any column whose name after the rename is not a hashtable key is dropped, so the map
            // also sets which columns survive.
            ArrayList colNonRetenu = new ArrayList();

            //Faire un tableau des colonnes pas charger les colonnes pas charger
            foreach (DataColumn column in pTable.Columns)
            {
                // Names are matched exactly and case-sensitively.
                string columnName = column.ColumnName;
                bool notMapped = true;

                //boucle pour y voir 
                foreach (DictionaryEntry caract in pOldNamesNewNames)
                {
                    string newName = caract.Key.ToString();

                    if (columnName.Equals(newName))
                    {
                        notMapped = false;
                    }
                }

                if (notMapped)
                    colNonRetenu.Add(columnName);
            }

            //Supprimer les colonnes pas retenues
            foreach (string deleteName in colNonRetenu)
            {
                // Removal is deferred to a later loop because changing Columns while enumerating
                // it would throw.
                pTable.Columns.Remove(deleteName);
            }

            return pTable;
        }

        /// <summary>
        /// Retourner un tableau de vauler different par libellé de Column 
        /// </summary>
        /// <param name="pTable">datatable a traiter</param>
        /// <param name="pColumnName">nom de la colonne à traier</param>
        /// <param name="pSortOrder">type de trie</param>
        /// <returns></returns>
        public static DataTable getSortedDataTableByName(DataTable pTable, string pColumnName, string pSortOrder)
        {
            // "1=1" selects every row; the sort expression is the column name plus pSortOrder, so
            // a name with spaces or special characters needs brackets.
            DataRow[] vDataRows = pTable.Select("1=1", pColumnName + " " + pSortOrder);

            // The new table gets the column names and types only; keys, constraints and
            // expressions are not copied.
            DataTable retour = new DataTable();


            foreach (DataColumn col in pTable.Columns)
                retour.Columns.Add(new DataColumn(col.ColumnName, col.DataType));

            //Passer sur toutes les lignes 
            for (int i = 0; i < vDataRows.Length; i++)
            {
                // ItemArray copies the values in column order, so the result is a detached,
                // reordered copy.
                retour.Rows.Add(vDataRows[i].ItemArray);
            }

            return retour;
        }

        /// <summary>
        /// Retourner un tableau de vauler different par libellé de Column 
        /// </summary>
        /// <param name="pTable">datatable a traiter</param>
        /// <param name="pColumnName">nom de la colonne</param>
        /// <returns></returns>
        public static ArrayList getDifferentValuesOfColumns(DataTable pTable, string pColumnName)
        {
            // An unknown column returns an empty list rather than throwing.
            if (pTable.Columns[pColumnName] == null)
                return new ArrayList();

            //Hashtable pour recuperer les valeurs distinctes
            Hashtable caracsDistincts = new Hashtable();

            foreach (DataRow vDataRow in pTable.Rows)
            {
                // A duplicate key makes Hashtable.Add throw, and the empty catch treats that as
                // "already present", so the exception is what drops duplicates.
                try
                {
                    //ajout dans Hashtable
                    caracsDistincts.Add(vDataRow[pColumnName].ToString(), vDataRow[pColumnName].ToString());
                }
                catch
                {
                }
            }

            //retourner la liste des valeurs
            return new ArrayList(caracsDistincts.Values);
        }

        /// <summary>
        /// Fortction peremttant de verifier si pStr contienne un chiffre
        /// </summary>
        /// <param name="pStr">chaine à analyser</param>
        /// <returns></returns>
        public static bool ContientUnNombre(string pStr)
        {
            // Null or empty input has no digit and returns false.
            if (string.IsNullOrEmpty(pStr))
                return false;

            foreach (char chr in pStr)
            {
                // Char.IsDigit accepts any Unicode decimal digit, not only 0 to 9.
                if (IsDigit(chr))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Expects a type's full name such as DataType.FullName; decimal, Int16 and unsigned types
        /// return false.
        /// </summary>
        public static bool IsNumericDataColumn(string pTypeColumn)
        {
            switch (pTypeColumn)
            {
                case "System.Int32": { return true; }
                case "System.Int64": { return true; }
                case "System.Double": { return true; }
                case "System.Single": { return true; }
            }
            return false;
        }
        public static bool IsStringDataColumn(string pTypeColumn)
        {
            switch (pTypeColumn)
            {
                case "System.String": { return true; }
            }
            return false;
        }

        public static bool IsDateDataColumn(string pTypeColumn)
        {
            switch (pTypeColumn)
            {
                case "System.DateTime": { return true; }
            }
            return false;
        }

        public static bool IsDigit(char chr)
        {
            return Char.IsDigit(chr);
        }

        /// <summary>
        /// Holds char code 8.
        /// </summary>
        public static char SUPP_RETOUR = (char)8;
    }
}
