/*
 * Network state of one hand: a tracked flag and three line-renderer coordinates, serialized ahead
 * of the fields of its HeadMetting base. Set reads and Get writes in the same order (flag, X, Y,
 * Z, then the base fields), so the two must change together.
 */
using LiteNetLib.Utils;

namespace GalriVo.Network.Mettings
{
	public class HandMetting : HeadMetting
	{
		
		#region Attributes
		private bool isTracked;
		private float lineRendererX;
		private float lineRendererY;
		private float lineRendererZ;
		#endregion //Attributes

		public HandMetting()
		{
			isTracked = false;
			lineRendererX = 0.0f;
			lineRendererY = 0.0f;
			lineRendererZ = 0.0f;
		}

		#region Logic
		public override void Set(NetDataReader inReader)
		{
			isTracked = inReader.GetBool();
			lineRendererX = inReader.GetFloat();
			lineRendererY = inReader.GetFloat();
			lineRendererZ = inReader.GetFloat();
			base.Set(inReader);
		}

		public override void Get(NetDataWriter inWriter)
		{
			inWriter.Put(isTracked);
			inWriter.Put(lineRendererX);
			inWriter.Put(lineRendererY);
			inWriter.Put(lineRendererZ);
			base.Get(inWriter);
		}
		#endregion //Logic
	}
}
