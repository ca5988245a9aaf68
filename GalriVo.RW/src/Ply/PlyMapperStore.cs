/*
 * Keeps a process-wide, lazily created registry of the mappers used for PLY point clouds and
 * meshes. Each kind has a built-in default PlyMapper and an optional replacement. The getters
 * return the replacement when one is set, RestoreDefault clears both replacements, and the setters
 * reject null.
 */
using System;

namespace GalriVo.RW.Ply
{
	public sealed class PlyMapperStore
	{
		private static readonly Object ThreadLock = new Object();

		private static PlyMapperStore instance;

		private readonly IPointsCloudPlyMapper defaultPointCloudItemMapper;
		private readonly IMeshPlyMapper defaultMeshItemMapper;

		private IPointsCloudPlyMapper pointCloudItemMapper;
		private IMeshPlyMapper meshItemMapper;

		/// <summary>
		/// The instance is created under ThreadLock, so concurrent first calls share one store.
		/// </summary>
		public static PlyMapperStore Current
		{
			get
			{
				lock (ThreadLock)
				{
					if (instance == null)
					{
						instance = new PlyMapperStore();
					}
				}

				return instance;
			}
		}

		/// <summary>
		/// Two separate PlyMapper objects are created, so options set on the point-cloud default do
		/// not affect the mesh default.
		/// </summary>
		private PlyMapperStore()
		{
			this.defaultPointCloudItemMapper = new PlyMapper();
			this.pointCloudItemMapper = null;
			this.defaultMeshItemMapper = new PlyMapper();
			this.meshItemMapper = null;
		}

		/// <summary>
		/// Returns the replacement when one is set, otherwise the built-in default.
		/// </summary>
		public IPointsCloudPlyMapper GetPointsCloudMapper()
		{
			if (this.pointCloudItemMapper == null)
			{
				return this.defaultPointCloudItemMapper;
			}

			return this.pointCloudItemMapper;
		}

		/// <summary>
		/// Null is rejected; use RestoreDefault to return to the built-in mapper.
		/// </summary>
		public void SetPointsCloudMapper(IPointsCloudPlyMapper inPlyMapper)
		{
			if (inPlyMapper == null)
				throw new ArgumentNullException("inPlyMapper");

			this.pointCloudItemMapper = inPlyMapper;
		}

		public IMeshPlyMapper GetMeshMapper()
		{
			if (this.meshItemMapper == null)
			{
				return this.defaultMeshItemMapper;
			}

			return this.meshItemMapper;
		}

		/// <summary>
		/// Null is rejected, as in SetPointsCloudMapper.
		/// </summary>
		public void SetMeshMapper(IMeshPlyMapper inPlyMapper)
		{
			if (inPlyMapper == null)
				throw new ArgumentNullException("inPlyMapper");

			this.meshItemMapper = inPlyMapper;
		}

		/// <summary>
		/// Clears both replacements at once, so later getters return the built-in defaults.
		/// </summary>
		public void RestoreDefault()
		{
			this.pointCloudItemMapper = null;
			this.meshItemMapper = null;
		}
	}
}
