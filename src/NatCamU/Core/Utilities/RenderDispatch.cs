/*
 * Registers a repeating action that calls GL.IssuePluginEvent with the callback returned by the
 * native NatCamRenderDispatch library, so that native code runs on Unity's render thread whenever
 * the dispatch fires. Registration goes through the base MainDispatch.Dispatch in the constructor,
 * while this type's own Dispatch override is empty and ignores later calls.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace NatCamU.Core.Utilities {

    using Internal;

    /// <summary>
    /// Render dispatcher
    /// </summary>
    [Doc(@"RenderDispatchNew")]
    public sealed class RenderDispatch : MainDispatch {

        #region --Client API--
        [Doc(@"RenderDispatchConstructor")]
        public RenderDispatch () {
            base.Dispatch(() => {
                GL.IssuePluginEvent(OnRender(), 0);
            }, true);
            Utilities.LogVerbose("Initialized render dispatcher");
        }

        [Doc(@"RenderDispatchDispatchMethod"), Preserve]
        public override void Dispatch(System.Action action, bool repeat) { }
        #endregion


        #region --Operations--

        private const string Assembly = "NatCamRenderDispatch";

        
		private static System.Action ev;
        
        
        /// <summary>
        /// The returned pointer is passed straight to GL.IssuePluginEvent with event id 0.
        /// </summary>
        [DllImport(Assembly, EntryPoint = "OnRender"), Preserve]
        static extern System.IntPtr OnRender();
        #endregion
    }
}
