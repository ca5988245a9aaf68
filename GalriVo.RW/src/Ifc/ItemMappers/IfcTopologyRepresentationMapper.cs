namespace GalriVo.RW.Ifc.ItemMappers
{
	/// <summary>
	/// An item mapper to map IfcTopologyRepresentation instances.
	/// </summary>
	internal class IfcTopologyRepresentationMapper : IfcTopologyRepresentationMapper<Items.IfcRepresentationItem>
	{
	}
}
