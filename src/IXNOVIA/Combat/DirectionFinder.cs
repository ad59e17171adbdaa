/*
 * Describes how a facing direction is found: from a unit, from input, or from the line between two
 * positions. The creation reason passed to the constructor is kept and handed on to any finder
 * created later.
 */
using UnityEngine;

namespace IXNOVIA.Combat
{
	public class DirectionFinder
	{
		public bool Enable;

		[HideInInspector]
		public ActionExcutionReason mReason;
		
		public DirectionType mDirectionType;

		public UnitFinder mUnitFinder;
		
		public PositionFinder mPositionFinderStart;
		
		public PositionFinder mPositionFinderEnd;
		
		public float mAngelOffset;

		public DirectionFinder()
		{
		}

		public DirectionFinder(ActionExcutionReason reason)
		{
			mReason = reason;
		}
		
		/// <summary>
		/// Creates only the finders the chosen type needs and keeps any that already exist, so
		/// switching types never discards earlier settings.
		/// </summary>
		private void OnValueChanged_DirectionType()
		{
			if (mDirectionType == DirectionType.UnitDirection)
			{
				if (this.mUnitFinder == null)
				{
					mUnitFinder = new UnitFinder(this.mReason);
				}
			}
			else if (mDirectionType == DirectionType.TwoDotDirection)
			{
				if (this.mPositionFinderStart == null)
				{
					mPositionFinderStart = new PositionFinder(this.mReason);
				}
				if (this.mPositionFinderEnd == null)
				{
					mPositionFinderEnd = new PositionFinder(this.mReason);
				}
			}
		}
	}
}
