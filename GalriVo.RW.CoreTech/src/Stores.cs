/*
 * Hooks the CoreTech reader into the application. The Set_ methods choose which native kernel
 * build the wrapper uses, and AddFileReaders registers each format-specific reader type in the
 * application's shared type list.
 */
using GalriVo.Base.Context;
using GalriVo.RW.CoreTech.Readers;

namespace GalriVo.RW.CoreTech;

public static class Stores
{
	public static void Set_kernel_io_win_64()
	{
		Wrapper.NativeMethods.SetWin64();
	}

	public static void Set_kernel_io_linux_64_arm()
	{
		Wrapper.NativeMethods.SetLinux64Arm();
	}

	public static void Add()
	{
		AddFileReaders();
	}

	public static void AddFileReaders()
	{
		// Adds types, not instances, to the shared list held by the current application context.
		var allTypes = ApplicationContext.Current.AllTypes;
        allTypes.Add( typeof( AllCoreTechFileReader ) );
		allTypes.Add( typeof( CatiaCoreTechFileReader ) );
		allTypes.Add( typeof( CreoCoreTechFileReader ) );
		allTypes.Add( typeof( IfcCoreTechFileReader ) );
		allTypes.Add( typeof( InventorCoreTechFileReader ) );
		allTypes.Add( typeof( SolidEdgeCoreTechFileReader ) );
		allTypes.Add( typeof( SolidworksCoreTechFileReader ) );
		allTypes.Add( typeof( StepCoreTechFileReader ) );
    }
}
