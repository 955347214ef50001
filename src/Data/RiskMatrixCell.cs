/*
 * Stores one risk matrix cell as the IDs of a probability, a consequence and the rating given to
 * that pair; a cell has no name.
 */
using System;

namespace WelraTor.RiskShield.Pocket.Data
{
	/// <summary>
	/// Represents a display cell within the risk matrix.
	/// </summary>
	public class RiskMatrixCell : IEntity
	{
		#region Accessors and Mutators

		private int _ProbabilityID;

		public int ProbabilityID
		{
			set{ _ProbabilityID = value; }
			get{ return _ProbabilityID; }
		}

		private int _ConsequenceID;

		public int ConsequenceID
		{
			set{ _ConsequenceID = value; }
			get{ return _ConsequenceID; }
		}

		private int _RiskRatingID;

		public int RiskRatingID
		{
			set{ _RiskRatingID = value; }
			get{ return _RiskRatingID; }
		}

		/// <summary>
		/// Both accessors throw, so IOUtils writes no Name column for cells, and the Name-based
		/// DataFacade.HasDuplicate overloads cannot be used on them.
		/// </summary>
		public override string Name 
		{ 
			get{ throw new NotSupportedException("RiskMatrixCell has no name property."); } 
			set{ throw new NotSupportedException("RiskMatrixCell has no name property."); } 
		}
		#endregion Accessors and Mutators

		public RiskMatrixCell(){}

		public RiskMatrixCell( int _ProbabilityID, int _ConsequenceID, int _RiskRatingID )
		{
			this._ProbabilityID = _ProbabilityID;
			this._ConsequenceID = _ConsequenceID;
			this._RiskRatingID = _RiskRatingID;
		}
	}
}
