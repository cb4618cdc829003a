using System.Drawing;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	/// <summary>
	/// a gallery is an advanced sub menu that shows its items in a grid.
	/// It defines how many items each row should contain and how big the sub items should be.
	/// </summary>
	public class CommandBarGalleryPopup : CommandBarPopup
	{
		/// <summary>
		/// Creates a new command bar control.
		/// </summary>
		/// <param name="id">id of new control</param>
		public CommandBarGalleryPopup(string id) : this(id, id) { }

		/// <summary>
		/// Default layout is one column of 240×40 items, with two lines of text below each item.
		/// </summary>
		private int _numColumns = 1;
		private Size _itemSize = new Size(240, 40);
		private GalleryTextPosition _textPos = GalleryTextPosition.Below;
		private int _numTextLines = 2;
		private readonly CommandBarControlCollection _galleryControls;

		/// <summary>
		/// Creates a new gallery popup.
		/// </summary>
		/// <param name="id">the id of the new gallery popup</param>
		/// <param name="caption">the caption of the new gallery popup</param>
		public CommandBarGalleryPopup(string id, string caption) : base(id, caption)
		{
			// Gallery items are kept apart from the inherited Controls collection. Both
			// collections use this popup as their parent, so items with an Id are still registered
			// in the master collection.
			this._galleryControls = new CommandBarControlCollection(this);
		}

		/// <summary>
		/// sets the number of columns for the gallery
		/// </summary>
		public int NumberOfColumns
		{
			get { return this._numColumns; }
			// Values are stored without range checks, so zero or negative counts are passed
			// through unchanged.
			set { this._numColumns = value; }
		}

		/// <summary>
		/// sets the size for each gallery item
		/// </summary>
		public Size GalleryItemSize
		{
			get { return this._itemSize; }
			set { this._itemSize = value; }
		}

		/// <summary>
		/// sets the position for the text that is located with the gallery items
		/// </summary>
		public GalleryTextPosition GalleryTextPosition
		{
			get { return this._textPos; }
			set { this._textPos = value; }
		}

		/// <summary>
		/// sets the number of text lines shown for each gallery item
		/// </summary>
		public int NumberOfTextLines
		{
			get { return this._numTextLines; }
			set { this._numTextLines = value; }
		}

		/// <summary>
		/// defines the actual commands that this gallery presents
		/// </summary>
		public CommandBarControlCollection GalleryControls
		{
			get
			{
				return this._galleryControls;
			}
		}

		/// <summary>
		/// Indicates if the popup has enabled commands
		/// </summary>
		public override bool HasEnabledItems
		{
			get
			{
				// The normal popup items are checked first. Only gallery buttons are considered
				// after that; popups and other control types in the gallery are ignored.
				if (base.HasEnabledItems)
				{
					return true;
				}
				foreach (CommandBarControl control in this._galleryControls)
				{
					CommandBarButton button = control as CommandBarButton;
					if (button != null)
					{
						bool enabled, visible;
						// Asks the update-UI handlers for the button's current state. The visible
						// flag is not used here.
						ValleTia.EnvironmentAPI.EventDispatcher.RaiseUpdateUI(button, out enabled, out visible);
						if (enabled)
						{
							return true;
						}
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Retrieves a gallery popup from the master-collection <see cref="UIEnvironment.CommandBarControls"/>.
		/// </summary>
		/// <param name="id">Id of gallery popup</param>
		/// <returns>command bar gallery popup control</returns>
		public static new CommandBarGalleryPopup FromID(string id)
		{
			return UIEnvironment.CommandBarControls[id] as CommandBarGalleryPopup;
		}
	}
}
