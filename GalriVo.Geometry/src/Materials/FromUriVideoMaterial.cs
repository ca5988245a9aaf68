/*
 * A video material that refers to its video through a Uri instead of holding the bytes. Public
 * setters go through SetValue with undo and notification, while the Raw setters only assign. The
 * stream layout depends on the file version: before 1.0.57 the path uses an older Uri format, and
 * when such a file is loaded a path whose local part, once leading slashes are trimmed, is not
 * rooted becomes a relative Uri. TryGetUri resolves the path against the folder of the owning
 * document's file. GetExternalFiles relies on it to report only non-network files, and
 * UpdateRelativeLink rewrites the path when that root folder moves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Core.Types;
using GalriVo.Geometry.Extensions;

namespace GalriVo.Geometry.Materials
{
	[DataContract]
	[KnownType("GetKnownType")]
	public class FromUriVideoMaterial : VideoMaterial, IEquatable<FromUriVideoMaterial>
	{
		/// <summary>
		/// Constant identity of this type, handed out by GetTypeIdentifier.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("D046E01C-9E7C-49B4-9833-237BB2FF5580");

		private VideoBinaryType videoType;
		/// <summary>
		/// Can be null, since the constructors start it as null and copies keep null; it may be
		/// absolute, or relative to the document's folder.
		/// </summary>
		private Uri path;

		[EnumByteParameterType(Name = "Material_VideoType", EnumType = typeof(VideoBinaryType), ResourceType = typeof(Properties.Resources))]
		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(VideoBinaryType.None)]
		public VideoBinaryType VideoType
		{
			get
			{
				return this.videoType;
			}
			set
			{
				this.SetVideoType(value, true);
			}
		}

		/// <summary>
		/// The field only changes inside the delegate passed to SetValue, along with the
		/// UpdateValue notification; inManageUndoRedo is passed through.
		/// </summary>
		public void SetVideoType(VideoBinaryType inValue, bool inManageUndoRedo)
		{
			this.SetValue<VideoBinaryType>(this.videoType, inValue, delegate(VideoBinaryType v)
			{
				this.videoType = v;
				OnPropertyChanged("VideoType", PropertyModifications.UpdateValue);
			}, "VideoType", inManageUndoRedo);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "For performance reasons")]
		public void SetVideoTypeRaw(VideoBinaryType inValue)
		{
			this.videoType = inValue;
		}

		[DataMember]
		public Uri Path
		{
			get
			{
				return this.path;
			}
			set
			{
				this.SetPath(value, true);
			}
		}

		/// <summary>
		/// Keeps the Uri reference as given; UpdateRelativeLink and the Path setter both write
		/// through here.
		/// </summary>
		public void SetPath(Uri inValue, bool inManageUndoRedo)
		{
			this.SetValue<Uri>(this.path, inValue, delegate(Uri v)
			{
				this.path = v;
				OnPropertyChanged("Path", PropertyModifications.UpdateValue);
			}, "Path", inManageUndoRedo);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "For performance reasons")]
		public void SetPathRaw(Uri inValue)
		{
			this.path = inValue;
		}

		/// <summary>
		/// No path yet, so GetExternalFiles adds nothing until one is set.
		/// </summary>
		public FromUriVideoMaterial()
		{
			this.videoType = VideoBinaryType.None;
			this.path = null;
		}

		public FromUriVideoMaterial(Color inColor)
			: base(inColor)
		{
			this.videoType = VideoBinaryType.None;
			this.path = null;
		}

		/// <summary>
		/// The version test here must match the one in WriteRaw, or the path bytes are read in the
		/// wrong format.
		/// </summary>
		protected FromUriVideoMaterial(IReader inReader)
			: base(inReader)
		{
			this.videoType = (VideoBinaryType)inReader.ReadEnumAsByte("VideoType");
			if (inReader.FileVersion.IsBefore(1, 0, 57))
			{
				this.path = inReader.ReadUriBeforeV57("Path");
				// If path is absolute, it should be converted to relative (because url must now contain document domain)
				try
				{
					// With a LocalPath of /videos/clip.mp4 the trimmed text is videos/clip.mp4,
					// which is not rooted, so path becomes that relative Uri; C:/media/clip.mp4 is
					// rooted on Windows and the Uri is left as read. A relative or null path makes
					// LocalPath throw, and the catch then leaves path unchanged.
					string sanitizedLocalPath = this.path.LocalPath.Replace("\\", "/").TrimStart('/');
					if (!System.IO.Path.IsPathRooted(sanitizedLocalPath))
					{
						this.path = new Uri(sanitizedLocalPath, UriKind.Relative);
					}
				}
				catch (Exception)
				{
					// An exception can occurs if Uri does not contain a valid URL (unsupported schemes, etc.)
				}
			}
			else
			{
				this.path = inReader.ReadUri("Path");
			}
		}

		public FromUriVideoMaterial(FromUriVideoMaterial inFromUriVideoMaterial)
			: this(inFromUriVideoMaterial, null)
		{
		}

		/// <summary>
		/// AbsoluteUri is the escaped form, so a rebuilt absolute Uri can differ in text from the
		/// source's OriginalString while naming the same resource.
		/// </summary>
		public FromUriVideoMaterial(FromUriVideoMaterial inFromUriVideoMaterial, CopyingInfos inInfos)
			: base(inFromUriVideoMaterial, inInfos)
		{
			this.videoType = inFromUriVideoMaterial.videoType;
			// Absolute URIs are rebuilt from AbsoluteUri; relative ones from their original string.
			this.path = inFromUriVideoMaterial.Path != null ? (inFromUriVideoMaterial.Path.IsAbsoluteUri ? new Uri(inFromUriVideoMaterial.Path.AbsoluteUri, UriKind.Absolute) : new Uri(inFromUriVideoMaterial.Path.OriginalString, UriKind.Relative)) : null;
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as FromUriVideoMaterial);
		}

		/// <summary>
		/// Turns the path into an absolute Uri, resolving a relative path against the document's
		/// folder, and reports the type of the file it points to.
		/// </summary>
		public bool TryGetUri(out Uri outUri, out FileExtType outFileExtType)
		{
			// Set before anything else so the caller sees Unknown on the failure path as well.
			outFileExtType = FileExtType.Unknown;
			// For a document at D:\proj\scene.gv the root is D:\proj; with no document or an empty
			// file name the root is null, and the Uri extension then has no folder to resolve a
			// relative path against.
			var root = (Document == null || string.IsNullOrEmpty(Document.Filename)) ? null : System.IO.Path.GetDirectoryName(Document.Filename);
			if (!this.path.TryGetUri(root, out outUri))
			{
				return false;
			}
			// The file type is worked out from the resolved Uri, not from the stored one.
			outFileExtType = outUri.GetFileExtType();
			return true;
		}

		/// <summary>
		/// Adds nothing when the path is null, cannot be resolved, or uses an https, http or ftp
		/// scheme; any other resolved Uri, such as a local file one, is added by its file path.
		/// </summary>
		public override void GetExternalFiles(List<ExternalFileInformations> ioExternalFiles)
		{
			Uri currentUri;

			if (this.path == null || !this.TryGetUri(out currentUri, out FileExtType fileType))
			{
				return;
			}

			string scheme = currentUri.Scheme;

			if (scheme.StartsWith(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase) ||
				scheme.StartsWith(Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase) ||
				scheme.StartsWith(Uri.UriSchemeFtp, StringComparison.OrdinalIgnoreCase))
			{
				return;
			}

			ioExternalFiles.Add(new ExternalFileInformations(currentUri.GetFilePath()));
		}

		/// <summary>
		/// The Uri extension rebases the path from the old root folder to the new one; SetPath is
		/// called only when it reports a change, so an unchanged link leaves no undo entry.
		/// </summary>
		public override void UpdateRelativeLink(string inRootFolderBefore, string inRootFolderAfter, bool inManageUndoRedo)
		{
			Uri newUri;
			bool hasHanged = this.path.UpdateRelativePath(inRootFolderBefore, inRootFolderAfter, out newUri);

			if (hasHanged)
			{
				this.SetPath(newUri, inManageUndoRedo);
			}
		}

		/// <summary>
		/// The structural comparer falls back to Uri.Equals here, because a Uri is not an array.
		/// </summary>
		public override bool IsSimilar(object inOther)
		{
			FromUriVideoMaterial fromUriVideoMaterial = inOther as FromUriVideoMaterial;

			if (fromUriVideoMaterial == null)
			{
				return false;
			}

			if (this.videoType != fromUriVideoMaterial.videoType)
			{
				return false;
			}

			if (!StructuralComparisons.StructuralEqualityComparer.Equals(this.path, fromUriVideoMaterial.path))
			{
				return false;
			}

			return base.IsSimilar(fromUriVideoMaterial);
		}

		/// <summary>
		/// Same checks as IsSimilar but ending in base.Equals; null, or any other type arriving
		/// through Equals(object), gives false.
		/// </summary>
		public bool Equals(FromUriVideoMaterial other)
		{
			if (other == null)
			{
				return false;
			}

			if (this.videoType != other.videoType)
			{
				return false;
			}

			if (!StructuralComparisons.StructuralEqualityComparer.Equals(this.path, other.path))
			{
				return false;
			}

			return base.Equals(other);
		}

		/// <summary>
		/// Differences are pushed through the public setters, so each one is recorded with undo and
		/// raises a notification.
		/// </summary>
		public override bool Equalise(object inOther)
		{
			FromUriVideoMaterial fromUriVideoMaterial = inOther as FromUriVideoMaterial;

			if (fromUriVideoMaterial == null)
			{
				return false;
			}

			bool isDifference = false;

			if (this.videoType != fromUriVideoMaterial.videoType)
			{
				this.VideoType = fromUriVideoMaterial.videoType;
				isDifference = true;
			}

			// This is object.Equals(object, object), which handles nulls and then calls
			// Uri.Equals, the same test the structural comparer makes; the other material's Uri
			// instance is then shared rather than rebuilt as in the copying constructor.
			if (!Equals(this.path, fromUriVideoMaterial.path))
			{
				this.Path = fromUriVideoMaterial.path;
				isDifference = true;
			}

			// The non-short-circuit | makes base.Equalise run even when a field here already
			// differed.
			return isDifference | base.Equalise(inOther);
		}

		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			// Builds an empty default instance, while the next factory rebuilds one from a reader
			// through the protected reader constructor.
			return delegate { return new FromUriVideoMaterial(); };
		}

		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return delegate (IReader reader) { return new FromUriVideoMaterial(reader); };
		}

		public override Type[] GetKnownTypes()
		{
			return new Type[]
			{
				typeof(FromUriVideoMaterial),
				typeof(VideoBinaryType)
			};
		}

		/// <summary>
		/// Clone is Copy with null copying infos; both rebuild the path as a new Uri.
		/// </summary>
		public override object Clone()
		{
			return new FromUriVideoMaterial(this);
		}

		public override object Copy(CopyingInfos inInfos)
		{
			return new FromUriVideoMaterial(this, inInfos);
		}

		/// <summary>
		/// Only the type is checked here, with false for any other type; the rest is left to
		/// base.Replace.
		/// </summary>
		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			FromUriVideoMaterial fromUriVideoMaterial = inOther as FromUriVideoMaterial;

			if (fromUriVideoMaterial == null)
			{
				return false;
			}

			return base.Replace(fromUriVideoMaterial, inInfos);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "For performance reasons")]
		protected override long WriteRaw(IWriter inWriter)
		{
			long totalWrittenBytes = base.WriteRaw(inWriter);

			totalWrittenBytes += inWriter.WriteEnumAsByte<VideoBinaryType>("VideoType", (byte)this.videoType);
			if (inWriter.FileVersion.IsBefore(1, 0, 57))
			{
				totalWrittenBytes += inWriter.WriteUriBeforeV57("Path", path);
			}
			else
			{
				totalWrittenBytes += inWriter.WriteUri("Path", path);
			}

			return totalWrittenBytes;
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "For performance reasons")]
		[SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Бизнес требования.")]
		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);

			this.videoType = (VideoBinaryType)inReader.ReadEnumAsByte("VideoType");
			if (inReader.FileVersion.IsBefore(1, 0, 57))
			{
				this.path = inReader.ReadUriBeforeV57("Path");
				// If path is absolute, it should be converted to relative (because url must now contain document domain)
				try
				{
					string sanitizedLocalPath = this.path.LocalPath.Replace("\\", "/").TrimStart('/');
					if (!System.IO.Path.IsPathRooted(sanitizedLocalPath))
					{
						this.path = new Uri(sanitizedLocalPath, UriKind.Relative);
					}
				}
				catch (Exception)
				{
					// An exception can occurs if Uri does not contain a valid URL (unsupported schemes, etc.)
				}
			}
			else
			{
				this.path = inReader.ReadUri("Path");
			}
		}
	}
}
