using System;

namespace DRAVEVIO.Robotics.RobotStudio.Environment 
{
	/// <summary>
	/// Specifies how controls are aligned and positioned within a group.
	/// </summary>
	public enum RibbonControlLayout
	{
		/// <summary>
		/// Each control occupy a large area and is aligned in a column.
		/// This style is recommended when the group has a few large controls as the
		/// primary focus, such as a gallery or button box.
		/// </summary>
		Large = 0,
		/// <summary>
		/// Controls have a medium size and do not require a lot of room.
		/// Multiple controls appear stacked two (or three) on top of
		/// each other.
		/// This style is recommended for groups that have several controls with supporting
		/// text. Dynamic resizing allows for the group to shrink to two or three rows of controls
		/// for maximum display flexibility.
		/// </summary>
		Small = 1,
		/// <summary>
		/// The controls are medium sized. This style obscures control text.
		/// </summary>
		Icon = 2,
		/// <summary>
		/// The contents are the same as for <see cref="Small"/>, but they are centered vertically
		/// in the middle of a large-sized control.
		/// This style provides control size consistency when both large and small controls
		/// are used in the same group.
		/// </summary>
		SmallCentered = 3,
		/// <summary>
		/// The contents are the same as for Icon, but it is centered vertically
		/// in the middle of a large-sized control.
		/// This provides control size consistency when both large and small controls are used in
		/// the same group.
		/// </summary>
		IconCentered = 4,
		/// <summary>
		/// Place button type controls on first row of button row.
		/// </summary>
		ButtonRow1 = 5,
		/// <summary>
		/// Place button type controls on second row of button row.
		/// </summary>
		ButtonRow2 = 6,
		/// <summary>
		/// Place button type controls on third row of button row.
		/// </summary>
		ButtonRow3 = 7,
		/// <summary>
		/// Obsolete, Gallery will be displayed in a popup instead.
		/// </summary>
		[Obsolete("No longer supported. Gallery will be displayed in a popup instead.")]
		Inline = 8,
		/// <summary>
		/// Control will be Hidden.
		/// </summary>
		Hidden = 9,
	}
	}
