using System;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	/// <summary>
	/// The command bar popup is basically a sub menu, but it is common that a group of buttons is
	/// highlighted in a common border, also the ribbon provides this option. in the ribbon
	/// a popup can be seen as a container of controls. Menus and Toolbars or menu groups are triggered by popup commands.
	/// It implements <see cref="ICommandBarControlContainer"/> to contain sub controls.
	/// </summary>
	/// <remarks>
	/// The plugins can create their own structures of sub controls within a popup that is defined by other plugins. let's say that plugins would like to contribute
	/// with a sub menu to the file menu, they should ensure to rebuild the whole <see cref="Controls"/> collection whenever the owners of the
	/// file commandbarpopup updates the content with <see cref="UpdateContent"/> event handler.
	/// </remarks>
	public class CommandBarPopup : CommandBarControl, ICommandBarControlContainer
	{
		/// <summary>
		/// Every constructor creates this collection with the popup as parent, so any control with
		/// an Id added here is also registered in the master collection.
		/// </summary>
		private readonly CommandBarControlCollection _controls;
		private CommandBarButton _clickButton;
		private CommandBarPopupEnableMode _enabled;
		private bool _showDisabledItems = true;

		/// <summary>
		/// Creates a new command bar control.
		/// </summary>
		/// <param name="id">id of new control</param>
		public CommandBarPopup(string id) : base(id, id)
		{
			this._controls = new CommandBarControlCollection(this);
		}

		/// <summary>
		/// Creates a new command bar control.
		/// </summary>
		/// <param name="id">id of new control</param>
		/// <param name="caption">caption for control</param>
		public CommandBarPopup(string id, string caption) : base(id, caption)
		{
			this._controls = new CommandBarControlCollection(this);
		}

		/// <summary>
		/// Creates a new command bar control.
		/// </summary>
		/// <param name="id">id of new control</param>
		/// <param name="caption">caption for control</param>
		/// <param name="controls">collection of command bar controls that will automatically be inserted in the collection</param>
		public CommandBarPopup(string id, string caption, params CommandBarControl[] controls) : base(id, caption)
		{
			this._controls = new CommandBarControlCollection(this);
			// Each control goes through Add. A null entry or a duplicate Id makes the constructor
			// throw partway, leaving some controls already added and registered globally.
			foreach (var control in controls)
			{
				this.Controls.Add(control);
			}
		}

		/// <summary>
		/// Retrieves the collection of controls that belongs to this popup.
		/// Note that popups form hierarchical structs which mean that each parent must contain its sub controls.
		/// Modifications of the existing structure should be handled in <see cref="UpdateContent"/> call-backs.
		/// </summary>
		public CommandBarControlCollection Controls {
			get {
				return this._controls;
			}
		}

		/// <summary>
		/// Gets/sets whether disabled items should be visible. This has limited support.
		/// Gallery will show disabled items on second level, but for other popups, the disabled
		/// status is reflected on this popup and the popup will be autohidden if all subitems are hidden.
		/// CommandBarGalleryPopup just doesn't show them.	
		/// </summary>
		public bool ShowDisabledItems
		{
			get
			{
				return this._showDisabledItems;
			}
			set
			{
				// The manager is notified even when the value does not change.
				this._showDisabledItems = value;
				ValleTia.EnvironmentAPI.Setup.CommandBarManager.CommandBarControlChanged(this);
			}
		}

		/// <summary>
		/// Gets/sets the enabled mode of a command bar.
		/// </summary>
		public CommandBarPopupEnableMode Enabled {
			get {
				// While the manager has undoable commands disabled, an undoable popup reports
				// Disabled whatever value was stored.
				if (this.IsUndoable && ValleTia.EnvironmentAPI.Setup.CommandBarManager.UndoableCommandsDisabled)
				{
					return CommandBarPopupEnableMode.Disabled;
				}
				return this._enabled;
			}
			set {
				// This setter does not notify the manager, unlike ClickButton and
				// ShowDisabledItems.
				this._enabled = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the command bar is enabled.
		/// </summary>
		public bool IsEnabled
		{
			get
			{
				// Dynamic derives the state from the children. This can raise UpdateContent and
				// update-UI events every time it is read.
				switch (this.Enabled)
				{
					case CommandBarPopupEnableMode.Dynamic:
						// Dynamic is the default value of the field, so a new popup is enabled
						// only if it has enabled children.
						return this.HasEnabledItems;
					case CommandBarPopupEnableMode.Disabled:
						return false;
				}
				if (this.Enabled == CommandBarPopupEnableMode.Enabled)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Indicates if the popup (or any of its sub-controls) are enabled
		/// </summary>
		public virtual bool HasEnabledItems
		{
			get
			{
				// Handlers get the chance to rebuild Controls before it is enumerated. If a
				// handler changes the collection after this point, enumeration throws.
				RaiseUpdateContent();
				foreach (CommandBarControl control in this.Controls)
				{
					CommandBarPopup popup = control as CommandBarPopup;
					if (popup != null)
					{
						// A child popup that is explicitly Enabled counts at once. Otherwise its
						// children are checked recursively, which raises their UpdateContent
						// events too.
						if (popup.Enabled == CommandBarPopupEnableMode.Enabled)
						{
							return true;
						}
						else if (popup.HasEnabledItems)
						{
							return true;
						}
					}
					else if (control is CommandBarButton)
					{
						bool enabled, visible;
						var cbb = (CommandBarButton)control;
						ValleTia.EnvironmentAPI.EventDispatcher.RaiseUpdateUI(cbb, out enabled, out visible);
						if (enabled)
						{
							return true;
						}
					}
					else if (control is CommandBarButtonGroup)
					{
						var group = (CommandBarButtonGroup) control;
						// The group's items are requested from its display handlers. Each item
						// starts with its own IsEnabled value, which can be overridden below.
						var items = ValleTia.EnvironmentAPI.EventDispatcher.RaiseDisplayCommandGroup(group, true);
						foreach (var item in items)
						{
							bool enabled = item.IsEnabled;
							bool visible;
							// Update-UI is asked only when the group does not handle its buttons
							// itself. Otherwise the item's own IsEnabled value is kept.
							if (item.Tag is CommandBarButton && !group.HandleButtons)
							{
								ValleTia.EnvironmentAPI.EventDispatcher.RaiseUpdateUI(item.Tag as CommandBarButton, out enabled, out visible);
							}
							else if (item.Tag is CommandBarPopup)
							{
								enabled = (item.Tag as CommandBarPopup).IsEnabled;
							}
							if (enabled)
							{
								return true;
							}
						}
					}
				}
				return false;
			}
		}

		/// <summary>
		/// The button to be used to trigger any commands residing in the popup. 
		/// Note that <see cref="Environment.CommandBarPopup"/> also implements
		/// <see cref="Environment.CommandBarControl"/>.
		/// when looping thought all top level command bar controls, the first one will always be the intended one.
		/// The ClickButton property is only different from null, if the <see cref="Environment.CommandBarPopup"/> type is
		/// an element that when clicked will trigger a command at the host level. you can only use <see cref="Environment.CommandBarButton"/> type
		/// for this purpose.
		/// </summary>
		public CommandBarButton ClickButton {
			get {
				return this._clickButton;
			}
			set {
				// The comparison uses object reference identity. Setting the same button again
				// does not notify the manager.
				if (value != this._clickButton) {
					this._clickButton = value;
					ValleTia.EnvironmentAPI.Setup.CommandBarManager.CommandBarControlChanged(this);
				}
			}
		}

		/// <summary>
		/// Shows a filter box with the entries of this popup
		/// </summary>
		public bool ShowFilter { get; set; }

		/// <summary>
		/// Retrieves a popup from the master-collection <see cref="UIEnvironment.CommandBarControls"/>.
		/// </summary>
		/// <param name="id">Id of popup</param>
		/// <returns>command bar popup control</returns>
		public static new CommandBarPopup FromID(string id)
		{
			return UIEnvironment.CommandBarControls[id] as CommandBarPopup;
		}

		/// <summary>
		/// Shows the command bar popup at certain screen coordinates.
		/// </summary>
		/// <param name="x">current screen x pos</param>
		/// <param name="y">current screen ypos</param>
		public void Show(int x, int y)
		{
			// The coordinates are screen coordinates. The manager has no null check here.
			ValleTia.EnvironmentAPI.Setup.CommandBarManager.ShowCommandBarPopup(this, x, y);
		}

		/// <summary>
		/// when popups are opened, the hosting applications have responsibility to
		/// keep the content updated at all time. however when there are huge
		/// amounts of sub items in certain popups the hosting application can
		/// request updates when they are about to show. The only way to ensure
		/// that popups are updated, is to ask the popup to build the content
		/// for itself. With this event handler this becomes possible, since the
		/// hosting application can invoke this event handler
		/// </summary>
		public event EventHandler UpdateContent;

		/// <summary>
		/// raises which pushes updates to the collection of items this popup consists of.
		/// </summary>
		internal void RaiseUpdateContent()
		{
			// The delegate is invoked directly, so an exception from a handler propagates to
			// whoever reads HasEnabledItems or IsEnabled.
			if (UpdateContent != null)
			{
				UpdateContent(this, EventArgs.Empty);
			}
		}

	}
}
