/*
 * Collects handles and then runs them in one pass while reporting overall progress. Callers queue
 * handles with ToGenerate or ToUpdate and then call Generate. Generate opens a progress helper
 * found in the application context, sums each handle's ManageProgress weight, and asks each handle
 * to generate or to update its game objects. Handles call Done as they finish; it adds their
 * weight to a shared counter and reports the percentage, closing the helper at 100. The context
 * also carries mesh parameters, a macro, a result and a deferred flag for handles to read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;
using GalriVo.Base.Context;
using GalriVo.Base.Macros;
using GalriVo.Base.Types;
using GalriVo.Core.Types;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Handles
{
    public class HandleContext
    {
        /// <summary>
        /// A single shared instance with default mesh parameters. Handles queued on it accumulate
        /// in one set for every caller that uses it.
        /// </summary>
        public static readonly HandleContext Default = new HandleContext();

        private enum ActionState
        {
            None,
            Done,
            ToGenerate,
            ToUpdate,
        }

        /// <summary>
        /// Two items are equal when they wrap the same handle object, whatever their state. The set
        /// therefore holds at most one item per handle, and Done can find an item by building a new
        /// one.
        /// </summary>
        private sealed class HandleItemEqualityComparer : IEqualityComparer<HandleItem>
        {
            public bool Equals(HandleItem x, HandleItem y)
            {
                return ReferenceEquals(x.HandleTo, y.HandleTo);
            }
            public int GetHashCode(HandleItem obj)
            {
                return RuntimeHelpers.GetHashCode(obj.HandleTo);
            }
        }

        private sealed class HandleItem
        {
            private readonly IHandleTo handle;
            private readonly ActionState state;

            public HandleItem(IHandleTo inHandle)
            {
                this.handle = inHandle;
                this.state = ActionState.ToGenerate;
            }
            public HandleItem(IHandleTo inHandle, ActionState inState)
            {
                this.handle = inHandle;
                this.state = inState;
            }

            public IHandleTo HandleTo { get { return this.handle; } }
            public ActionState State { get { return this.state; } }
        }

        // Helper
        private IHandleContextProgressHelper progressHelper;

        /// <summary>
        /// The total weight divided by 100. Done multiplies it back by 100 and rounds it to get the
        /// weight sum as its divisor.
        /// </summary>
        private double progressEnd;
        private int currentProgress;
        /// <summary>
        /// The last percentage reported, so Done skips repeated reports of the same value.
        /// </summary>
        private int lastProgress;
        private readonly HashSet<HandleItem> handles;

        public MeshMakerParameter Parameters { get; set; }
        public IMacro Macro { get; set; }
        public object Result { get; set; }
        public bool Defered { get; set; }

        /// <summary>
        /// Because items are keyed by handle identity, a handle queued with ToGenerate and then
        /// with ToUpdate keeps its first state; the second Add is ignored.
        /// </summary>
        public void ToGenerate(IHandleTo inHandle)
        {
            handles.Add(new HandleItem(inHandle, ActionState.ToGenerate));
        }
        public void ToUpdate(IHandleTo inHandle)
        {
            handles.Add(new HandleItem(inHandle, ActionState.ToUpdate));
        }

        public bool AnyHandle
        {
            get
            {
                return this.handles != null && this.handles.Count > 0;
            }
        }

        public IProgress<ProgressValue> Progress { get; set; }

        public HandleContext()
        {
            this.Parameters = MeshMakerParameter.Default;
            this.Macro = null;
            this.Result = null;
            this.Defered = false;
            this.handles = new HashSet<HandleItem>(new HandleItemEqualityComparer());

            // Progress
            this.Progress = null;
            this.progressHelper = null;
            this.progressEnd = 0.0;
            this.currentProgress = 0;
            this.lastProgress = 0;
        }
        public HandleContext(double inLinearTolerance, double inAngularTolerance)
        {
            this.Parameters = new MeshMakerParameter(inLinearTolerance, inAngularTolerance);
            this.Macro = null;
            this.Result = null;
            this.Defered = false;
            this.handles = new HashSet<HandleItem>(new HandleItemEqualityComparer());

            // Progress
            this.Progress = null;
            this.progressHelper = null;
            this.progressEnd = 0.0;
            this.currentProgress = 0;
            this.lastProgress = 0;
        }

        public static void Generate(HandleContext inHandleContext)
        {
            if (inHandleContext is null) { return; }
            inHandleContext.Generate();
        }
        [SuppressMessage("Style", "IDE0022:Utilisez le corps de l express omis pour une méthode", Justification = "<En attente>")]
        public void Generate()
        {
            try
            {
                // The helper is optional; when none is found, only the Progress sink, if set,
                // receives reports.
                this.progressHelper = ApplicationContext.Current.FindHelper<IHandleContextProgressHelper>();

                if (!(this.progressHelper is null))
                {
                    this.progressHelper.Open(Resources.Progress_Visualization);
                }
                int total = 0;
                foreach (HandleItem handleItem in this.handles)
                {
                    IHandleTo handle = handleItem.HandleTo;
                    total += handle.ManageProgress;
                }
                // Worked example: weights 3 and 5 give a total of 8 and a progressEnd of 0.08.
                // Done later divides by Math.Round(0.08 * 100) = 8.
                this.progressEnd = total / 100.0;
                // With a total weight of zero, no Done call ever reports, so nothing would reach
                // 100 and close the helper; it is closed right away instead.
                if (total == 0 && !(this.progressHelper is null))
                {
                    this.progressHelper.Close();
                }

                foreach (HandleItem handleItem in this.handles)
                {
                    IHandleTo handle = handleItem.HandleTo;
                    // Items in other states fall through the switch and are skipped. A handle
                    // whose generation runs asynchronously returns before its result exists, so
                    // this loop can end before any Done call.
                    switch (handleItem.State)
                    {
                        case ActionState.ToGenerate:
                            handle.Generate(this);
                            break;
                        case ActionState.ToUpdate:
                            handle.UpdateGameObjectsWithMesh(this);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception is logged and ends the loop, so handles later in the set are not
                // run in this pass.
                LogHelper.Exception(nameof(HandleContext) + "." + nameof(Generate), ex);
            }
        }

        public void Done(IHandleTo inHandle)
        {
            if (inHandle is null) { return; }
            if (this.handles is null) { return; }
            // A fresh item works for the lookup because the comparer matches on the handle alone.
            // A handle not queued in this context reports nothing.
            if (!this.handles.Contains(new HandleItem(inHandle))) { return; }

            int prog = inHandle.ManageProgress;
            if (prog == 0) { return; }
            // The read and the add are one atomic step, so concurrent Done calls each count.
            prog = Interlocked.Add(ref this.currentProgress, prog);

            // This is a truncated percentage of the total weight. With weights 3 and 5, finishing
            // the 3 gives 3 * 100 / 8 = 37, then the 5 gives 800 / 8 = 100. The long arithmetic
            // keeps prog * 100 from overflowing int.
            int progress = (int)(prog * 100L / (long)Math.Round(this.progressEnd * 100.0));
            if (progress == this.lastProgress) { return; }
            Interlocked.Exchange(ref this.lastProgress, progress);

            if (!(this.Progress is null))
            {
                this.Progress.Report(new ProgressValue(progress));
            }

            if (!(this.progressHelper is null))
            {
                this.progressHelper.Progress(new ProgressValue(progress));
                // Exactly 100 closes the helper; the Progress sink has already received the same
                // report above.
                if (progress == 100)
                {
                    this.progressHelper.Close();
                }
            }
        }
    }
}
