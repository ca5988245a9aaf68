using GalriVo.Base.Assets.Descriptions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Services;
using GalriVo.Base.Types;
using GalriVo.Base.RW.Serializers;
using GalriVo.Core.Services;
using GalriVo.Core.Types;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using System.Linq;

namespace GalriVo.Base.Assets
{
	/// <summary>
	/// Defines the minimum service operations for the assets service.
	/// </summary>
	/// <remarks>
	/// The assets services are responsable for provide access for
	/// external assets like material libraries, custom application
	/// commands, and external application files like drawings, designs,
	/// documentations and others.
	/// </remarks>
	public abstract class AssetsService : Service, IAssetsService
	{
		#region Properties
		/// <summary>
		/// Gets all libraries directly defined in the assets service. This collection
		/// allow navigate folders to enumerate all assets supported.
		/// </summary>
		/// <value>
		/// An <see cref="IEnumerable{T}"/> collection with
		/// <see cref="ILibraryAsset"/> items.
		/// </value>
		/// <remarks>
		/// This collection returns the root folders of libraries by <see cref="ILibraryAsset"/> instances.
		/// </remarks>
		public abstract IEnumerable<ILibraryAsset> Libraries { get; }
		/// <summary>
		/// Gets all assets defined in the libraries. This collection not includes
		/// the library root level folders and assets defined in it.
		/// </summary>
		/// <value>
		/// An <see cref="IEnumerable{T}"/> collection with
		/// <see cref="IAsset"/> items.
		/// </value>
		/// <remarks>
		/// This collection returns all non-folder assets defined deeply in libraries by <see cref="IAsset"/> instances.
		/// </remarks>
		public abstract IEnumerable<IAsset> Assets { get; }

		#endregion

