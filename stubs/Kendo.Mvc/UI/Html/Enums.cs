// Stands in for the option enumerations of Telerik UI for ASP.NET Core widgets (Kendo.Mvc.UI).
namespace Kendo.Mvc.UI;

public enum ThemeColor { Base, Primary, Secondary, Tertiary, Info, Success, Warning, Error, Dark, Light, Inverse, None }
public enum ComponentSize { Small, Medium, Large, None }
public enum FillMode { Solid, Flat, Outline, Link, Clear, None }
public enum ButtonFillMode { Solid, Flat, Outline, Link, Clear, None }
public enum Rounded { Small, Medium, Large, Full, None }
public enum TooltipPosition { Bottom, Top, Left, Right, Center }
public enum GridSortMode { SingleColumn, MultipleColumn, Mixed }
public enum GridFilterMode { Menu, Row, Checkbox }
public enum GridEditMode { InLine, InCell, PopUp }
public enum GridSelectionMode { Single, Multiple }
public enum GridSelectionType { Row, Cell }
public enum CommandType { Button, ButtonGroup, SplitButton, Separator, Spacer, DropDownButton }
public enum FilterType { StartsWith, EndsWith, Contains }
public enum ListBoxToolbarPosition { Left, Right, Top, Bottom }
public enum ListViewSelectionMode { Single, Multiple }
public enum PanelBarExpandMode { Single, Multiple }
public enum ProgressBarType { Value, Percent, Chunk }
public enum ProgressBarOrientation { Horizontal, Vertical }
public enum StepperOrientationType { Horizontal, Vertical }
public enum TimelineOrientation { Vertical, Horizontal }
public enum TextAreaResize { None, Both, Horizontal, Vertical, Auto }
public enum ContextMenuShowOn { Click, Contextmenu }
public enum ChipListSelection { None, Single, Multiple }
public enum NotificationPositionPinned { True, False }
public enum ChipListSelectableMode { None, Single, Multiple }
public enum ChipFillMode { Solid, Outline, Flat }
public enum ListBoxSelectable { Single, Multiple }
public enum GridInsertRowPosition { Top, Bottom }
public enum ShowInOverflowPopup { Auto, Always, Never }
public enum ShowIn { Both, Toolbar, Overflow }
