using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;

using static System.Windows.Forms.Control;

namespace ValleTia.EnvironmentAPI
{
    /// <summary>
    /// Provides theming support for WinForms controls.
    /// 
    /// Some WinForms controls have problems rendering their borders correctly under themes.
    /// Native windows are attached to such controls to override and correct border painting.
    /// </summary>
    static public class WinFormsThemeHelper
    {
        /// <summary>
        /// At most one attached NativeWindow per control. Dictionary.Add throws on a second one, so
        /// an old window must be released and removed before another is registered.
        /// </summary>
        static readonly Dictionary<Control, NativeWindow> _nativeWindows = new Dictionary<Control, NativeWindow>();
        /// <summary>
        /// Controls passed to RegisterControl. The recursion skips children that are roots
        /// themselves, so each root is styled only by its own registration.
        /// </summary>
        static readonly HashSet<Control> _rootControls = new HashSet<Control>();
        /// <summary>
        /// Exact runtime types that theme themselves. They and their whole subtree are skipped;
        /// subclasses are not matched.
        /// </summary>
        static readonly HashSet<Type> _themeAwareTypes = new HashSet<Type>();

        /// <summary>
        /// WM_PAINT covers the client area and WM_NCPAINT the non-client border drawn by the native
        /// subclasses below.
        /// </summary>
        private const int WM_PAINT = 0x000F;
        private const int WM_NCPAINT = 0x0085;

        /// <summary>
        /// The GDI draw context obtained from a window.
        /// </summary>
        [Flags]
        enum DeviceContextValues : uint
        {
            Window = 0x00000001, // DCX_WINDOW: Returns a DC that corresponds to the window rectangle rather than the client rectangle.
            Cache = 0x00000002, // DCX_CACHE: Returns a DC from the cache, rather than the OWNDC or CLASSDC window. Essentially overrides CS_OWNDC and CS_CLASSDC.
            NoResetAttrs = 0x00000004, // DCX_NORESETATTRS: Does not reset the attributes of this DC to the default attributes when this DC is released.
            ClipChildren = 0x00000008, // DCX_CLIPCHILDREN: Excludes the visible regions of all child windows below the window identified by hWnd.
            ClipSiblings = 0x00000010, // DCX_CLIPSIBLINGS: Excludes the visible regions of all sibling windows above the window identified by hWnd.
            ParentClip = 0x00000020, // DCX_PARENTCLIP: Uses the visible region of the parent window.The DC is not clipped by any child windows of this parent window.
            ExcludeRgn = 0x00000040, // DCX_EXCLUDERGN: The clipping region identified by hrgnClip is excluded from the visible region of the returned DC.
            IntersectRgn = 0x00000080, // DCX_INTERSECTRGN: The clipping region identified by hrgnClip is intersected with the visible region of the returned DC.
            ExcludeUpdate = 0x00000100, // DCX_EXCLUDEUPDATE: Unknown...Undocumented
            IntersectUpdate = 0x00000200, // DCX_INTERSECTUPDATE: Unknown...Undocumented
            LockWindowUpdate = 0x00000400, // DCX_LOCKWINDOWUPDATE: Allows drawing even if there is a LockWindowUpdate call in effect that would otherwise exclude this window. Used for drawing during tracking.
            Validate = 0x00200000, // DCX_VALIDATE When DCX_INTERSECTUPDATE is specified, calls ValidateRect or ValidateRgn (depending on whether the hrgnClip handle is specified) to validate the visible region of the DC.
        }

        /// <summary>
        /// Returns a DC for the whole window including the non-client area, so (0,0) is the outer
        /// border corner.
        /// </summary>
        [DllImport("user32")]
        private static extern IntPtr GetWindowDC(IntPtr hWnd);