		#region Methods
		/// <summary>
		/// Gets all assets defined in the assets service for a specified asset type.
		/// </summary>
		/// <typeparam name="TAsset">
		/// A type implementing <see cref="IAsset"/> interface
		/// witch matching assets want to be retrieved.
		/// </typeparam>
		/// <returns>
		/// An <see cref="IEnumerable{T}"/> collection of matching
		/// assets defined in the assets service.
		/// </returns>
		/// <remarks>
		/// To enumerate all assets from root folder use <see cref="IAsset"/> interface
		/// type as generic type.
		/// </remarks>
		protected abstract IEnumerable<TAsset> Get<TAsset>() where TAsset : class, IAsset;
		/// <summary>
		/// Tryes to get a specific asset defined in the assets service using the
		/// unique <see cref="IFolderAsset.AssetIdentifier"/> identifier and using
		/// the wished implementation of <see cref="IAsset"/>  interface type.
		/// </summary>
		/// <typeparam name="TAsset">
		/// A type implementing <see cref="IAsset"/> interface
		/// witch matching asset want to be retrieved.
		/// </typeparam>
		/// <param name="inIdentifier">
		/// An unique identifier to identifies one specific instance
		/// of <typeparamref name="TAsset"/> to retrieve.
		/// </param>
		/// <returns>
		/// A <typeparamref name="TAsset"/> instance if found an asset with the
		/// desired unique identifier, otherwise null.
		/// </returns>
		protected abstract TAsset Get<TAsset>(Guid inIdentifier) where TAsset : class, IAsset;
		/// <summary>
		/// Tryes to loads a specific asset defined in the assets service
		/// using the <see cref="IAsset"/>
		/// and using the wished implementation of <see cref="IAsset"/>
		/// interface type.
		/// </summary>
		/// <typeparam name="TObject">
		/// A type witch can be serialized for retrieve the value.
		/// </typeparam>
		/// <param name="inAsset">
		/// An asset to retrieve value.
		/// </param>
		/// <returns>
		/// A <typeparamref name="TObject"/> instance that represents the retrieved
		/// object.
		/// </returns>
		protected abstract Task<TObject> Load<TObject>(IAsset inAsset) where TObject : class;
		/// <summary>
		/// Loads a data stream for one asset file witch represents an asset
		/// in the assets service file system.
		/// </summary>
		/// <param name="inFileAsset">
		/// An asset that represents a file in the assets service file. Can not be null.
		/// </param>
		/// <param name="inCancellationToken">
		/// A cancellation token used to cancel opening stream when requested or timeouts,
		/// or a default value to wait infinity without if no need cancel process.
		/// </param>
		/// <param name="inProgress">
		/// An API to report the progress of the data stream open. Can be null.
		/// </param>
		/// <returns>
		/// A data stream object for this file.
		/// </returns>
		/// <remarks>
		/// This method uses an asynchronous operation for load the file. Use provided Task.Result
		/// for get the result value or N/A if progress has been given.
		/// If file can not be accessed returns null. If an exception is throwed,
		/// the exception will be throwed when Task.Result is got.
		/// Returns a <see cref="FileStream"/> in read access mode instance
		/// by default in this method.
		/// </remarks>
		protected abstract Task<Stream> LoadFile(IFileAsset inFileAsset,
			CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="AssetsService"/>.
		/// </summary>
		protected AssetsService() { }

		#region Copy Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="AssetsService"/>.
		/// </summary>
		/// <param name="inAssets">
		/// A <see cref="AssetsService"/> instance to copy and
		/// initialize this instance.
		/// </param>
		protected AssetsService(AssetsService inAssets)
			: this(inAssets, null) { }
		/// <summary>
		/// Initializes a new instance of the <see cref="AssetsService"/>.
		/// </summary>
		/// <param name="inAssetsService">
		/// A <see cref="AssetsService"/> instance to copy and
		/// initialize this instance.
		/// </param>
		/// <param name="inInfos">
		///	The <see cref="CopyingInfos"/> object used to define this copy. Can be null.
		/// </param>
		protected AssetsService(AssetsService inAssetsService, CopyingInfos inInfos)
			: base(inAssetsService, inInfos) { }

		#endregion

		#endregion

		#region Overrides
		/// <summary>
		/// Determines if this instance of <see cref="AssetsService"/> is equivalent
		/// to another <code>Object</code> instance.
		/// </summary>
		/// <param name="obj">
		/// Another <code>Object</code> instance.
		/// </param>
		/// <returns>
		/// True if this instance of <see cref="AssetsService" /> is equivalent
		/// to <paramref name="obj" />, otherwise false.
		/// </returns>
		public override bool Equals(object obj)
		{
			// A null or other type becomes null through the cast and yields false.
			return Equals(obj as AssetsService);
		}
		/// <summary>
		/// Gets a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A 32-bit signed integer hash code.
		/// </returns>
		public override int GetHashCode()
		{
			// The hash is based on reference identity, independent of Equals.
			return RuntimeHelpers.GetHashCode(this);
		}
		#endregion

		#region IAssetsService Members
		/// <summary>
		/// Gets all assets defined in the assets service for a specified asset type.
		/// </summary>
		/// <typeparam name="TAsset">
		/// A type implementing <see cref="IAsset"/> interface
		/// witch matching assets want to be retrieved.
		/// </typeparam>
		/// <returns>
		/// An <see cref="IEnumerable{T}"/> collection of matching
		/// assets defined in the assets service.
		/// </returns>
		/// <remarks>
		/// To enumerate all assets from root folder use <see cref="IAsset"/> interface
		/// type as generic type.
		/// </remarks>
		public IEnumerable<TAsset> GetAssets<TAsset>()
			where TAsset : class, IAsset
		{
			// The public interface members forward to the protected abstract members, so derived
			// services implement only the protected versions.
			return this.Get<TAsset>();
		}
		/// <summary>
		/// Tryes to get a specific asset defined in the assets service using the
		/// unique <see cref="IFolderAsset.AssetIdentifier"/> identifier and using
		/// the wished implementation of <see cref="IAsset"/>  interface type.
		/// </summary>
		/// <typeparam name="TAsset">
		/// A type implementing <see cref="IAsset"/> interface
		/// witch matching asset want to be retrieved.
		/// </typeparam>
		/// <param name="inIdentifier">
		/// An unique identifier to identifies one specific instance
		/// of <typeparamref name="TAsset"/> to retrieve.
		/// </param>
		/// <returns>
		/// A <typeparamref name="TAsset"/> instance if found an asset with the
		/// desired unique identifier, otherwise null.
		/// </returns>
		public TAsset GetAsset<TAsset>(Guid inIdentifier)
			where TAsset : class, IAsset
		{
			return this.Get<TAsset>(inIdentifier);
		}
		/// <summary>
		/// Tryes to loads a specific asset defined in the assets service
		/// using the <see cref="IAsset"/>
		/// and using the wished implementation of <see cref="IAsset"/>
		/// interface type.
		/// </summary>
		/// <typeparam name="TObject">
		/// A type witch can be serialized for retrieve the value.
		/// </typeparam>
		/// <param name="inAsset">
		/// An asset to retrieve value.
		/// </param>
		/// <returns>
		/// A <typeparamref name="TObject"/> instance that represents the retrieved
		/// object.
		/// </returns>
		public Task<TObject> LoadAsset<TObject>(IAsset inAsset)
			where TObject : class
		{
			return this.Load<TObject>(inAsset);
		}
		/// <summary>
		/// Loads a data stream for one asset file witch represents an asset
		/// in the assets service file system.
		/// </summary>
		/// <param name="inFileAsset">
		/// An asset that represents a file in the assets service file. Can not be null.
		/// </param>
		/// <param name="inCancellationToken">
		/// A cancellation token used to cancel opening stream when requested or timeouts,
		/// or a default value to wait infinity without if no need cancel process.
		/// </param>
		/// <param name="inProgress">
		/// An API to report the progress of the data stream open. Can be null.
		/// </param>
		/// <returns>
		/// A data stream object for this file.
		/// </returns>
		/// <remarks>
		/// This method uses an asynchronous operation for load the file. Use provided Task.Result
		/// for get the result value or N/A if progress has been given.
		/// If file can not be accessed returns null. If an exception is throwed,
		/// the exception will be throwed when Task.Result is got.
		/// Returns a <see cref="FileStream"/> in read access mode instance
		/// by default in this method.
		/// </remarks>
		public Task<Stream> LoadFileAsset(IFileAsset inFileAsset,
			CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			// Cancellation, progress reporting and null handling are left to the implementation of
			// LoadFile; nothing is checked here.
			return this.LoadFile(inFileAsset, inCancellationToken, inProgress);
		}
		#endregion

		#region Events
		/// <summary>
		/// Raised when all assets has been loaded in the
		/// assets service. This can be called at service load
		/// or on dynamic asset change.
		/// </summary>
		public event AssetsLoadedEventHandler AssetsLoaded;
		#endregion

		#region Event Raisers
		/// <summary>
		/// Raises the <see cref="AssetsLoaded"/> event.
		/// </summary>
		protected virtual void OnAssetsLoaded()
		{
			// A local copy keeps a concurrent unsubscribe from making the field null between the
			// null check and the call.
			AssetsLoadedEventHandler h = this.AssetsLoaded;
			if (h != null) h(this, new AssetsLoadedEventArgs(this));
		}
		#endregion

		#region IEquatable<AssetsService> Members
		/// <summary>
		/// Determines whether this instance of <see cref="AssetsService" />
		/// and other instance are both equivalent.
		/// </summary>
		/// <param name="other">
		/// Another <see cref="AssetsService"/>
		/// to compare. Can be null.
		/// </param>
		/// <returns>
		/// True if this instance of <see cref="AssetsService" /> and
		/// <paramref name="other" /> are both equals, otherwise false.
		/// </returns>
		public bool Equals(AssetsService other)
		{
			if (other == null) return false;
			// Only the base service comparison applies; this class adds no fields to compare.
			return base.Equals(other);
		}
		#endregion
		#region Dispose Overrides

		/// <summary>
		/// Empty override, so disposing an assets service does not run the base Dispose(bool)
		/// logic.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
		}

		#endregion
	}
}
