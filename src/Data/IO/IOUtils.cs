using System;
using System.IO;
using System.Collections;
using System.Data;
using System.Reflection;
using System.Xml;

using WelraTor.RiskShield.Pocket.Data;

namespace WelraTor.RiskShield.Pocket.Data.IO
{
	/// <summary>
	/// Summary description for IOUtils.
	/// </summary>
	public class IOUtils
	{
		/// <summary>
		/// Loads the data file into one table per entity type, each keyed by ID. A missing file
		/// gives an empty table, which makes DataFacade seed the defaults.
		/// </summary>
		public static Hashtable Deserialise(string file)
        {
            Hashtable db = new Hashtable();
            FileInfo fi = new FileInfo(file);

            if(!fi.Exists) return db;

            DataSet ds = new DataSet("RiskShield");
            ds.ReadXml(file);

            foreach(DataTable dt in ds.Tables) 
            {
                string t = dt.TableName;
                // Table names are class names, so every persisted entity must be a class in the
                // WelraTor.RiskShield.Pocket.Data namespace of this assembly.
                Type type = Type.GetType("WelraTor.RiskShield.Pocket.Data." + t);
                Hashtable rows = GetTableData(type, dt);
                db.Add(type, rows);
            }
            return db;
        }

        /// <summary>
        /// Rewrites the whole file from the cache. Each type becomes one table named after its
        /// class.
        /// </summary>
        public static void Serialise(string file, Hashtable database)
        {
            DataSet ds = new DataSet("RiskShield");

            foreach(DictionaryEntry e in database)
            {
                Type t = (Type)e.Key;
                Hashtable elements = (Hashtable)e.Value;

                DataTable dt = new DataTable(t.Name);
                dt.TableName = t.Name;
                FillTableColumns(dt, t);
                foreach(IEntity entity in elements.Values) dt.Rows.Add(FillDataRow(dt.NewRow(), entity));

                ds.Tables.Add(dt);
            }
            ds.AcceptChanges();
            WriteDataSet(ds, file);
        }
        
        private static void WriteDataSet(DataSet ds, string file)
        {
            // FileMode.Create truncates an existing file.
            using(FileStream fs = new FileStream(file, FileMode.Create)) 
            {
                XmlTextWriter xmlWriter = null;
                try 
                {
                    // Written as UTF-16 without a schema, so the file carries no column types. On
                    // load, values come back as text and are converted in GetEntity.
                    xmlWriter = new XmlTextWriter(fs, System.Text.Encoding.Unicode);
                    xmlWriter.Formatting = Formatting.None;
                    ds.WriteXml(xmlWriter, XmlWriteMode.IgnoreSchema);
                } 
                finally 
                {
                    if(xmlWriter != null) xmlWriter.Close();
                }
            }
        }

        private static void FillTableColumns(DataTable dt, Type t)
        {
            // Needs a public parameterless constructor. A property whose getter throws
            // NotSupportedException on a fresh instance, such as RiskMatrixCell.Name, gets no
            // column; GetValue hands that exception on wrapped in TargetInvocationException.
            object o = Activator.CreateInstance(t);
            foreach(PropertyInfo pi in t.GetProperties()) 
            {
                try 
                {
                    pi.GetValue(o, null);
                    dt.Columns.Add(new DataColumn(pi.Name, pi.PropertyType));
                } 
                catch (TargetInvocationException e) when (e.InnerException is NotSupportedException)
                {
                    // ignore not readable fields
                }
            }
        }

        private static DataRow FillDataRow(DataRow dr, IEntity e)
        {
            ArrayList l = new ArrayList();
            foreach(DataColumn dc in dr.Table.Columns) l.Add(e.GetType().GetProperty(dc.ColumnName).GetValue(e, null));

            dr.ItemArray = l.ToArray();
            return dr;
        }
        
        private static Hashtable GetTableData(Type t, DataTable dt)
        {
            Hashtable rows = new Hashtable();
            foreach(DataRow dr in dt.Rows) 
            {
                IEntity e = GetEntity(dr, t);
                // A repeated ID in one table makes Hashtable.Add throw and stops the load.
                rows.Add(e.ID, e);
            }
            return rows;
        }


        private static IEntity GetEntity(DataRow dr, Type t)
        {
            IEntity e = (IEntity)Activator.CreateInstance(t);
            // A property with no column, or whose value cannot be converted or set, stays at its
            // default instead of failing the load. The file holds values in invariant form.
            foreach(PropertyInfo pi in t.GetProperties()) 
            {
                try 
                {
                    object o = dr[pi.Name];
                    pi.SetValue(e, System.Convert.ChangeType(o, System.Type.GetTypeCode(pi.PropertyType), System.Globalization.CultureInfo.InvariantCulture), null);
                } 
                catch (SystemException) 
                {
                    // ignore not readable fields
                }
            }
            return e;
        }
	}
}
