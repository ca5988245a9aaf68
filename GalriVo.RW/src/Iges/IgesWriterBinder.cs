/*
 * Turns IGES entities into the integer ids held in a caller-supplied map, so written entities can
 * refer to one another by id.
 */
using System;
using System.Collections.Generic;
using GalriVo.RW.Iges.Entities;
using GalriVo.Core.Types;

namespace GalriVo.RW.Iges
{
	internal class IgesWriterBinder
	{
		private readonly Dictionary<IgesEntity, Int32> _entityMap;

		public IgesWriterBinder(Dictionary<IgesEntity, Int32> entityMap)
		{
			_entityMap = entityMap;
		}
		
		public Int32 GetEntityId(IgesEntity entity)
		{
			// A null entity yields 0 instead of an error.
			if (entity == null)
			{
				return 0;
			}
			// An entity absent from the map throws.
			if (!_entityMap.ContainsKey(entity))
			{
				throw new InvalidOperationException("Entity not found.  Did you forget to override IgesEntity.GetReferencedEntities()?");
			}
			return _entityMap[entity];
		}
	}
}
