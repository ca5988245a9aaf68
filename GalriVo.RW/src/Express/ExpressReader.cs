/*
 * Reads a stream into a TFile in stages: tokenizing, lexing into syntax, applying header macros,
 * reading entity instances into items, binding, applying units and running after-read mapper
 * operations. The header macros fill the file's metadata, and that metadata is copied into an
 * IFileHeader. Each entity instance becomes an item that is registered with a Binder together with
 * the ids it references, and the Binder then resolves the remaining values. The reader shares one
 * TFile across these stages through a field. Item reading and the after-read step run over
 * partitioned ranges when parallel processing is on, and in index order otherwise.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using GalriVo.Base;
using GalriVo.Base.Context;
using GalriVo.Base.RW;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Express.Tokens;

using System.IO;
using GalriVo.Core.RW;
using GalriVo.Core.Types;

namespace GalriVo.RW.Express
{
	/// <summary>
	/// Subclasses pick the file type and may override the creation and geometry simplifier hooks;
	/// TFile needs a parameterless constructor for the default CreateFile.
	/// </summary>
	abstract class ExpressReader<TFile> where TFile : ExpressFile, new()
	{
		/// <summary>
		/// When true, item reading and the after-read step run through ForRange, and the flag is
		/// also handed to BindRemainingValues.
		/// </summary>
		private readonly bool parallelProcessing;

		/// <summary>
		/// Replaced at the start of each read after tokenizing; the header macro methods and the
		/// item mappers all write into this instance.
		/// </summary>
		private TFile file;

		protected ExpressReader() 
		{ 
			this.parallelProcessing = true; 
		}

		protected ExpressReader(bool inParallelProcessing) 
		{
			this.parallelProcessing = inParallelProcessing;
		}

		protected virtual TFile CreateFile()
		{
			return new TFile();
		}

		/// <summary>
		/// The returned simplifier goes to the Binder, so an override affects every item read.
		/// </summary>
		protected virtual IGeometrySimplifier GetGeometrySimplifier()
		{
			return new DefaultGeometrySimplifier();
		}

		public TFile ReadFile(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			IFileHeader fileHeader;
			// The header is discarded; the result is null when the tokenizer yields no root.
			return this.ReadFile(inStream, inCancellationToken, inProgress, false, out fileHeader);
		}

		public IFileHeader ReadFileHeader(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			IFileHeader fileHeader;
			// Runs the same pipeline in header-only mode, which returns after the header is built
			// and discards the file.
			this.ReadFile(inStream, inCancellationToken, inProgress, true, out fileHeader);
			return fileHeader;
		}

		private TFile ReadFile(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress, bool inOnlyHeader, out IFileHeader outFileHeader)
		{
			// Set first so that an early return with no root leaves the caller a null header.
			outFileHeader = null;

			bool isCorrupt;

			RootToken root;

			// The tokenizer is disposed as soon as it has produced tokens; a corrupt stream still
			// yields a file, and the flag is copied onto it below.
			using (Tokenizer tokenizer = new Tokenizer(inStream))
			{
				root = tokenizer.GetTokens(inCancellationToken, inProgress, inOnlyHeader, out isCorrupt);
			}
            
			// No file is created here, so the field keeps whatever an earlier read left in it.
			if (root == null)
			{
				return null;
			}

			Lexer lexer = new Lexer(root);

            inCancellationToken.ThrowIfCancellationRequested();
			if (inProgress != null)
			{
				// Progress runs 30 after tokenizing, 30 to 80 while reading items, 80 to 90 for
				// binding, 90 to 100 for the after-read step, and then 100.
				inProgress.Report(new ProgressValue(30));
			}

            this.file = this.CreateFile();
            this.file.IsCorrupt = isCorrupt;
            FileSyntax fileSyntax = lexer.LexFileSyntax(inOnlyHeader);
			ApplicationContext.Current.GarbageCollectorHelper.Collect();

            // Macros apply in order: a repeated FILE_NAME or FILE_DESCRIPTION overwrites its
            // fields, while a repeated FILE_SCHEMA appends.
            for (int i = 0; i < fileSyntax.Header.Macros.Count; i++)
            {
                this.ApplyHeaderMacro(fileSyntax.Header.Macros[i]);
            }

			FileHeader fileHeader = new FileHeader();
			fileHeader.List.Add(new StringFileHeaderProperty("Name", this.file.Name));
			// Timestamp is added only when present; the string properties are added whatever their
			// value.
			if (this.file.Timestamp.HasValue)
				fileHeader.List.Add(new DateTimeFileHeaderProperty("Timestamp", this.file.Timestamp.Value));
			fileHeader.List.Add(new StringFileHeaderProperty("Author", this.file.Author));
			fileHeader.List.Add(new StringFileHeaderProperty("Organization", this.file.Organization));
			fileHeader.List.Add(new StringFileHeaderProperty("PreprocessorVersion", this.file.PreprocessorVersion));
			fileHeader.List.Add(new StringFileHeaderProperty("OriginatingSystem", this.file.OriginatingSystem));
			fileHeader.List.Add(new StringFileHeaderProperty("Authorization", this.file.Authorization));
			fileHeader.List.Add(new StringFileHeaderProperty("Description", this.file.Description));
			fileHeader.List.Add(new StringFileHeaderProperty("ImplementationLevel", this.file.ImplementationLevel));

            StringBuilder schemasBuilder = new StringBuilder();
            // Only recognised schemas are joined, so two of them give "A, B"; names in
            // UnsupportedSchemas are left out.
            foreach (SchemaTypes item in this.file.Schemas)
            {
                if (schemasBuilder.Length > 0)
                    schemasBuilder.Append(", ");
                schemasBuilder.Append(item.ToSchemaName());
            }
			fileHeader.List.Add(new StringFileHeaderProperty("Schemas", schemasBuilder.ToString()));
			outFileHeader = fileHeader;

			if (inOnlyHeader)
            {
				return null;
            }

            List<EntityInstanceSyntax> itemInstances = fileSyntax.Data.ItemInstances;
			ExpressFormat format = this.file.Format;

            // The Binder is sized from the highest instance id found by the lexer.
            Binder binder = new Binder(fileSyntax.Data.IdMax, format, this.GetGeometrySimplifier());

            // This divisor spreads 50 points over all instances: with 200 instances it is 4, so
            // 100 read items give 30 + 25 = 55.
            double progressEnd = itemInstances.Count / 50.0;
			if (this.parallelProcessing && itemInstances.Count > 0)
			{
				int progress = 0, lastProgress = 0;

				ParallelOptions po = new ParallelOptions { CancellationToken = inCancellationToken };
				ForRange(0, itemInstances.Count, (start, end) =>
				{
					// Each partition is walked from its end back to its start; the shared counter,
					// not k, drives progress.
					for (int k = end - 1; k >= start; k--)
					{
						Interlocked.Increment(ref progress);

						if (inProgress != null)
						{
							int prog = 30 + (int)(progress / progressEnd);
							if (prog > lastProgress)
							{
								lastProgress = prog;
								inProgress.Report(new ProgressValue(prog));
							}
						}

						EntityInstanceSyntax ei = itemInstances[k];
						// When ReadItem returns null, the instance is neither registered nor added
						// to Items, and the cancellation check is skipped.
						object item = ei.ItemSyntax.ReadItem(binder, format);
						if (item != null)
						{
							int count = ei.ItemSyntax.GetEntityInstanceReferencesCount();
							int[] eiIdReferences = null;
							if (count > 0)
							{
								// The array is sized exactly by the reported count, and the fill
								// advances index through it; it stays null when there are no
								// references.
								eiIdReferences = new int[count];
								int index = 0;
								ei.ItemSyntax.GetEntityInstanceReferences(eiIdReferences, ref index);
							}

							// The Binder keeps the id, the item and the referenced ids for the
							// later BindRemainingValues pass.
							binder.AddItem(ei.Id, item, eiIdReferences);
							this.file.Items.Add(item);


							po.CancellationToken.ThrowIfCancellationRequested();
						}
					}
				}, po);

				// Checked again after the partitions so that a cancellation with nothing left to
				// run still throws.
				inCancellationToken.ThrowIfCancellationRequested();
			}
			else
			{
				int lastProgress = 0;

				// In the sequential path i serves as the progress count, and items are added in
				// ascending instance order.
				for (int i = 0; i < itemInstances.Count; i++)
				{
					if (inProgress != null)
					{
						int prog = 30 + (int)(i / progressEnd);
						if (prog > lastProgress)
						{
							lastProgress = prog;
							inProgress.Report(new ProgressValue(prog));
						}
					}

					EntityInstanceSyntax ei = itemInstances[i];
					object item = ei.ItemSyntax.ReadItem(binder, format);
					if (item != null)
					{
						int count = ei.ItemSyntax.GetEntityInstanceReferencesCount();
						int[] eiIdReferences = null;
						if (count > 0)
						{
							eiIdReferences = new int[count];
							int index = 0;
							ei.ItemSyntax.GetEntityInstanceReferences(eiIdReferences, ref index);
						}

						binder.AddItem(ei.Id, item, eiIdReferences);

						this.file.Items.Add(item);

						inCancellationToken.ThrowIfCancellationRequested();
					}
				}
			}

            if (inProgress != null)
			{
				inProgress.Report(new ProgressValue(80));
			}

            progressEnd = 90.0;
            // The Binder resolves the remaining values and takes charge of progress between 80 and
            // 90.
            binder.BindRemainingValues(this.parallelProcessing, inCancellationToken, inProgress);

            if (inProgress != null)
			{
				inProgress.Report(new ProgressValue(90));
			}

            // Apply units and default values
            ItemMapperStore mapperStore = ItemMapperStore.Current;
            // Entries are indexed by position, and that index is passed on to the mappers; empty
            // entries are skipped.
            Binder.ItemData[] itemMap = binder.GetItemMap();
            Mapping mapping = mapperStore.GetMapping(format);
            // Units are applied to every item, always on the calling thread, before any
            // AfterReadingFile call starts.
            for (int i = 0; i < itemMap.Length; i++)
            {
                object item = itemMap[i].item;
                if (item == null)
                    continue;
                // Mappers are looked up by the runtime type of the item within the mapping for the
                // file's format.
                IItemMapper itemMapper = mapping.GetItemMapperFromItemType(item.GetType());
                itemMapper.ApplyUnits(i, item, binder, this.file);
            }


            // Apply extra object operations
            progressEnd = itemMap.Length / 10.0;
            if (this.parallelProcessing && itemMap.Length > 0)
            {
                int progress = 0, lastProgress = 0;

                ParallelOptions po = new ParallelOptions { CancellationToken = inCancellationToken };
                // Same partitioned, backward walk as the item reading, with a shared atomic
                // counter for progress.
                ForRange(0, itemMap.Length, (start, end) =>
                {
                    for (int i = end - 1; i >= start; i--)
                    {
                        Interlocked.Increment(ref progress);

                        if (inProgress != null)
                        {
                            int prog = 90 + (int)(progress / progressEnd);
                            if (prog > lastProgress)
                            {
                                lastProgress = prog;
                                inProgress.Report(new ProgressValue(prog));
                            }
                        }

                        object item = itemMap[i].item;
                        if (item != null)
                        {
                            IItemMapper itemMapper = mapping.GetItemMapperFromItemType(item.GetType());
                            itemMapper.AfterReadingFile(i, item, binder, this.file);

                            inCancellationToken.ThrowIfCancellationRequested();
                        }
                    }
                }, po);

                inCancellationToken.ThrowIfCancellationRequested();
            }
            else
            {
				int lastProgress = 0;

                for (int i = 0; i < itemMap.Length; i++)
                {
					if (inProgress != null)
					{
						int prog = 90 + (int)(i / progressEnd);
						if (prog > lastProgress)
						{
							lastProgress = prog;
							inProgress.Report(new ProgressValue(prog));
						}
					}

                    object item = itemMap[i].item;
                    if (item != null)
                    {
                        IItemMapper itemMapper = mapping.GetItemMapperFromItemType(item.GetType());
                        itemMapper.AfterReadingFile(i, item, binder, this.file);

                        inCancellationToken.ThrowIfCancellationRequested();
                    }
                }
            }

            if (inProgress != null)
            {
                inProgress.Report(new ProgressValue(100));
            }

            // A collection is requested once more after all references to the syntax tree are
            // dropped.
            ApplicationContext.Current.GarbageCollectorHelper.Collect();
            return this.file;
		}


        /// <summary>
        /// Partitioner.Create splits the half-open range into contiguous chunks, and each chunk is
        /// passed to inAction as a start and end pair. Exceptions from a chunk are queued rather
        /// than rethrown, so other chunks keep running. The exceptions are then thrown together as
        /// one AggregateException, which means a ThrowIfCancellationRequested inside the action
        /// surfaces wrapped. A token cancelled between chunks makes Parallel.ForEach throw
        /// OperationCanceledException directly.
        /// </summary>
        private static void ForRange(int inFromInclusive, int inToExclusive, Action<int, int> inAction, ParallelOptions inParallelOptions)
        {
            var partitioner = Partitioner.Create(inFromInclusive, inToExclusive);
            var exceptions   = new ConcurrentQueue<Exception>();


            Parallel.ForEach(partitioner, inParallelOptions, (range) =>
            {
                try
                {
                    inAction(range.Item1, range.Item2);
                }
                catch (Exception e)
                {
                    exceptions.Enqueue(e);
                }
            });


            if (exceptions.Count > 0)
            {
                throw new AggregateException("ExpressReader.ReadFile : Exception(s) in ForRange", exceptions);
            }
        }

		/// <summary>
		/// Splits a range into fixed-size chunks with a shorter last chunk; 0 to 10 with size 4
		/// gives (0,4), (4,8), (8,10). inRangeSize must be positive for start to advance.
		/// </summary>
		private static IList<Tuple<int, int>> CreateRanges(int inFromInclusive, int inToExclusive, int inRangeSize)
		{
			List<Tuple<int, int>> ranges = new List<Tuple<int, int>>(10);

			for (int start = inFromInclusive; start < inToExclusive; start+=inRangeSize)
			{
				int from = start,
				    to = start + inRangeSize;
				if (to > inToExclusive)
				{
					to = inToExclusive;
				}
				ranges.Add(Tuple.Create(from, to));
			}

			return ranges;
		}


		#region Private header handling methods
		/// <summary>
		/// Only three macro names are handled; any other header macro is ignored.
		/// </summary>
		private void ApplyHeaderMacro(HeaderMacroSyntax macro)
		{
			switch (macro.Name)
			{
				case "FILE_DESCRIPTION":
					this.ApplyFileDescription(macro.Values);
					break;

				case "FILE_NAME":
					this.ApplyFileName(macro.Values);
					break;

				case "FILE_SCHEMA":
					this.ApplyFileSchema(macro.Values);
					break;

				default:
					// Do nothing
					break;
			}
		}

		private void ApplyFileDescription(SyntaxList valueList)
		{
			// The count is checked before indexing: the first value is concatenated into the
			// description and the second is taken as the implementation level.
			valueList.AssertListCount(2);

			this.file.Description = SyntaxExtensions.GetConcatenatedStringValue(valueList.Values[0]);
			this.file.ImplementationLevel = valueList.Values[1].GetStringValue();
		}

		private void ApplyFileName(SyntaxList valueList)
		{
			// Seven values are read in fixed order, and only the timestamp may be absent.
			valueList.AssertListCount(7);

			this.file.Name = valueList.Values[0].GetStringValue();
			this.file.Timestamp = valueList.Values[1].GetOptionalDateTimeValue();
			this.file.Author = valueList.Values[2].GetConcatenatedStringValue();
			this.file.Organization = valueList.Values[3].GetConcatenatedStringValue();
			this.file.PreprocessorVersion = valueList.Values[4].GetStringValue();
			this.file.OriginatingSystem = valueList.Values[5].GetStringValue();
			this.file.Authorization = valueList.Values[6].GetStringValue();
		}

		private void ApplyFileSchema(SyntaxList valueList)
		{
			valueList.AssertListCount(1);

			// The single value is itself a list of schema names.
			string[] schemas = valueList.Values[0].GetValueList().Values.Select(v => v.GetStringValue()).ToArray();
			foreach (string schema in schemas)
			{
				// Each name goes to exactly one of the two lists, and neither list is cleared
				// first.
				if (SchemaTypeExtensions.TryGetSchemaTypeFromName(schema, out SchemaTypes foundSchema))
				{
                    this.file.Schemas.Add(foundSchema);
				}
				else
				{
                    this.file.UnsupportedSchemas.Add(schema);
				}
			}
		}
		#endregion
	}
}
