/*
 * Macro actions attached to a meeting come in two kinds, a raw byte payload or a repository
 * string, and each has a numeric id and a creation time. Write emits a message-type byte chosen by
 * the kind, then the id, then the subclass payload. CreateMacroAction picks the subclass for a
 * received packet. That subclass's constructor reads only the payload, because the caller supplies
 * the id.
 */
using System;
using GalriVo.Base.Rooms;
using LiteNetLib.Utils;

namespace GalriVo.Network.Mettings
{
	public abstract class MacroMeetingBase
	{
		#region Attributes
		public abstract MacroType Type { get; }
		private readonly int id;
		private readonly DateTime date;
		#endregion //Attributes

		#region Properties
		public int Id => id;
		public DateTime Date => date;
		#endregion //Properties

		protected MacroMeetingBase(int inId)
		{
			id = inId;
			// Taken at construction, so an action rebuilt from a packet carries the time it was
			// received.
			date = DateTime.UtcNow;
		}

		#region Logic
		public virtual void Write(NetDataWriter inWriter)
		{
			switch (Type)
			{
				case MacroType.Normal:
					inWriter.Put((byte)MessageType.MacroMeeting);
					break;
				case MacroType.Repository:
					inWriter.Put((byte)MessageType.RepositoryMetting);
					break;
				default:
					// Only the two known kinds can be written; any other type throws here, while
					// CreateMacroAction returns null for it.
					throw new NotImplementedException();
			}
			inWriter.Put(id);
		}

		public static MacroMeetingBase CreateMacroAction(int inId, LiteNetLib.NetPacketReader inReader, MacroType inType)
		{
			switch (inType)
			{
				case MacroType.Normal:
					return new MacroMeeting(inId, inReader);
				case MacroType.Repository:
					return new MacroRepositoryMeeting(inId, inReader);
				default:
					return null;
			}
		}
		#endregion // Logic
	}

	public class MacroMeeting : MacroMeetingBase
	{
		#region Attributes
		private byte[] macroData;
		#endregion //Attributes

		#region Properties
		public override MacroType Type => MacroType.Normal;
		#endregion //Properties

		public MacroMeeting(int inId, byte[] inMacroData) : base(inId)
		{
			macroData = inMacroData;
		}

		public MacroMeeting(int inId, LiteNetLib.NetPacketReader inReader) : base(inId)
		{
			int bufferLength = inReader.GetInt();
			// The length prefix is checked before allocating. A length of 10 with 6 bytes left, or
			// any negative length, throws instead of reading past the packet.
			if (bufferLength < 0 || bufferLength > inReader.AvailableBytes)
				throw new ArgumentOutOfRangeException(nameof(inReader), bufferLength, "Macro data length exceeds packet size.");
			macroData = new byte[bufferLength];
			inReader.GetBytes(macroData, bufferLength);
		}

		public override void Write(NetDataWriter inWriter)
		{
			base.Write(inWriter);
			// Length then bytes, the layout the reader constructor expects.
			inWriter.Put(macroData.Length);
			inWriter.Put(macroData);
		}
	}

	public class MacroRepositoryMeeting : MacroMeetingBase
	{
		#region Attributes
		private string macroRepositoryData;
		#endregion //Attributes

		#region Properties
		public override MacroType Type => MacroType.Repository;
		#endregion //Properties

		public MacroRepositoryMeeting(int inId, string inMacroData) : base(inId)
		{
			macroRepositoryData = inMacroData;
		}

		public MacroRepositoryMeeting(int inId, LiteNetLib.NetPacketReader inReader) : base(inId)
		{
			macroRepositoryData = inReader.GetString();
		}

		public override void Write(NetDataWriter inWriter)
		{
			base.Write(inWriter);
			inWriter.Put(macroRepositoryData);
		}
	}
}
