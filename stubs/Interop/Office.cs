// Stand-in for Office's shared interop assembly (Microsoft.Office.Core in office.dll) and for the
// part of Office that shows task panes: the types and members the add-in calls, under their real
// names. A pane shows its control in a plain window, as Office docks it beside the inspector.
using System.Windows.Forms;

namespace Microsoft.Office.Core
{
    public class COMAddIn
    {
    }

    public interface IRibbonUI
    {
        void Invalidate();
        void InvalidateControl(string ControlID);
    }

    public interface IRibbonControl
    {
        string Id { get; }
        object Context { get; }
    }

    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }

    public delegate void _CustomTaskPaneEvents_VisibleStateChangeEventHandler(CustomTaskPane CustomTaskPaneInst);

    public class CustomTaskPane
    {
        private Form _Window;
        private bool _Visible;

        public CustomTaskPane(object contentControl, string title)
        {
            ContentControl = contentControl;
            Title = title;
        }

        public object ContentControl { get; }
        public string Title { get; }

        public event _CustomTaskPaneEvents_VisibleStateChangeEventHandler VisibleStateChange;

        /// <summary>
        /// Shows or hides the pane's window; closing the window hides the pane, as the pane's own
        /// close button does in Office.
        /// </summary>
        public bool Visible
        {
            get { return _Visible; }
            set
            {
                if (value == _Visible)
                    return;
                _Visible = value;
                if (value)
                {
                    if (_Window == null)
                    {
                        _Window = new Form { Text = Title, Width = 320, Height = 520 };
                        var control = (Control)ContentControl;
                        control.Dock = DockStyle.Fill;
                        _Window.Controls.Add(control);
                        _Window.FormClosing += (sender, e) => { e.Cancel = true; Visible = false; };
                    }
                    _Window.Show();
                }
                else
                {
                    _Window.Hide();
                }
                VisibleStateChange?.Invoke(this);
            }
        }

        public void Delete()
        {
            _Window?.Dispose();
            _Window = null;
            _Visible = false;
        }
    }
}
