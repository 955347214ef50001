/*
 * Keeps every persisted entity in one in-memory table keyed by entity type, where each type maps
 * entity ID to entity, and answers all queries, saves and deletes from that table alone. The table
 * is read once from rsdb.xml beside the executing assembly when the class is first touched, and
 * RiskShieldDBInitialiser seeds it if the file gave nothing. Saves and deletes change only memory
 * until Flush writes the whole table back through IOUtils. Queries compare public property values
 * by reflection, so column names must be property names of the queried type.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Reflection;
using WelraTor.RiskShield.Pocket.Data.Init;
using WelraTor.RiskShield.Pocket.Data.IO;

namespace WelraTor.RiskShield.Pocket.Data
{
	// Mem-cachcheble DataFacade //
	public class DataFacade
	{
        private static readonly string DB_FILE = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/rsdb.xml";
        private static DataFacade instance;
        /// <summary>
        /// Assigns instance before seeding because InitDB saves through DF(), which must already
        /// return this object. An empty cache means there was no file, or a file with no tables.
        /// </summary>
        static DataFacade() 
        { 
            instance = new DataFacade();
            if(instance.MEM_CACHE.Count == 0) RiskShieldDBInitialiser.InitDB();
        }
        public static DataFacade DF() { return instance; }

		private Hashtable MEM_CACHE;
		private DataFacade() 
        {
            MEM_CACHE = IOUtils.Deserialise(DB_FILE);
        }

        /// <summary>
        /// Rewrites the whole file from the cache; saves and deletes exist only in memory until
        /// this runs.
        /// </summary>
        internal void Flush()
        {
            lock(typeof(DataFacade)) 
            {
                IOUtils.Serialise(DB_FILE, MEM_CACHE);
            }
        }

        public IList FindAll(System.Type t)
        {
            return FindAll(t, null);
        }

        public IList FindAll(System.Type t, object exp, string column)
        {
            return FindAll(t, exp, column, null);
        }

        public IList FindAll(System.Type t, Order o)
        {
            return FindAll(t, null, null, o);
        }

        public IList FindAll(System.Type t, object exp, string column, Order o)
        {
            return FindAll(t, new object[]{exp}, new string[]{column}, o);
        }

        /// <summary>
        /// Returns every entity of type t whose named properties all equal the matching values, or
        /// all of them when columns is null; exps and columns are paired by index. Example: exps
        /// {"Minor"} with columns {"Name"} keeps only entities named Minor. An unknown type gives
        /// an empty list, and result order is arbitrary unless o sorts it.
        /// </summary>
        public IList FindAll(System.Type t, object[] exps, string[] columns, Order o)
        {
            Hashtable rows = GetCacheForType(t);
            ArrayList l = new ArrayList();
            
            #region Early exited due to rows not choosen
            if(rows == null) return l;
            #endregion

            foreach(IEntity e in rows.Values) 
            {
                if(columns == null) 
                {
                    l.Add(e);
                    continue;
                }

                for( int i = 0 ; i < exps.Length ; i++ ) 
                {
                    object exp = exps[i];
                    string column = columns[i];
                    object expected = t.GetProperty(column).GetValue(e, null);
                    // The reference check first lets two nulls match; otherwise Equals compares
                    // values, so a boxed 3 matches a property value of 3.
                    if( exp != expected && (exp == null || !exp.Equals(expected)) ) 
                    {
                        // if one fails then no need to continue
                        break;
                    }

                    // Reached only when every earlier pair matched, so an empty exps array adds
                    // nothing.
                    if(i == exps.Length-1) l.Add(e); // add as all params match
                }
            }

            if(o != null) l.Sort(o);
            return l;
        }
		
		public IEntity GetEntity(System.Type t, int id)
		{
			Hashtable rows = GetCacheForType(t);
			if(rows == null || rows.Count == 0) return null;
			return (IEntity)rows[id];
		}

        /// <summary>
        /// Same-named entities of the same type count as duplicates.
        /// </summary>
        public bool HasDuplicate(IEntity e)
        {
            IList dupes = FindAll(e.GetType(), e.Name, "Name", null);
            return CheckListForDuplicate(e, dupes);
        }

        public bool HasDuplicate(IEntity e, object parent, string parentProperty)
        {
            IList dupes = FindAll(e.GetType(), new object[]{e.Name, parent}, new string[]{"Name", parentProperty}, null);
            return CheckListForDuplicate(e, dupes);
        }

        public bool HasDuplicate(IEntity e, object[] exps, string[] columns)
        {
            IList dupes = DF().FindAll(e.GetType(), exps, columns, null);
            return CheckListForDuplicate(e, dupes);
        }

        /// <summary>
        /// A single match is a duplicate only if it is another entity, so a saved entity that finds
        /// itself is not counted. Example: a new entity (ID 0) named Minor against a stored Minor
        /// with ID 2 gives true.
        /// </summary>
        private bool CheckListForDuplicate(IEntity e, IList l)
        {
            if(l.Count > 1) return true;
            else if(l.Count == 0) return false;
            else return (((IEntity)l[0]).ID != e.ID);
        }

        public IEntity FindUnique(System.Type t, object exp, string column)
        {
            return FindUnique(t, new object[]{exp}, new string[]{column});
        }

        /// <summary>
        /// Throws DataException when more than one entity matches; no match gives null.
        /// </summary>
        public IEntity FindUnique(System.Type t, object[] exps, string[] columns)
        {
            IList l = FindAll(t, exps, columns, null);
            if(l.Count > 1) throw new DataException("FindUnique should never match more than one [" + l.Count + "]");
            return (l.Count == 0) ? null : ((IEntity)l[0]);
        }

		public void SaveEntities(IList l)
		{
			foreach(IEntity e in l) SaveEntity(e);
		}
        /// <summary>
        /// An ID of 0 means unsaved and gets the next ID for its type. The instance itself is
        /// stored, replacing any entity with the same ID.
        /// </summary>
        public void SaveEntity(IEntity e)
        {
            if(e.ID == 0) e.ID = GetNextID(e.GetType());

            Hashtable rows = GetCacheForType(e.GetType());

            rows[e.ID] = e;
        }

        public void DeleteEntity(IEntity e)
        {
            if(e.ID <= 0) throw new ArgumentException("Entity has not been saved");

            Hashtable rows = GetCacheForType(e.GetType());
            rows.Remove(e.ID);
        }

        public void DeleteEntities(IList l)
		{
			foreach(IEntity e in l) DeleteEntity(e);
		}

        /// <summary>
        /// Returns the highest stored ID plus one, creating the type's table if it is absent.
        /// Example: keys 1, 2 and 5 give 6, so gaps are not refilled; an empty table gives 1.
        /// </summary>
        private int GetNextID(System.Type t)
        {
            Hashtable rows = GetCacheForType(t, true);
            if(rows.Count == 0) return 1;

            ArrayList l = new ArrayList(rows.Keys);
            l.Sort();

            return 1 + (int)l[l.Count-1];
        }
        private Hashtable GetCacheForType(System.Type t) { return GetCacheForType(t, false); }
        /// <summary>
        /// Returns null for an unknown type unless createIfNotFound adds an empty table for it.
        /// </summary>
        private Hashtable GetCacheForType(System.Type t, bool createIfNotFound)
        {
            Hashtable rows = null;
            if(MEM_CACHE.Contains(t)) rows = (Hashtable)MEM_CACHE[t];
            else if(createIfNotFound) 
            {
                rows = new Hashtable();
                MEM_CACHE.Add(t, rows);
            }
            return rows;
        }
	}
}
