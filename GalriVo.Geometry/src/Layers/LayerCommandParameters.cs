using JetBrains.Annotations;
using System.Xml.Serialization;
using GalriVo.Base.Commands;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Layers
{
	/// <summary>
	/// Provides command parameters for the layer commands.
	/// </summary>
	public class LayerCommandParameters : CommandParameters
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public LayerCommandParameters()
		{
			layer = null;
			sceneObject = null;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public LayerCommandParameters([NotNull]Layer inLayer)
			: base(inLayer)
		{
			layer = inLayer;
			sceneObject = null;
		}

		/// <summary>
		/// Fills a parameter with the specified value.
		/// </summary>
		/// <param name="inParameter">The parameter.</param>
		public override bool FillParameter(object inParameter)
		{
			// An incoming LayerCommandParameters is copied field by field.
			var par = inParameter as LayerCommandParameters;
			if (par != null)
			{
				layer = par.Layer;
				sceneObject = par.SceneObject;
			}
			else
			{
				// Otherwise a bare Layer is accepted. The argument is treated as a scene object
				// only when it is not a Layer, so at most one of the two is set.
				layer = inParameter as Layer;
				if (layer == null)
					SceneObject = inParameter as ISceneObject;
			}
			// The base fill runs in every case after the local fields are set.
			return base.FillParameter(inParameter);
		}
		
		private Layer layer;
		public Layer Layer
		{
			get { return layer; }
			set { layer = value; }
		}

		private ISceneObject sceneObject;
		public ISceneObject SceneObject
		{
			get { return sceneObject; }
			set { sceneObject = value; }
		}
	}
}
