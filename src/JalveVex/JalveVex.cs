using System;
using System.Linq;
using System.Windows.Forms;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;
using Bentley.MstnPlatformNET;
using JalveVex.Properties;

namespace JalveVex
{
    [AddInAttribute(MdlTaskID = "JalveVex")]
    internal sealed class JalveVex : AddIn
    {
        private JalveVex(IntPtr mdlDesc) : base(mdlDesc)
        {
            // Stores the instance so Instance() can return it; until this constructor runs,
            // Instance() returns null.
            MicroStationAddin = this;
        }

        #region Override Methods

        protected override int Run(string[] commandLine)
        {
            // Both handlers are empty; subscribing only hooks the events up.
            ReloadEvent += JalveVex_ReloadEvent;
            UnloadedEvent += JalveVex_UnloadedEvent;
            return 0;
        }

        private void JalveVex_ReloadEvent(AddIn sender, AddIn.ReloadEventArgs eventArgs)
        {
        }

        private void JalveVex_UnloadedEvent(AddIn sender, AddIn.UnloadedEventArgs eventArgs)
        {
        }

        /// <summary>
        /// Use this method to handle any clean up, if any, for when your addin receives the Unloading message.
        /// </summary>
        /// <param name="eventArgs"></param>
        protected override void OnUnloading(UnloadingEventArgs eventArgs)
        {
            base.OnUnloading(eventArgs);
        }

        #endregion

        #region Static Properties

        /// <summary>
        /// Provides access to this object's functions from anywhere in the code.
        /// </summary>
        internal static JalveVex MicroStationAddin { get; private set; }

        /// <summary>
        /// Provides access to the resource manager (used with localization).
        /// </summary>
        private static System.Resources.ResourceManager resourceManager
        {
            get { return Resources.ResourceManager; }
        }

        #endregion

        #region static methods

        /// <summary>
        /// Returns the loaded instance of this addin.
        /// </summary>
        internal static JalveVex Instance()
        {
            return MicroStationAddin;
        }
        #endregion

        /// <summary>
        /// Every call installs a new tool instance rather than reusing one.
        /// </summary>
        internal void SetActiveAngle()
        {
            ActiveAngle.InstallNewInstance();
        }
    }
}


namespace JalveVex
{
    class KeyinCommands
    {
        /// <summary>
        /// Sets Active Angle via an Element Selector
        /// </summary>
        /// <param name="unparsed">The unparsed key-in arguments; not used.</param>
        public static void SetActiveAngle(string unparsed)
        {
            // Depends on the addin already being constructed, because Instance() returns the
            // stored static reference.
            JalveVex.Instance().SetActiveAngle();
        }
    }
}
