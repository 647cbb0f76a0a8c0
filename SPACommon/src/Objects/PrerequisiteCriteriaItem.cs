/*
 * Serializable holder that ties a filter id to a scorecard color, with an IsEqual flag stored
 * alongside them. It has no logic beyond its getters and setters.
 */
using System;
namespace SPACommon.Objects
{

	[Serializable()]
	public class PrerequisiteCriteriaItem
	{
		private string filterId;
		private bool isEqual;
		private ScorecardColors scoreCardColor;
		public string FilterId {
			get { return filterId; }
			set { filterId = value; }
		}
		public bool IsEqual {
			get { return isEqual; }
			set { isEqual = value; }
		}
		public ScorecardColors ScoreCardColor {
			get { return scoreCardColor; }
			set { scoreCardColor = value; }
		}
	}

}
