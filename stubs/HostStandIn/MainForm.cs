// Stand-in for the host application's main window: a plain WinForms form, no ribbon painting and no
// docking engine. Documents are tabs, tool windows are tabs on the form's sides.
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using ValleTia.EnvironmentAPI;

namespace HostStandIn
{
    /// <summary>
    /// The host's main form.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Creates the main form with its menu strip, document tabs, notification area and status strip.
        /// </summary>
        public MainForm()
        {
            Text = "Robotics Studio";
            Size = new Size(1000, 700);
            Documents = new TabControl { Dock = DockStyle.Fill, ShowToolTips = true };
            NotificationArea = new Panel { Dock = DockStyle.Top, Height = 0 };
            CommandStrip = new MenuStrip { Dock = DockStyle.Top };
            StatusStrip = new StatusStrip { ShowItemToolTips = true };
            CaptionPicture = new PictureBox { Anchor = AnchorStyles.Top | AnchorStyles.Right, SizeMode = PictureBoxSizeMode.Zoom, Visible = false };
            CaptionPicture.SetBounds(ClientSize.Width - 20, 2, 16, 16);
            // Docking runs from the last control to the first: the strips first, the documents last.
            Controls.AddRange(new Control[] { CaptionPicture, Documents, NotificationArea, CommandStrip, StatusStrip });
            MainMenuStrip = CommandStrip;
            Application.Idle += OnIdle;
            ApplyTheme();
        }

        /// <summary>The strip that shows the ribbon tabs as menus.</summary>
        public MenuStrip CommandStrip { get; }

        /// <summary>The strip that shows the status bar.</summary>
        public StatusStrip StatusStrip { get; }

        /// <summary>The tabs that hold the document windows.</summary>
        public TabControl Documents { get; }

        /// <summary>The strips of the notification area.</summary>
        public Panel NotificationArea { get; }

        /// <summary>The caption image at the top right.</summary>
        public PictureBox CaptionPicture { get; }

        /// <summary>The tool tip of the caption image.</summary>
        public ToolTip ToolTip { get; } = new ToolTip();

        /// <summary>
        /// Takes the colours of the current theme.
        /// </summary>
        public void ApplyTheme()
        {
            BackColor = ThemeColors.MediumColor;
            ForeColor = ThemeColors.TextColor;
            NotificationArea.BackColor = ((SolidBrush)ThemeColors.NotificationAreaBrush).Color;
        }

        /// <summary>
        /// Runs the command whose keyboard shortcut was pressed.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            CommandBarButton button = CommandBarButton.FromKeyboardShortcut(keyData);
            if (button == null)
                return base.ProcessCmdKey(ref msg, keyData);
            button.Execute(ExecuteCommandReason.Shortcut);
            return true;
        }

        void OnIdle(object sender, EventArgs e)
        {
            UIEnvironment.RaiseIdle();
        }

        /// <summary>
        /// Cancels closing when an Exiting handler asks for it; otherwise raises Exited and waits
        /// for the tasks that its handlers add. This is done here, not on FormClosed, since Mono's
        /// Application.Exit disposes the form without FormClosed.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (!e.Cancel)
                e.Cancel = UIEnvironment.RaiseExiting();
            if (e.Cancel)
                return;
            Application.Idle -= OnIdle;
            Task.WaitAll(UIEnvironment.RaiseExited().ToArray());
        }
    }
}
