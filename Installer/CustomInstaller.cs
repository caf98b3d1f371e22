using System;
using System.Collections;
using System.Configuration.Install;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Win32;
using EnvDTE;
using System.Runtime.InteropServices;
using Infralution.Controls.VirtualTree;
using System.Threading;
using Thread = System.Threading.Thread;

namespace Infralution.Controls.VirtualTree.Installer
{
    /// <summary>
    /// RunInstaller(true) lets InstallUtil and setup custom actions find this class, and Main lets
    /// the same assembly run as a standalone exe. The overrides here never read savedState and
    /// never call the base implementations, so passing null to them works.
    /// </summary>
    [System.ComponentModel.RunInstaller(true)]
    public class CustomInstaller 
        : System.Configuration.Install.Installer
    {
        // constants
        private const string TOOLBOX_TAB_NAME = "Infralution Virtual Tree 4";

        // Required designer variable.
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The main entry point for the process
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            CustomInstaller installer = new CustomInstaller();
            // Only a first argument of "/U", in any letter case, uninstalls. No arguments, or any
            // other argument, commits.
            if (args.Length > 0 && args[0].ToUpper() == "/U") 
            {
                installer.Uninstall(null);
            } 
            else 
            {
                installer.Commit(null);
            }
}

        /// <summary>
        /// Construct the class
        /// </summary>
        public CustomInstaller()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Closes visual studio if it is running - loops until the 
        /// user cancels or there is no longer an active DTE object (
        /// so there is no way to add the toolbox tab).
        /// </summary>
        private void CloseVisualStudio(string dteType)
        {
            DTE dte = null;
            do
            {
                dte = null;
                try
                {
                    // GetActiveObject throws when no instance with this ProgID is registered as
                    // running. The empty catch turns that into null, which ends the loop.
                    dte = (DTE) Marshal.GetActiveObject(dteType);
                }
                catch
                {}
                if (dte != null)
                {
                    // This keeps asking until no running instance is found. Cancel returns while
                    // the instance is still running, and the caller carries on anyway.
                    if (MessageBox.Show(
                        "Setup has detected a running instance of Visual " + 
                        "Studio.  Please close this before pressing OK " + 
                        "to continue.",
                        "Close Visual Studio",
                        MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    {
                        return;
                    }
                }
            }
            while (dte != null);
        }

        /// <summary>
        /// Add the Virtual Tree toolbox items
        /// </summary>
        /// <param name="toolboxTab">the tab to which they should be added</param>
        /// <param name="assembly">the assembly containing them</param>
        private void AddToolboxItems(ToolBoxTab toolboxTab, Assembly assembly)
        {
            // The item is named after the assembly's simple name and loaded from its file on disk,
            // so the assembly must have been loaded from a file path.
            string name = assembly.GetName().Name;
            toolboxTab.ToolBoxItems.Add(
                name, 
                assembly.Location,
                vsToolBoxItemFormat.vsToolBoxItemFormatDotNETComponent);
        }

        /// <summary>
        /// Delete our Toolbox tab - this ensures that items are updated
        /// correctly on re-install (EnvDTE won't update anything unless it's been
        /// modified)
        /// </summary>
        /// <param name="toolboxTabs"></param>
        private void DeleteToolboxTab(ToolBoxTabs toolboxTabs)
        {
            // EnvDTE collections are indexed from 1, so the loop runs from 1 to Count inclusive.
            for (int j = 1; j <= toolboxTabs.Count; j++)
            {
                ToolBoxTab toolboxTab = toolboxTabs.Item(j);
                if (toolboxTab.Name == TOOLBOX_TAB_NAME)
                {
                    toolboxTab.Delete();
                }
            }
        }
        /// <summary>
        /// Return true if we should try to add extensions -  Visual Studio
        /// Standard or greater
        /// </summary>
        /// <returns></returns>
        private bool SupportedVisualStudioEdition(string dteVersion)
        {
            // For example, "14.0" gives SOFTWARE\Microsoft\VisualStudio\14.0\Setup\VS under
            // HKEY_LOCAL_MACHINE.
            String setupKey = String.Format(
                @"SOFTWARE\Microsoft\VisualStudio\{0}\Setup\VS",
                dteVersion);
            try
            {
                using (RegistryKey setup = Registry.LocalMachine.OpenSubKey(setupKey))
                {
                    if (setup != null)
                    {
                        // look for anything > Shell - surely this is
                        // a robust way to determine the edition!
                        foreach (string editionKey in setup.GetSubKeyNames())
                        {
                            // The first subkey that matches one of these names returns true,
                            // ignoring letter case. Other subkeys are skipped.
                            if (editionKey.Equals("std", StringComparison.InvariantCultureIgnoreCase))
                            {
                                return true;
                            }
                            else if (editionKey.Equals("pro", StringComparison.InvariantCultureIgnoreCase))
                            {
                                return true;
                            }
                            else if (editionKey.Equals("VSTA", StringComparison.InvariantCultureIgnoreCase))
                            {
                                return true;
                            }
                            else if (editionKey.Equals("VSTT", StringComparison.InvariantCultureIgnoreCase))
                            {
                                return true;
                            }
                            else if (editionKey.Equals("VSTD", StringComparison.InvariantCultureIgnoreCase))
                            {
                                return true;
                            }
                            else if (editionKey.Equals("community", StringComparison.InvariantCultureIgnoreCase))
                            {
                                return true;
                            }   
                        }
                    }
                }
            }
            catch
            {}
            // A missing key, no matching subkey or any registry error all give false, so that
            // version is not processed.
            return false;
        }

        /// <summary>
        /// Add the VirtualTree controls to a custom toolbox tab in the toolbox of the
        /// specific Visual Studio Version
        /// </summary>
        private void AddToolboxTab(string dteVersion, string solutionPath)
        {
            // For example, "14.0" gives the ProgID "VisualStudio.DTE.14.0".
            string dteType = "VisualStudio.DTE." + dteVersion;
            try
            {
                // make sure store is closed so that it can be refreshed
                CloseVisualStudio(dteType);
            
                // Get an instance of visual studio
                System.Type type = System.Type.GetTypeFromProgID(dteType);
                DTE dte = null;
                try
                {
                    // When the ProgID is not registered, GetTypeFromProgID returns null and
                    // CreateInstance throws. The catch leaves dte null, so a version that isn't
                    // installed is skipped without a message.
                    dte = (DTE)Activator.CreateInstance(type, true);
                }
                catch (Exception)
                {
                    // the Visual Studio version is probably not installed
                    // ignore and silently return
                }
                if (dte == null)
                {
                    return;
                }
                try
                {
                    // Commit always passes a path. A null path skips the solution and goes
                    // straight to the toolbox.
                    if (solutionPath != null)
                    {
                        dte.Solution.Open(solutionPath);
                        // Wait until the solution reports itself open, checking every 20 ms,
                        // before searching it for the form.
                        while (dte.Solution.IsOpen == false)
                        {
                            Thread.Sleep(20);
                        }
                        ProjectItem projectItem = dte.Solution.FindProjectItem("InstallForm.cs");
                        if (projectItem == null)
                        {
                            // Throwing here still lets the finally quit this instance, and the
                            // outer catch reports it. The other versions are still processed.
                            throw new ApplicationException("InstallForm missing");
                        }
                        projectItem.Open(Constants.vsViewKindDesigner);
                    }
                    Window window = dte.Windows.Item(EnvDTE.Constants.vsWindowKindToolbox);
                    ToolBoxTabs tabs = ((ToolBox)window.Object).ToolBoxTabs;
                    ToolBoxTab toolboxTab = null;
                    
                    // get the focus off this window so the toolbox tab is deleted properly
                    window.Visible = true;
                    dte.ExecuteCommand("View.PropertiesWindow", "");
                   
                    // delete our toolbox tab an re-add it
                    DeleteToolboxTab(tabs);
                    // The tab is recreated empty each time, so items are always added fresh rather
                    // than relying on EnvDTE to update existing ones.
                    toolboxTab = tabs.Add(TOOLBOX_TAB_NAME);
                    
                    // make this the selected toolbox tab
                    toolboxTab.Activate();
                    toolboxTab.ToolBoxItems.Item(1).Select();

                    // now add the items
                    AddToolboxItems(toolboxTab, typeof(VirtualTree).Assembly);
                    AddToolboxItems(toolboxTab, typeof(Infralution.Controls.VirtualListBox).Assembly);
                }
                finally
                {
                    // This runs whenever an instance was created, including after a failure, so
                    // the automation instance is shut down. Any error box appears only after Quit.
                    dte.Quit();
                }
            }
            catch (Exception ex)
            {
                // Errors are reported per version and then swallowed, so Commit moves on to the
                // next version.
                MessageBox.Show(
                    "An error occurred while installing VirtualTree controls in the Visual Studio toolbox. " + 
                    "You may need to run install again to fix the problem.\n" + 
                    "Error: " + ex.Message,
                    "Error installing toolbox items",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Remove the Virtual Tree controls from a the toolbox tab
        /// </summary>
        private void RemoveToolboxTab(string dteVersion)
        {
            string dteType = "VisualStudio.DTE." + dteVersion;
            try
            {
                // make sure visual studio is closed before proceeding
                CloseVisualStudio(dteType);
            
                // Get an instance of visual studio
                System.Type type = System.Type.GetTypeFromProgID(dteType);
                DTE dte = null;
                try
                {
                    dte = (DTE)Activator.CreateInstance(type, true);
                }
                catch (Exception)
                {
                    // the Visual Studio version is probably not installed
                    // ignore and silently return
                }
                if (dte == null)
                {
                    return;
                }
                try
                {
                    // No solution is opened here; the toolbox is shown and only the tab is
                    // deleted, with nothing re-added.
                    Window window = dte.Windows.Item(EnvDTE.Constants.vsWindowKindToolbox);
                    ToolBoxTabs toolboxTabs = ((ToolBox)window.Object).ToolBoxTabs;

                    // show the properties window
                    window.Visible = true;
                    dte.ExecuteCommand("View.PropertiesWindow", "");
                    
                    // delete the toolbox tab
                    DeleteToolboxTab(toolboxTabs);
                }
                finally
                {
                    dte.Quit();
                }
            }
            catch (Exception ex)
            {
                // Errors are reported per version and then swallowed, so Uninstall moves on to the
                // next version.
                MessageBox.Show(
                    "An error occurred while removing VirtualTree controls from the Visual Studio toolbox. " + 
                    "You may need to remove the items manually.\n" + 
                    "Error: " + ex.Message,
                    "Error uninstalling toolbox items",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Gets the path that the installer was run from
        /// </summary>
        /// <returns></returns>
        private string InstallPath()
        {
            // This is the parent of the directory holding this assembly. If it runs from
            // <root>\Bin, this returns <root>, and the solution paths below are built under
            // <root>\Install.
            return System.IO.Directory.GetParent(System.IO.Path.GetDirectoryName(
                Assembly.GetExecutingAssembly().Location)).FullName;
        }

        /// <summary>
        /// Commit the installation
        /// </summary>
        public override void Commit(System.Collections.IDictionary savedState)
        {
            try
            {
                // create a message filter to handle the visual studio
                // being buused when we try to commit
                OleMessageFilter.Register();

                // close the visual studio instance if any so that version numbers
                // match
                MessageForm form = new MessageForm();
                // The form is shown modelessly and all the work below runs on this thread, so it
                // repaints only when setting Message forces it.
                form.Show();
                form.Message = "Adding controls to Visual Studio 2008 Toolbox";
                // 9.0, 14.0 and 15.0 are always attempted, and a version that isn't installed is
                // skipped quietly. 10.0 to 12.0 are also gated on the registry edition check.
                AddToolboxTab("9.0", InstallPath() + @"\Install\VS2008Install\VS2008Install.sln");
                if (SupportedVisualStudioEdition("10.0"))
                {
                    form.Message = "Adding controls to Visual Studio 2010 Toolbox";
                    AddToolboxTab("10.0", InstallPath() + @"\Install\VS2010Install\VS2010Install.sln");
                }
                if (SupportedVisualStudioEdition("11.0"))
                {
                    form.Message = "Adding controls to Visual Studio 2012 Toolbox";
                    // 11.0, 12.0, 14.0 and 15.0 all open the VS2010Install solution.
                    AddToolboxTab("11.0", InstallPath() + @"\Install\VS2010Install\VS2010Install.sln");
                }
                if (SupportedVisualStudioEdition("12.0"))
                {
                    form.Message = "Adding controls to Visual Studio 2013 Toolbox";
                    AddToolboxTab("12.0", InstallPath() + @"\Install\VS2010Install\VS2010Install.sln");
                }
                form.Message = "Adding controls to Visual Studio 2015 Toolbox";
                AddToolboxTab("14.0", InstallPath() + @"\Install\VS2010Install\VS2010Install.sln");
                form.Message = "Adding controls to Visual Studio 2017 Toolbox";
                AddToolboxTab("15.0", InstallPath() + @"\Install\VS2010Install\VS2010Install.sln");
                form.Close();
                OleMessageFilter.Unregister();
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    "An error occurred while installing VirtualTree.  You may need to run install again.\n" + 
                    "Error: " + ex.Message,
                    "Error Installing Virtual Tree",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Uninstall the installation - called by InstallUtil /u
        /// </summary>
        public override void Uninstall(System.Collections.IDictionary savedState)
        {
            try
            {
                // create a message filter to handle the visual studio
                // being buused when we try to commit
                OleMessageFilter.Register();

                // close the visual studio instance if any
                MessageForm form = new MessageForm();
                form.Show();
                form.Message = "Removing controls from Visual Studio 2008 Toolbox";
                // Uninstall uses the same version order and gating as Commit, so both cover the
                // same set of versions.
                RemoveToolboxTab("9.0");
                if (SupportedVisualStudioEdition("10.0"))
                {
                    form.Message = "Removing controls from Visual Studio 2010 Toolbox";
                    RemoveToolboxTab("10.0");
                }
                if (SupportedVisualStudioEdition("11.0"))
                {
                    form.Message = "Removing controls from Visual Studio 2012 Toolbox";
                    RemoveToolboxTab("11.0");
                }
                if (SupportedVisualStudioEdition("12.0"))
                {
                    form.Message = "Removing controls from Visual Studio 2013 Toolbox";
                    RemoveToolboxTab("12.0");
                }
                form.Message = "Removing controls from Visual Studio 2015 Toolbox";
                RemoveToolboxTab("14.0");
                form.Message = "Removing controls from Visual Studio 2017 Toolbox";
                RemoveToolboxTab("15.0");
                form.Close();
                OleMessageFilter.Unregister();
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    "An error occurred while uninstalling VirtualTree.  You may need to run uninstall again.\n" + 
                    "Error: " + ex.Message,
                    "Error Uninstalling Virtual Tree",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
    
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
