/*
 * Holds one pose as ten floats that start at zero, and moves them to and from a packet through Set
 * and Get, which walk the fields in the same order. Both are virtual so that a subclass can put
 * its own fields ahead of these and then call the base method to finish the packet.
 */
using LiteNetLib.Utils;

namespace GalriVo.Network.Mettings
{
	/// <summary>
	/// Head pose, serialised as ten floats: position, direction, then a four-component value.
	/// </summary>
	public class HeadMetting
	{
		#region Attributes
		private float positionX;
		private float positionY;
		private float positionZ;

		private float directionX;
		private float directionY;
		private float directionZ;

		/// <summary>
		/// These four are written after the six position and direction floats, so one pose fills
		/// forty bytes on the wire.
		/// </summary>
		private float inverseX;
		private float inverseY;
		private float inverseZ;
		private float inverseW;
		#endregion //Attributes

		public HeadMetting()
		{
			positionX = 0.0f;
			positionY = 0.0f;
			positionZ = 0.0f;
			directionX = 0.0f;
			directionY = 0.0f;
			directionZ = 0.0f;
			inverseX = 0.0f;
			inverseY = 0.0f;
			inverseZ = 0.0f;
			inverseW = 0.0f;
		}

		#region Logic
		/// <summary>
		/// The read order must mirror Get exactly, since the stream holds no field tags.
		/// </summary>
		public virtual void Set(NetDataReader inReader)
		{
			positionX = inReader.GetFloat();
			positionY = inReader.GetFloat();
			positionZ = inReader.GetFloat();

			directionX = inReader.GetFloat();
			directionY = inReader.GetFloat();
			directionZ = inReader.GetFloat();

			inverseX = inReader.GetFloat();
			inverseY = inReader.GetFloat();
			inverseZ = inReader.GetFloat();
			inverseW = inReader.GetFloat();
		}

		public virtual void Get(NetDataWriter inWriter)
		{
			inWriter.Put(positionX);
			inWriter.Put(positionY);
			inWriter.Put(positionZ);

			inWriter.Put(directionX);
			inWriter.Put(directionY);
			inWriter.Put(directionZ);

			inWriter.Put(inverseX);
			inWriter.Put(inverseY);
			inWriter.Put(inverseZ);
			inWriter.Put(inverseW);
		}
		#endregion //Logic
	}
}
