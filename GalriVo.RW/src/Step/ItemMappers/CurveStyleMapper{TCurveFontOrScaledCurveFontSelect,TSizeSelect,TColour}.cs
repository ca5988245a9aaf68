/*
 * Binds the curve style mapper to CurveStyle items by mapping each abstract getter and setter onto
 * the matching property: Name, CurveFont, CurveWidth and CurveColour. The base class decides when
 * each setter runs during reading and when each getter is used during writing, so these members
 * only move values into and out of the item.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Step.Items;
using System;

namespace GalriVo.RW.Step.ItemMappers
{
	/// <summary>
	/// The item type is a CurveStyle built from the same three type arguments, so the values the
	/// base casts to each type are stored without conversion.
	/// </summary>
	public class CurveStyleMapper<TCurveFontOrScaledCurveFontSelect, TSizeSelect, TColour> : CurveStyleBaseMapper<CurveStyle<TCurveFontOrScaledCurveFontSelect, TSizeSelect, TColour>, TCurveFontOrScaledCurveFontSelect, TSizeSelect, TColour>
		where TCurveFontOrScaledCurveFontSelect : class
		where TSizeSelect : class
		where TColour : class
	{
		protected override void SetName(CurveStyle<TCurveFontOrScaledCurveFontSelect, TSizeSelect, TColour> inItem, String inName)
		{
			inItem.Name = inName;
		}

		protected override void SetCurveFont(CurveStyle<TCurveFontOrScaledCurveFontSelect, TSizeSelect, TColour> inItem, TCurveFontOrScaledCurveFontSelect inCurveFont)
		{
			inItem.CurveFont = inCurveFont;
		}

		protected override void SetCurveWidth(CurveStyle<TCurveFontOrScaledCurveFontSelect, TSizeSelect, TColour> inItem, TSizeSelect inCurveWidth)
		{
			inItem.CurveWidth = inCurveWidth;
		}

		protected override void SetCurveColour(CurveStyle<TCurveFontOrScaledCurveFontSelect, TSizeSelect, TColour> inItem, TColour inCurveColour)
		{
			inItem.CurveColour = inCurveColour;
		}

		protected override String GetName(CurveStyle<TCurveFontOrScaledCurveFontSelect, TSizeSelect, TColour> inItem)
		{
			return inItem.Name;
		}

		protected override TCurveFontOrScaledCurveFontSelect GetCurveFont(CurveStyle<TCurveFontOrScaledCurveFontSelect, TSizeSelect, TColour> inItem)
		{
			return inItem.CurveFont;
		}

		protected override TSizeSelect GetCurveWidth(CurveStyle<TCurveFontOrScaledCurveFontSelect, TSizeSelect, TColour> inItem)
		{
			return inItem.CurveWidth;
		}

		protected override TColour GetCurveColour(CurveStyle<TCurveFontOrScaledCurveFontSelect, TSizeSelect, TColour> inItem)
		{
			return inItem.CurveColour;
		}
	}
}
