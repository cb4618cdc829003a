// Stand-in for the host application's status bar manager: the main form's status strip shows the
// status bar's text, then its panes and those of the active document.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using ValleTia.EnvironmentAPI;

namespace HostStandIn
{
    /// <summary>
    /// Shows the status bar of the environment on the stand-in main form.
    /// </summary>
    public class StatusBarManager : IStatusBarManager
    {
        readonly MainForm _form;
        readonly ToolStripStatusLabel _text = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };

        /// <summary>
        /// Creates the status bar manager of the main form.
        /// </summary>
        public StatusBarManager(MainForm form)
        {
            _form = form;
            UIEnvironment.ActiveRibbonTabChanged += (s, e) => Rebuild();
            DocumentWindow.ActiveDocumentWindowChanged += (s, e) => Rebuild();
            Rebuild();
        }

        /// <summary>
        /// Builds the status strip again.
        /// </summary>
        public void Rebuild()
        {
            ToolStripItemCollection items = _form.StatusStrip.Items;
            items.Clear();
            _text.Text = UIEnvironment.StatusBar.Text;
            items.Add(_text);
            var panes = UIEnvironment.StatusBar.Panes.Cast<StatusBarPane>();
            DocumentWindow document = DocumentWindow.ActiveDocumentWindow;
            if (document != null)
                panes = panes.Concat(document.StatusBarPanes.Cast<StatusBarPane>());
            foreach (StatusBarPane pane in panes.Where(p => p.GetTabVisibility(UIEnvironment.ActiveRibbonTab)))
                items.Add(CreateItem(pane));
        }

        static ToolStripItem CreateItem(StatusBarPane pane)
        {
            ToolStripItem item;
            if (pane.Control != null)
            {
                item = new ToolStripControlHost(pane.Control) { Margin = new Padding(pane.ControlOffset.X, pane.ControlOffset.Y, 0, 0) };
            }
            else
            {
                item = new ToolStripStatusLabel(pane.Text)
                {
                    TextAlign = pane.TextAlignment == HorizontalAlignment.Left ? ContentAlignment.MiddleLeft
                        : pane.TextAlignment == HorizontalAlignment.Right ? ContentAlignment.MiddleRight : ContentAlignment.MiddleCenter,
                    BorderSides = pane.ShowBorder ? ToolStripStatusLabelBorderSides.All : ToolStripStatusLabelBorderSides.None,
                };
            }
            item.AutoSize = pane.AutoSize && pane.AutoSizeMode == AutoSizeMode.GrowAndShrink;
            if (!item.AutoSize)
                item.Width = pane.AutoSize ? Math.Max(pane.Width, TextRenderer.MeasureText(item.Text, item.Font).Width + item.Padding.Horizontal) : pane.Width;
            if (!pane.BackColor.IsEmpty)
                item.BackColor = pane.BackColor;
            if (!pane.ForeColor.IsEmpty)
                item.ForeColor = pane.ForeColor;
            item.ToolTipText = pane.ToolTip;
            item.AccessibleName = pane.AccessibleName;
            // The library sends no callback for these two, so they are read again before the tip shows.
            item.MouseEnter += (s, e) =>
            {
                item.ToolTipText = pane.ToolTip;
                item.AccessibleName = pane.AccessibleName;
            };
            item.Tag = pane;
            item.DoubleClickEnabled = true;
            item.Click += (s, e) => pane.RaiseClick();
            item.DoubleClick += (s, e) => pane.RaiseDoubleClick();
            return item;
        }

        public void PaneAdded(StatusBarPane pane) => Rebuild();

        public void PaneRemoved(StatusBarPane pane) => Rebuild();

        public void TextChanged(StatusBarPane pane)
        {
            if (pane == null)
                _text.Text = UIEnvironment.StatusBar.Text;
            else
                Rebuild();
        }

        public void AppearanceChanged(StatusBarPane pane) => Rebuild();

        public void ControlChanged(StatusBarPane pane) => Rebuild();

        public void SizeChanged(StatusBarPane pane) => Rebuild();
    }
}
