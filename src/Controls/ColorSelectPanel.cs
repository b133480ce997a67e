/*
 * Provides a colour-picker control whose data is a fixed palette built in the constructor: ten
 * theme entries, each with a base colour and five SubColors, plus ten StandardColors. Every entry
 * starts Collapsed, and an entry's Visibility serves as the selection marker. A pick goes through
 * SelectColorCommand, which moves the marker from the last picked entry to the new one, copies
 * that entry's ColorString into the Value dependency property and then raises SelectedValue. An
 * owner therefore reads Value from the sender in its SelectedValue handler. The look of the
 * control comes from the default style keyed by the ColorSelectPanel type.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Beetle.Sl.EditorControl.Core;

namespace Beetle.Sl.EditorControl.Controls
{
    /// <summary>
    /// The palette lives in ordinary CLR properties filled once in the constructor. Value is the
    /// only dependency property, so it is the only member here that takes part in
    /// dependency-property change callbacks.
    /// </summary>
    public class ColorSelectPanel : Control
    {
        /// <summary>
        /// Raised after every pick, including a repeat pick of the same entry. The sender is the
        /// panel and the event args are null, so handlers should read Value from the sender and not
        /// use the args.
        /// </summary>
        public event EventHandler SelectedValue;

        /// <summary>
        /// Registered as a string with a null default, so Value stays null until the first pick or
        /// an outside set. OnValuePropertyChanged is the registered callback, but its body has no
        /// statements, so setting Value from outside does not move the Visible marker.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(string), typeof(ColorSelectPanel), new PropertyMetadata(null, OnValuePropertyChanged));

        /// <summary>
        /// Backing field for ThemeColors. It stays null until the property getter first runs.
        /// </summary>
        private ObservableCollection<ThemeColorInfo> _themeColors;
        /// <summary>
        /// Never returns null, because the getter creates an empty collection on first access. The
        /// constructor's InitBasicColorData reads this property, so all ten theme entries are
        /// present before the constructor returns. There is no setter, so callers can change only
        /// the contents.
        /// </summary>
        public ObservableCollection<ThemeColorInfo> ThemeColors
        {
            get
            {
                if (_themeColors == null)
                {
                    _themeColors = new ObservableCollection<ThemeColorInfo>();
                }
                return _themeColors;
            }
        }

        /// <summary>
        /// A plain auto-property, not a dependency property, and nothing here raises a change
        /// notification for it. Assigning a new array after construction, or replacing elements
        /// inside the array, is not announced to bindings.
        /// </summary>
        public ColorInfo[] StandardColors { get; set; }

        /// <summary>
        /// CLR wrapper over ValueProperty. Reading it returns the ColorString of the last picked
        /// entry, or null before any pick unless the value was set from outside.
        /// </summary>
        public string Value
        {
            // The cast is sound because the property is registered with type string, so only
            // strings or null can be stored.
            get { return (string)GetValue(ValueProperty); }
            // SetValue goes through the dependency-property system, so it triggers
            // OnValuePropertyChanged only when the new string differs from the current one.
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Created lazily by the SelectColorCommand getter and then reused for the life of the
        /// panel.
        /// </summary>
        private ICommand _selectColorCommand;
        /// <summary>
        /// Both null checks are needed. The outer one skips the lock once the command exists. The
        /// inner one stops a thread that was waiting on the lock from creating a second
        /// DelegateCommand after another thread has already built one.
        /// </summary>
        public ICommand SelectColorCommand
        {
            get
            {
                if (_selectColorCommand == null)
                {
                    // The lock object is per panel, so two panels never block each other here.
                    lock (selectColorCommandLock)
                    {
                        if (_selectColorCommand == null)
                        {
                            // DelegateCommand wraps OnSelectColorCommand, and the command
                            // parameter becomes its arg. Bindings must therefore pass the
                            // ColorInfo item itself, not its colour string.
                            _selectColorCommand = new DelegateCommand(OnSelectColorCommand);
                        }
                    }
                }
                return _selectColorCommand;
            }
        }
        /// <summary>
        /// Instance field initialisers run before the constructor body, so this lock object exists
        /// before anything can read SelectColorCommand.
        /// </summary>
        private object selectColorCommandLock = new object();

        /// <summary>
        /// Fills the palette first and then sets DefaultStyleKey, so both the data and the style
        /// key are in place before the control is shown.
        /// </summary>
        public ColorSelectPanel()
        {
            // Must run before any binding reads ThemeColors or StandardColors, because nothing
            // else fills them.
            InitBasicColorData();
            // Setting DefaultStyleKey to the panel's own type makes the platform apply the default
            // style defined for ColorSelectPanel. Without it the control would get no template and
            // show nothing.
            this.DefaultStyleKey = typeof(ColorSelectPanel);
        }

        /// <summary>
        /// Adds ten ThemeColorInfo entries to ThemeColors in a fixed order and then assigns a
        /// ten-item StandardColors array. Each theme entry has one base ColorString and exactly
        /// five SubColors. Every ColorInfo, including the base entries, starts Collapsed, so
        /// nothing is marked until the first pick. A second call would append another ten theme
        /// entries, since the collection is never cleared first, while StandardColors would simply
        /// be replaced.
        /// </summary>
        private void InitBasicColorData()
        {
            // Reads through the property so the lazy getter creates the collection. The brace pair
            // that follows is only a statement block and adds no logic.
            var themeColors = this.ThemeColors;
            {

                // First theme entry. Counting its base, it holds six ColorInfo objects, and every
                // later entry has the same shape.
                themeColors.Add(new ThemeColorInfo
                                    {
                                        ColorString = "#FFFFFFFF",
                                        SubColors = new[]
                                                        {
                                                            new ColorInfo
                                                                {
                                                                    // Each ColorString here is '#' followed by eight hex
                                                                    // digits, which is the alpha, red, green, blue
                                                                    // layout that GetColorFromHexString parses.
                                                                    ColorString = "#FFF2F2F2",
                                                                    Visibility = Visibility.Collapsed
                                                                },
                                                            new ColorInfo
                                                                {
                                                                    ColorString = "#FFD8D8D8",
                                                                    Visibility = Visibility.Collapsed
                                                                },
                                                            new ColorInfo
                                                                {
                                                                    ColorString = "#FFBFBFBF",
                                                                    Visibility = Visibility.Collapsed
                                                                },
                                                            new ColorInfo
                                                                {
                                                                    ColorString = "#FFA5A5A5",
                                                                    Visibility = Visibility.Collapsed
                                                                },
                                                            new ColorInfo
                                                                {
                                                                    ColorString = "#FF7F7F7F",
                                                                    Visibility = Visibility.Collapsed
                                                                }
                                                        },
                                        Visibility = Visibility.Collapsed
                                    });

                // Second theme entry. Its first sub-colour has the same string as the last
                // sub-colour of the first entry, but they are separate ColorInfo objects. Picking
                // one sets only that object Visible, and the other stays Collapsed.
                themeColors.Add(new ThemeColorInfo
                                     {
                                         ColorString = "#FF000000",
                                         SubColors = new[]
                                                         {
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FF7F7F7F",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FF595959",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FF3F3F3F",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FF262626",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FF0C0C0C",
                                                                     Visibility = Visibility.Collapsed
                                                                 }
                                                         },
                                         Visibility = Visibility.Collapsed
                                     });

                // The order of these Add calls fixes each entry's index in ThemeColors, and the
                // array initialiser fixes the order of SubColors within each entry.
                themeColors.Add(new ThemeColorInfo
                                     {
                                         ColorString = "#FFEEECE1",
                                         SubColors = new[]
                                                         {
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FFDDD9C3",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FFC4BD97",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FF938953",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FF494429",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FF1D1B10",
                                                                     Visibility = Visibility.Collapsed
                                                                 }
                                                         },
                                         Visibility = Visibility.Collapsed
                                     });

                // Fourth entry. SubColors has a public setter on ThemeColorInfo that raises no
                // notification, so swapping the array later goes unannounced.
                themeColors.Add(new ThemeColorInfo
                                     {
                                         ColorString = "#FF1F497D",
                                         SubColors = new[]
                                                         {
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FFC6D9F0",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FF8DB3E2",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FF548DD4",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FF17365D",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FF0F243E",
                                                                     Visibility = Visibility.Collapsed
                                                                 }
                                                         },
                                         Visibility = Visibility.Collapsed
                                     });

                // Fifth entry. From here on the pattern does not change, so adding or removing a
                // theme entry means adding or removing one Add block like this.
                themeColors.Add(new ThemeColorInfo
                                     {
                                         ColorString = "#FF4F81BD",
                                         SubColors = new[]
                                                         {
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FFDBE5F1",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FFB8CCE4",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FF95B3D7",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FF366092",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FF244061",
                                                                     Visibility = Visibility.Collapsed
                                                                 }
                                                         },
                                         Visibility = Visibility.Collapsed
                                     });

                // All theme base colours, their SubColors and the StandardColors share one marker
                // in selectColorTemp. A pick in any group therefore collapses the previous pick,
                // even when it came from another group.
                themeColors.Add(new ThemeColorInfo
                                     {
                                         ColorString = "#FFC0504D",
                                         SubColors = new[]
                                                         {
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FFF2DCDB",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FFE5B9B7",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FFD99694",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FF953734",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FF632423",
                                                                     Visibility = Visibility.Collapsed
                                                                 }
                                                         },
                                         Visibility = Visibility.Collapsed
                                     });

                themeColors.Add(new ThemeColorInfo
                                     {
                                         ColorString = "#FF9BBB59",
                                         SubColors = new[]
                                                         {
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FFEBF1DD",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FFD7E3BC",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FFC3D69B",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FF76923C",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FF4F6128",
                                                                     Visibility = Visibility.Collapsed
                                                                 }
                                                         },
                                         Visibility = Visibility.Collapsed
                                     });

                themeColors.Add(new ThemeColorInfo
                                     {
                                         ColorString = "#FF8064A2",
                                         SubColors = new[]
                                                         {
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FFE5E0EC",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FFCCC1D9",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FFB2A2C7",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FF5F497A",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FF3F3151",
                                                                     Visibility = Visibility.Collapsed
                                                                 }
                                                         },
                                         Visibility = Visibility.Collapsed
                                     });

                themeColors.Add(new ThemeColorInfo
                                     {
                                         ColorString = "#FF4BACC6",
                                         SubColors = new[]
                                                         {
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FFDBEEF3",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FFB7DDE8",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FF92CDDC",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FF31859B",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FF205867",
                                                                     Visibility = Visibility.Collapsed
                                                                 }
                                                         },
                                         Visibility = Visibility.Collapsed
                                     });

                // Tenth and last theme entry. After this call ThemeColors.Count is 10.
                themeColors.Add(new ThemeColorInfo
                                     {
                                         ColorString = "#FFF79646",
                                         SubColors = new[]
                                                         {
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FFFDEADA",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FFFBD5B5",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FFFAC08F",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FFE36C09",
                                                                     Visibility = Visibility.Collapsed
                                                                 },
                                                             new ColorInfo
                                                                 {
                                                                     ColorString = "#FF974806",
                                                                     Visibility = Visibility.Collapsed
                                                                 }
                                                         },
                                         Visibility = Visibility.Collapsed
                                     });

                // StandardColors is replaced as a whole array, not filled in place. Its ten items
                // are plain ColorInfo objects rather than ThemeColorInfo, and they start Collapsed
                // like the rest.
                StandardColors = new[]
                                     {

                                         new ColorInfo {ColorString = "#FFC00000", Visibility = Visibility.Collapsed},
                                         new ColorInfo {ColorString = "#FFFF0000", Visibility = Visibility.Collapsed},
                                         new ColorInfo {ColorString = "#FFFFC000", Visibility = Visibility.Collapsed},
                                         new ColorInfo {ColorString = "#FFFFFF00", Visibility = Visibility.Collapsed},
                                         new ColorInfo {ColorString = "#FF92D050", Visibility = Visibility.Collapsed},
                                         new ColorInfo {ColorString = "#FF00B050", Visibility = Visibility.Collapsed},
                                         new ColorInfo {ColorString = "#FF00B0F0", Visibility = Visibility.Collapsed},
                                         new ColorInfo {ColorString = "#FF0070C0", Visibility = Visibility.Collapsed},
                                         new ColorInfo {ColorString = "#FF002060", Visibility = Visibility.Collapsed},
                                         new ColorInfo {ColorString = "#FF7030A0", Visibility = Visibility.Collapsed}
                                     };
            }
        }

        /// <summary>
        /// The last entry passed to OnSelectColorCommand, or null before the first pick. It lets
        /// the previous marker be found and collapsed without searching the palettes.
        /// </summary>
        private ColorInfo selectColorTemp = null;
        /// <summary>
        /// Moves the Visible marker and publishes the pick. Example: the first pick A finds
        /// selectColorTemp null, so A becomes the marker and turns Visible. A later pick B sets A
        /// Collapsed and B Visible, and Value becomes B's ColorString. Picking B again skips both
        /// visibility writes but still assigns Value and raises SelectedValue. arg must be a
        /// non-null ColorInfo (a ThemeColorInfo also qualifies), because both the cast and the
        /// Visibility write depend on it.
        /// </summary>
        private void OnSelectColorCommand(object arg)
        {
            if (selectColorTemp != null)
            {
                // The inner branch runs only when a different entry is picked. Its collapse-old,
                // replace, show-new order keeps at most one entry marked Visible by this command.
                if (selectColorTemp != (ColorInfo)arg)
                {
                    // The old entry must be collapsed before the field is overwritten. Done
                    // afterwards, it would collapse the new entry and leave the old one Visible.
                    selectColorTemp.Visibility = Visibility.Collapsed;
                    selectColorTemp = (ColorInfo)arg;
                    selectColorTemp.Visibility = Visibility.Visible;
                }
            }
            else
            {
                // First pick: there is no earlier marker to collapse.
                selectColorTemp = (ColorInfo)arg;
                selectColorTemp.Visibility = Visibility.Visible;
            }
            // Runs on every path, so Value always reflects selectColorTemp. If the string is
            // unchanged, the dependency-property callback does not fire, but SelectedValue is
            // still raised next.
            this.Value = selectColorTemp.ColorString;
            // Raised only after Value is set, so handlers that read Value get the new colour
            // string.
            RaiseSelectedValue();
        }
        /// <summary>
        /// Turns a colour string into a Color. Leading '#' characters are trimmed, then four
        /// two-digit hex pairs are read as alpha, red, green and blue. Example: "#FF102030" gives
        /// a=255, r=16, g=32, b=48. Fewer than eight hex digits after trimming makes Substring
        /// throw, and a non-hex character makes Convert.ToByte throw.
        /// </summary>
        private Color GetColorFromHexString(string s)
        {
            // TrimStart removes every leading '#', not just one, so "##FF102030" gives the same
            // result.
            s = s.TrimStart(new char[] { '#' });
            // Convert.ToByte with base 16 accepts upper- or lower-case digits. Any digits after
            // the eighth are never read.
            byte a = Convert.ToByte(s.Substring(0, 2), 16);
            byte r = Convert.ToByte(s.Substring(2, 2), 16);
            byte g = Convert.ToByte(s.Substring(4, 2), 16);
            byte b = Convert.ToByte(s.Substring(6, 2), 16);
            return Color.FromArgb(a, r, g, b);
        }

        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Raises SelectedValue only when at least one handler is attached.
        /// </summary>
        private void RaiseSelectedValue()
        {
            // Without this null check, raising the event with no subscribers would invoke a null
            // delegate. The args passed are null rather than EventArgs.Empty.
            if (SelectedValue != null)
            {
                SelectedValue(this, null);
            }
        }
    }
}
