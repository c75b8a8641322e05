// Stand-in for the 1.x docking library (namespace WeifenLuo.WinFormsUI), which NuGet does not serve:
// only the members that RETRO calls, written from those callers. A Content is shown docked inside
// a DockPanel as a child form; it does no floating, tabbing or drag-docking.
using System;
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI
{
    [Flags]
    public enum ContentStates
    {
        None = 0,
        Float = 1,
        DockableWindow = 2
    }

    public enum DockState
    {
        Unknown,
        DockLeft
    }

    public class DockPanel : Panel
    {
    }

    public class Content : Form
    {
        public ContentStates AllowedStates;
        public bool HideOnClose;
        public DockState ShowHint;

        // Docks the content inside the panel on the ShowHint side.
        public void Show(DockPanel dockPanel)
        {
            TopLevel = false;
            Dock = ShowHint == DockState.DockLeft ? DockStyle.Left : DockStyle.None;
            dockPanel.Controls.Add(this);
            // The panel's window is made now, so that the content's window, whenever it is made, is made inside it.
            IntPtr panelWindow = dockPanel.Handle;
            Show();
        }

        // With HideOnClose, the user closing the content hides it and keeps the instance.
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (HideOnClose && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
