/*
 * Decides whether a hit may become a selection by passing a fixed command context, the hit and the
 * hit object to a predicate supplied by the caller.
 */
using JetBrains.Annotations;
using GalriVo.Base.Commands;
using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.SelectionsMakers {
	public class CommandSelectionMakerDecorator<TSelectedObject> : SelectionMakerDecorator<TSelectedObject> where TSelectedObject : class {
		[NotNull]
		private readonly ICommandContext commandContext;
		[NotNull]
		private readonly CreateSelectionFromHitWithContextDelegate<TSelectedObject> createSelectionFromHitWithContext;

		/// <summary>
		/// Both fields are readonly, so every later check uses this same context and predicate.
		/// </summary>
		public CommandSelectionMakerDecorator([NotNull] ICommandContext inCommandContext, [NotNull] CreateSelectionFromHitWithContextDelegate<TSelectedObject> inCreateSelectionFromHitWithContextDelegate) {
			commandContext = inCommandContext;
			createSelectionFromHitWithContext = inCreateSelectionFromHitWithContextDelegate;
		}

		public override bool CanCreateSelectionFromHit(Hit inHit, TSelectedObject inSelectedObject) {
			// Nothing is cached, so the predicate runs again on each hit.
			return createSelectionFromHitWithContext.Invoke(commandContext, inHit, inSelectedObject);
		}
	}
}
