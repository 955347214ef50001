namespace WelraTor.RiskShield.Pocket.Data
{
	/// <summary>
	/// Generic entity with Name and Id properties.  Note that the Id property can not simply 
	/// be Id as Id will not work with pocket hibernate
	/// </summary>
	public abstract class IEntity
	{
		/// <summary>
		/// These must match the property names below, as lookups find properties by name through
		/// reflection.
		/// </summary>
		public const string NAME_PROPERTY = "Name";
		public const string ID_PROPERTY = "ID";


        private int _ID;
        protected string _Name;

        public virtual string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        /// <summary>
        /// 0 means not yet saved; DataFacade.SaveEntity then assigns the next free ID.
        /// </summary>
        public int ID
        {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value;
            }
        }   
        protected IEntity() {}		
	}
}
