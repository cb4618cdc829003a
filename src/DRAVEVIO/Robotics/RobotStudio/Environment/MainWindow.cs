using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	/// <summary>
	/// a container of an application frame.
	/// </summary>
	public class MainWindow : IWin32Window
	{
		internal MainWindow()
		{
		}

		/// <summary>
		/// Gets or sets the Left position of the application frame.
		/// </summary>
		public int Left
		{
			get
			{
				var form = MainForm;
				// All frame properties fall back to defaults when there is no main form: 0,
				// Normal, null. Setters do nothing in that case.
				return form?.Left ?? 0;
			}
			set
			{
				var form = MainForm;
				if (form != null)
				{
					form.Left = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the Top position of the application frame.
		/// </summary>
		public int Top
		{
			get
			{
				var form = MainForm;
				return form?.Top ?? 0;
			}
			set
			{
				var form = this.MainForm;
				if (form != null)
				{
					form.Top = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the width of the application frame.
		/// </summary>
		public int Width
		{
			get
			{
				var form = this.MainForm;
				return form?.Width ?? 0;
			}
			set
			{
				var form = this.MainForm;
				if (form != null)
				{
					form.Width = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the height of the application frame.
		/// </summary>
		public int Height
		{
			get
			{
				var form = this.MainForm;
				return form?.Height ?? 0;
			}
			set
			{
				var form = this.MainForm;
				if (form != null)
				{
					form.Height = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the window state of the application frame.
		/// </summary>
		public FormWindowState WindowState
		{
			get
			{
				var form = this.MainForm;
				return form?.WindowState ?? FormWindowState.Normal;
			}
			set
			{
				var form = this.MainForm;
				if (form != null)
				{
					form.WindowState = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the caption of the application frame.
		/// </summary>
		public string Caption
		{
			get
			{
				var form = this.MainForm;
				return form?.Text;
			}
			set
			{
				var form = this.MainForm;
				if (form != null)
				{
					form.Text = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets bitmap that will be displayed in the caption.
		/// </summary>
		public Bitmap CaptionImage
		{
			get
			{
				return ValleTia.EnvironmentAPI.Setup.WindowManager.CaptionImage;
			}
			set
			{
				ValleTia.EnvironmentAPI.Setup.WindowManager.CaptionImage = value;
			}
		}

		/// <summary>
		/// Gets or sets text that is shown when hovering over the <see cref="CaptionImage"/>.
		/// If an empty string is assigned, no tooltip will be shown.
		/// </summary>
		public string CaptionImageToolTipText
		{
			get
			{
				return ValleTia.EnvironmentAPI.Setup.WindowManager.CaptionImageToolTipText;
			}
			set
			{
				ValleTia.EnvironmentAPI.Setup.WindowManager.CaptionImageToolTipText = value;
			}
		}

		/// <summary>
		/// Returns a collection of forms owned by this window.
		/// </summary>
		public Form[] OwnedForms
		{
			get
			{
				var form = this.MainForm;
				return form?.OwnedForms;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this window is the active window and has keyboard focus.
		/// </summary>
		public bool IsActive
		{
			get
			{
				// This is false when there is no main form, except when no form is active at all,
				// because then null equals null.
				return this.MainForm == Form.ActiveForm;
			}
		}

		/// <summary>
		/// Adds new owned form to this window.
		/// </summary>
		public void AddOwnedForm(Form form)
		{
			this.MainForm?.AddOwnedForm(form);
		}

		/// <summary>
		/// Removes an owned form from this window.
		/// </summary>
		public void RemoveOwnedForm(Form form)
		{
			this.MainForm?.RemoveOwnedForm(form);
		}

		/// <summary>
		/// Returns the handle to this window.
		/// </summary>
		public IntPtr Handle
		{
			get
			{
				// This property checks the manager for null and returns IntPtr.Zero. The other
				// members call the manager directly and throw if it is missing.
				if (ValleTia.EnvironmentAPI.Setup.WindowManager == null)
				{
					return IntPtr.Zero;
				}
				return ValleTia.EnvironmentAPI.Setup.WindowManager.GetMainWindowHandle();
			}
		}

		/// <summary>
		/// This is an internal method to access the actual application frame. Most operations for application frames
		/// can be done without ever hooking on to this property.
		/// </summary>
		/// <remarks>Internal access only</remarks>
		private Form MainForm
		{
			get
			{
				return ValleTia.EnvironmentAPI.Setup.WindowManager.GetMainForm();
			}
		}
	}
}