        /// <summary>
        /// Releases a DC obtained from GetWindowDC.
        /// </summary>
        [DllImport("user32")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        /// <summary>
        /// Used to get a GDI draw context for the caption bar.
        /// </summary>
        /// <remarks>
        /// This function as with GetDC allows outside of message processing.
        /// </remarks>
        [DllImport("user32.dll")]
        private static extern IntPtr GetDCEx(IntPtr hWnd, IntPtr hrgnClip, DeviceContextValues flags);

        /// <summary>
        /// Used to get a GDI draw context.
        /// </summary>
        [SuppressMessage("Microsoft.Interoperability", "CA1401:PInvokesShouldNotBeVisible")]
        [DllImport("user32")]
        private static extern IntPtr BeginPaint(IntPtr hWnd, [In, Out] ref PAINTSTRUCT lpPaint);

        /// <summary>
        /// Ends painting started with BeginPaint.
        /// </summary>
        [DllImport("user32")]
        private static extern bool EndPaint(IntPtr hWnd, ref PAINTSTRUCT lpPaint);

        /// <summary>
        /// Used to get a GDI draw context.
        /// </summary>
        private struct PAINTSTRUCT
        {
            /// <summary>
            /// Field order and sizes follow the native PAINTSTRUCT: a handle, a BOOL, a RECT, two
            /// BOOLs and 32 reserved bytes as eight ints. BeginPaint fills it by reference.
            /// </summary>
            public IntPtr hdc;
            public bool fErase;
            public int rcPaint_left;
            public int rcPaint_top;
            public int rcPaint_right;
            public int rcPaint_bottom;
            public bool fRestore;
            public bool fIncUpdate;
            public int reserved1;
            public int reserved2;
            public int reserved3;
            public int reserved4;
            public int reserved5;
            public int reserved6;
            public int reserved7;
            public int reserved8;
        }

        /// <summary>
        /// Affects only controls styled after the call; nothing already styled is reverted.
        /// </summary>
        public static void RegisterThemeAwareType(Type type)
        {
            _themeAwareTypes.Add(type);
        }

        /// <summary>
        /// A default Color means no explicit background. A control already registered is ignored
        /// until it is disposed. In a light theme only an explicit background is applied.
        /// </summary>
        public static void RegisterControl(Control ctl, Color backColor = new Color())
        {
            if (_rootControls.Contains(ctl))
            {
                return;
            }
            _rootControls.Add(ctl);
            // Disposal drops the control from the root set so it can be registered again and is
            // not kept alive.
            ctl.Disposed += OnDisposed;
            if (UIEnvironment.VisualStyle.IsDarkTheme)
            {
                ApplyThemeInternal(ctl, backColor);
            }
            else if (backColor != new Color())
            {
                ctl.BackColor = backColor;
            }
        }

        static void OnDisposed(object sender, EventArgs e)
        {
            Control ctl = (Control)sender;
            _rootControls.Remove(ctl);
            ctl.Disposed -= OnDisposed;
        }

        static void ApplyThemeInternal(Control ctl, Color backColor)
        {
            // The root gets the explicit background if given, otherwise the theme window
            // background. Its children take colours from the visual style.
            Color bkgnd = backColor == new Color() ? ThemeColors.WindowBackgroundColor : backColor;
            ctl.BackColor = bkgnd;
            ctl.ForeColor = ThemeColors.WindowTextColor;
            ApplyDarkThemeRec(ctl);
            ctl.Refresh();
        }

        static void ApplyDarkThemeRec(Control ctl)
        {
            // Returning before the recursion also leaves every child of a theme-aware control
            // untouched.
            if (_themeAwareTypes.Contains(ctl.GetType()))
            {
                return;
            }

            // Looked up per control so each one uses the current visual style colours.
            Color wndBk = UIEnvironment.VisualStyle.GetThemeColor(ThemeColor.WindowBackColor);
            Color wndFg = UIEnvironment.VisualStyle.GetThemeColor(ThemeColor.WindowTextColor);

            if (ctl is Button btn)
            {
                // Flat style with UseVisualStyleBackColor off is what lets BackColor and the
                // FlatAppearance colours show.
                btn.UseCompatibleTextRendering = true;
                btn.UseVisualStyleBackColor = false;
                btn.FlatStyle = FlatStyle.Flat;
                btn.TextAlign = ContentAlignment.MiddleCenter;
                btn.Padding = new Padding(0);
                btn.BackColor = UIEnvironment.VisualStyle.GetThemeColor(ThemeColor.BackColorMedium);
                btn.ForeColor = wndFg;
                btn.FlatAppearance.BorderColor = UIEnvironment.VisualStyle.GetThemeColor(ThemeColor.BackColorLight);
                btn.FlatAppearance.MouseOverBackColor = UIEnvironment.VisualStyle.GetThemeColor(ThemeColor.BackColorLight);
            }
            else if (ctl is GroupBox gb)
            {
                // Gb_Paint runs after the default painting and paints the border and caption over
                // it.
                gb.Paint += Gb_Paint;
            }
            else if (ctl is ListBox lb)
            {
                lb.BackColor = wndBk;
                lb.ForeColor = wndFg;
                // The constructor reads Handle, which creates the native window if it does not
                // exist yet.
                NativeWindow theme = new ListBoxNative(lb);
                RegisterNativeWindow(lb, theme);
            }
            else if (ctl is TextBox txt)
            {
                txt.BackColor = wndBk;
                txt.ForeColor = wndFg;
                NativeWindow theme = new TextBoxNative(txt);
                RegisterNativeWindow(txt, theme);
                ctl.Refresh();
            }
            else if (ctl is RichTextBox ctx)
            {
                ctx.BackColor = wndBk;
                ctx.ForeColor = wndFg;
            }
            else if (ctl is ComboBox cb)
            {
                cb.FlatStyle = FlatStyle.Flat;
                // A disabled combo uses DropDownList, and a list-only one keeps it. The style is set
                // again whenever Enabled changes.
                bool listOnly = cb.DropDownStyle == ComboBoxStyle.DropDownList;
                cb.DropDownStyle = cb.Enabled && !listOnly ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
                cb.BackColor = wndBk;
                cb.ForeColor = wndFg;
                // Changing DropDownStyle recreates the native window, so the old ComboBoxNative is
                // released and removed before a new one is attached. Without the removal
                // RegisterNativeWindow would throw on the duplicate key.
                cb.EnabledChanged += (s, e) =>
                {
                    cb.DropDownStyle = cb.Enabled && !listOnly ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
                    // The only way to change forecolor appears to be to replace the sub-control window.
                    if (_nativeWindows.TryGetValue(ctl, out NativeWindow w))
                    {
                        w.ReleaseHandle();
                        _nativeWindows.Remove(ctl);
                    }
                    cb.FlatStyle = FlatStyle.Flat;
                    cb.BackColor = wndBk;
                    cb.ForeColor = wndFg;
                    NativeWindow theme = new ComboBoxNative(cb);
                    RegisterNativeWindow(cb, theme);
                };
                NativeWindow theme = new ComboBoxNative(cb);
                RegisterNativeWindow(cb, theme);
            }
            else if (ctl is CheckBox chk)
            {
                NativeWindow theme = new CheckBoxNative(chk);
                RegisterNativeWindow(chk, theme);
            }
            else if (ctl is RadioButton rad)
            {
                NativeWindow theme = new RadioButtonNative(rad);
                RegisterNativeWindow(rad, theme);
            }
            else if (ctl is ListView lvw)
            {
                lvw.BackColor = wndBk;
                lvw.ForeColor = wndFg;
                lvw.Invalidate();
            }
            else if (ctl is TabControl)
            {
                ctl.BackColor = wndBk;
                ctl.ForeColor = wndFg;
            }
            else if (ctl is TabPage)
            {
                ctl.BackColor = wndBk;
                ctl.ForeColor = wndFg;
            }
            else if (ctl is LinkLabel ll)
            {
                // Fixed blues for the dark background. Visited links keep the normal link colour.
                ll.LinkColor = System.Drawing.Color.FromArgb(80, 80, 255);
                ll.VisitedLinkColor = ll.LinkColor;
                ll.ActiveLinkColor = System.Drawing.Color.FromArgb(100, 100, 255);
            }
            else if (ctl is Label)
            {
                // Labels with a custom colour are lightened instead of replaced, so their hue
                // stays distinguishable.
                Color col = ctl.ForeColor;
                // Most labels have the default forecolor which is black
                if (ctl.ForeColor == Color.Black)
                {
                    ctl.ForeColor = wndFg;
                }
                else
                {
                    ctl.ForeColor = ControlPaint.LightLight(col);
                }

                ctl.Invalidate();
            }
            else if (ctl is PropertyGrid pg)
            {
                // PropertyGrid colours come from ThemeColors, not from the visual style lookup
                // used above.
                pg.BackColor = ThemeColors.MediumColor;
                pg.ViewBackColor = ThemeColors.WindowBackgroundColor;
                pg.CategoryForeColor = ThemeColors.WindowTextColor;
                pg.CategorySplitterColor = ThemeColors.DockTabGroupBackground;
                pg.ViewBorderColor = ThemeColors.DockTabGroupBackground;
                pg.ViewForeColor = ThemeColors.WindowTextColor;
                pg.SelectedItemWithFocusForeColor = ThemeColors.WindowTextColor;
            }

            // Recursively go on. Using ToList here since control recreation 
            // generates an exception if enumerating the direct return value.
            foreach (var child in ctl.Controls.OfType<Control>().ToList())
            {
                // Nested roots are left to their own registration.
                if(_rootControls.Contains(child))
                {
                    continue;
                }
                ApplyDarkThemeRec(child);
            }
        }

        /// <summary>
        /// Disposing the control releases the native window and removes its entry. The handler uses
        /// the captured control, not the sender.
        /// </summary>
        static void RegisterNativeWindow(Control ctl, NativeWindow p)
        {
            _nativeWindows.Add(ctl, p);

            // We need to intercept the control being removed from its parent
            ctl.Disposed += (s, e) =>
            {
                if (_nativeWindows.TryGetValue(ctl, out NativeWindow w))
                {
                    w.ReleaseHandle();
                    _nativeWindows.Remove(ctl);
                }
            };
        }

        /// <summary>
        /// Fills the clip area with the parent background, then draws the group box's border 6
        /// logical pixels lower so its top edge runs through the caption. A strip behind the
        /// caption is then cleared and the text drawn at x = 6.
        /// </summary>
        private static void Gb_Paint(Object sender, PaintEventArgs e)
        {
            GroupBox gb = (GroupBox)sender;
            SolidBrush b = new SolidBrush(gb.Parent.BackColor);
            e.Graphics.FillRectangle(b, e.ClipRectangle);

            Rectangle groupBoxRect = gb.ClientRectangle;
            groupBoxRect.Y += DpiSupport.Adjust(6); // Move the rect down so we get paint the border over the text
            // At 100% scale the rectangle starts 6 down and is 7 shorter: 6 for the offset plus 1,
            // because DrawRectangle reaches one pixel past width and height. The width loses 1 for
            // the same reason.
            groupBoxRect.Height -= DpiSupport.Adjust(7);
            groupBoxRect.Width -= 1;

            e.Graphics.DrawRectangle(ThemeColors.BorderPen, groupBoxRect);

            Size size = TextRenderer.MeasureText(gb.Text, gb.Font);
            // Starts at x = 5 and is 2 pixels wider than the text drawn at x = 6, so one pixel of
            // border is hidden on each side.
            Rectangle bkRect = new Rectangle(DpiSupport.Adjust(5), 0, size.Width + 2, size.Height); // Add 2 pixels extra
            e.Graphics.FillRectangle(b, bkRect);
            TextRenderer.DrawText(e.Graphics, gb.Text, gb.Font, new Point(DpiSupport.Adjust(6), 0), ThemeColors.TextColor);

            b.Dispose();
        }

        /// <summary>
        /// Native member for check box controls.
        /// </summary>
        /// <remarks>
        /// Timing issue: Call process message before RegisterNativeWindow 
        /// else controls will have wrong initial size.
        /// </remarks>
        private class CheckBoxNative : NativeWindow
        {
            readonly CheckBox _cb;

            public CheckBoxNative(CheckBox cb)
            {
                _cb = cb;
                AssignHandle(cb.Handle);
            }

            protected override void WndProc(ref Message m)
            {
                // Default painting runs first and the box is then painted over it in the window
                // DC.
                base.WndProc(ref m);

                if (m.Msg == WM_PAINT)
                {
                    // Draws a check mark for the checkbox.
                    IntPtr ptr = GetWindowDC(Handle);
                    Color bg = UIEnvironment.VisualStyle.GetThemeColor(ThemeColor.WindowBackColor);
                    using (Graphics g = Graphics.FromHdcInternal(ptr))
                    {
                        // Size depends on DPI
                        int size = DpiSupport.Adjust(19);
                        // A 19 logical pixel square at the top padding. Its outer 3 pixels take
                        // the parent background, leaving a 13-pixel box at 100% scale.
                        int top = _cb.Padding.Top;
                        Rectangle rect = new Rectangle(0, top, size, size);

                        using (SolidBrush backsolid = new SolidBrush(_cb.Parent.BackColor))
                        {
                            g.FillRectangle(backsolid, rect);
                        }

                        rect.Inflate(-3, -3);

                        using (SolidBrush solid = new SolidBrush(bg))
                        {
                            g.FillRectangle(solid, rect);
                        }

                        g.DrawRectangle(ThemeColors.BorderPen, rect);

                        if (_cb.Checked)
                        {
                            Color fg = _cb.Enabled ? ThemeColors.TextColor : ThemeColors.DisabledTextColor;
                            using (Pen pen = new Pen(fg, 2))
                            {
                                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                                // Two 2-pixel lines form the mark. With top 0 and the 13-pixel box
                                // at (3,3), the centre is (9,9) and the lines run (6,9) to (9,14)
                                // to (13,5).
                                int centerX = (rect.Left + rect.Right) / 2;
                                int centerY = (rect.Top + rect.Bottom) / 2;
                                g.DrawLine(pen, rect.X + 3, centerY, centerX, rect.Bottom - 2);
                                g.DrawLine(pen, centerX, rect.Bottom - 2, rect.Right - 3, rect.Y + 2);
                            }
                        }
                    }
                    ReleaseDC(Handle, ptr);
                }
            }
        }

        private class RadioButtonNative : NativeWindow
        {
            readonly RadioButton _rb;

            public RadioButtonNative(RadioButton rb)
            {
                _rb = rb;
                AssignHandle(rb.Handle);
            }

            protected override void WndProc(ref Message m)
            {
                base.WndProc(ref m);

                if (m.Msg == WM_PAINT)
                {
                    // Draws a circle for the radiobutton.
                    IntPtr ptr = GetWindowDC(Handle);
                    Color bg = UIEnvironment.VisualStyle.GetThemeColor(ThemeColor.WindowBackColor);
                    using (Graphics g = Graphics.FromHdcInternal(ptr))
                    {
                        // Size depends of font height
                        int size = _rb.Height - _rb.Padding.Vertical;
                        int top = _rb.Padding.Top;
                        Rectangle rect = new Rectangle(0, top, size, size);

                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                        using (SolidBrush backsolid = new SolidBrush(_rb.Parent.BackColor))
                        {
                            g.FillRectangle(backsolid, rect);
                        }

                        rect.Inflate(-3, -3);

                        using (SolidBrush solid = new SolidBrush(bg))
                        {
                            g.FillEllipse(solid, rect);
                        }

                        g.DrawEllipse(ThemeColors.BorderPen, rect);

                        if (_rb.Checked)
                        {
                            using (SolidBrush solid = new SolidBrush(ThemeColors.TextColor))
                            {
                                rect.Inflate(-2, -2);
                                g.FillEllipse(solid, rect);
                            }
                        }
                    }
                    ReleaseDC(Handle, ptr);
                }
            }
        }

        /// <summary>
        /// Native member for text boxes.
        /// </summary>
        /// <remarks>
        /// Timing issue: Call process message before RegisterNativeWindow 
        /// else controls will have wrong initial size.
        /// </remarks>
        private class TextBoxNative : NativeWindow
        {
            readonly TextBox _tb;

            public TextBoxNative(TextBox tb)
            {
                _tb = tb;
                AssignHandle(tb.Handle);
            }

            protected override void WndProc(ref Message m)
            {
                // WM_NCPAINT never reaches the default handler, so the system border is not drawn.
                // An outer border line and an inner line in the window background cover the
                // 2-pixel frame.
                if (m.Msg != WM_NCPAINT)
                {
                    base.WndProc(ref m);
                }
                else
                {
                    IntPtr ptr = GetWindowDC(Handle);
                    Color bg = UIEnvironment.VisualStyle.GetThemeColor(ThemeColor.WindowBackColor);
                    using (Graphics g = Graphics.FromHdcInternal(ptr))
                    {
                        // There are no own drawing services for outer and inner rectangle
                        // using Pen ways.
                        g.DrawRectangle(ThemeColors.BorderPen, 0, 0, _tb.Width - 1, _tb.Height - 1);
                        using (Pen solid = new Pen(bg))
                        {
                            g.DrawRectangle(solid, 1, 1, _tb.Width - 3, _tb.Height - 3);
                        }
                    }
                    ReleaseDC(Handle, ptr);
                }
            }
        }

        /// <summary>
        /// Native member for listboxes.
        /// </summary>
        private class ListBoxNative : NativeWindow
        {
            readonly ListBox _list;

            public ListBoxNative(ListBox list)
            {
                _list = list;
                AssignHandle(list.Handle);
            }

            protected override void WndProc(ref Message m)
            {
                // Same frame as TextBoxNative: the default non-client paint is replaced by an
                // outer border and an inner background line.
                if (m.Msg != WM_NCPAINT)
                {
                    base.WndProc(ref m);
                }
                else
                {
                    IntPtr ptr = GetWindowDC(Handle);
                    Color bg = UIEnvironment.VisualStyle.GetThemeColor(ThemeColor.WindowBackColor);
                    using (Graphics g = Graphics.FromHdcInternal(ptr))
                    {
                        // There are no own drawing services for outer and inner rectangle
                        // using Pen ways.
                        g.DrawRectangle(ThemeColors.BorderPen, 0, 0, _list.Width - 1, _list.Height - 1);
                        using (Pen solid = new Pen(bg))
                        {
                            g.DrawRectangle(solid, 1, 1, _list.Width - 3, _list.Height - 3);
                        }
                    }
                    ReleaseDC(Handle, ptr);
                }
            }
        }

        /// <summary>
        /// Native member for combo boxes.
        /// </summary>
        private class ComboBoxNative : NativeWindow
        {
            readonly ComboBox _combo;

            public ComboBoxNative(ComboBox combo)
            {
                _combo = combo;
                AssignHandle(combo.Handle);
            }

            protected override void WndProc(ref Message m)
            {
                // WM_PAINT is handled entirely here. BeginPaint and EndPaint validate the update
                // region, which stops Windows from sending WM_PAINT again for it.
                if (m.Msg != WM_PAINT)
                {
                    base.WndProc(ref m);
                }
                else
                {
                    PAINTSTRUCT ps = new PAINTSTRUCT();
                    using (Graphics g = Graphics.FromHdcInternal(BeginPaint(Handle, ref ps)))
                    {
                        // Full area
                        Rectangle area = new Rectangle(0, 0, _combo.Width, _combo.Height);

                        // Background
                        using (SolidBrush solid = new SolidBrush(ThemeColors.WindowBackgroundColor))
                        {
                            g.FillRectangle(solid, area);
                        }

                        // Border
                        --area.Width;
                        --area.Height;

                        using (Pen pen = new Pen(ThemeColors.DarkColor))
                        {
                            g.DrawRectangle(pen, area);
                        }

                        // DropDown
                        using (Pen pen = new Pen(ThemeColors.WindowTextColor))
                        {
                            var smoothingMode = g.SmoothingMode;
                            // Smoothing is off so one-pixel lines stay crisp; the previous mode is
                            // restored afterwards.
                            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;

                            // At 100% scale the arrow is rows of 5 and then 3 pixels, 10 pixels
                            // from the right edge and starting 2 above the middle. A final short
                            // vertical line adds the one-pixel tip.
                            var size = DpiSupport.Adjust(2);
                            var offset = _combo.Height / 2 - DpiSupport.Adjust(2);
                            var xmid = _combo.Width - DpiSupport.Adjust(10);
                            // Simple colour, create upsidedown triangle using lines
                            for (var i = size; i > 0; --i)
                            {
                                g.DrawLine(pen, xmid - i, offset, xmid + i, offset);
                                ++offset;
                            }
                            g.DrawLine(pen, xmid, offset, xmid, offset - 1);

                            g.SmoothingMode = smoothingMode;
                        }

                        // Text
                        area.Width -= DpiSupport.Adjust(16);
                        TextRenderer.DrawText(g, _combo.Text, _combo.Font, area, ThemeColors.TextColor,
                            TextFormatFlags.VerticalCenter);
                    }
                    // Called after the Graphics is disposed, pairing with the BeginPaint above.
                    EndPaint(Handle, ref ps);
                }
            }
        }
    }
}
