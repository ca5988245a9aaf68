/*
 * Lists the outcomes of an import. Ok is 0 and so the default; unlike most enums here, this one is
 * int-backed.
 */
using System.Runtime.Serialization;

namespace GalriVo.Base.Types
{
	[DataContract]
	public enum ImportReturn
	{
		[EnumMember]
		Ok=0,
		[EnumMember]
		Cancel=1,
		[EnumMember]
		FileDoesNotExist=2,
		[EnumMember]
		FileAlreadyImported=3,
		[EnumMember]
		UnauthorizedAccess=4,
		[EnumMember]
		Error=5,
		[EnumMember]
		CanNotDownload=6
	}
}
