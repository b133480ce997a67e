/*
 * Drop-down toolbar button for the font family. Its face is a white box showing the chosen font's
 * description drawn in that font; its popup is a FontFamilySelectPanel filled from the editor's
 * list. Picking an entry closes the popup, remembers the font name and applies it under
 * SetFontStyle; clicking the face later applies the remembered font again.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Beetle.Sl.EditorControl.Controls;
using Beetle.Sl.EditorControl.Core;

namespace Beetle.Sl.EditorControl.ToolBars.SetFontFamily
{
    [ToolBarItem]
    public class SetFontFamilyToolBar
        : ToolBarItem
    {
        public const string COMMANDTEXT = "SetFontStyle";

        /// <summary>
        /// Created only when Content is first read; the selection handler writes to it, so Content
        /// must be read before a font is picked.
        /// </summary>
        private TextBlock txtFontFamily;
        private UIElement _content;
        private UIElement _popupContent;
        /// <summary>
        /// Name of the last picked font; empty means there is nothing to reapply.
        /// </summary>
        private string fontNameTemp = string.Empty;



        public override string Name
        {
            get { return "SetFontFamily"; }
        }

        public override ToolBarItemVisualTypeEnum ToolBarItemVisualType
        {
            get { return ToolBarItemVisualTypeEnum.DropDownButton; }
        }

        public override UIElement Content
        {
            get
            {
                if (_content == null)
                {
                    var showFontFamily = new Border()
                    {
                        Margin = new Thickness(1),
                        Background = new SolidColorBrush(Colors.White),
                    };
                    txtFontFamily = new TextBlock()
                    {
                        Width = 60,
                        VerticalAlignment = System.Windows.VerticalAlignment.Center,
                        FontSize = 12,
                        Margin = new Thickness(8, 0, 0, 0)
                    };
                    showFontFamily.Child = txtFontFamily;

                    _content = showFontFamily;
                }
                return _content;
            }
        }
        public override UIElement PopupContent
        {
            get
            {
                // Built once, so the list is copied from Editor.FontFamilyNames on the first read
                // only and Load must have run by then; the panel binds to the copy, so later
                // changes to the editor's list do not reach it.
                if (this._popupContent == null)
                {
                    var optionsPannel = new FontFamilySelectPanel();
                    // With no editor list the panel's list stays null.
                    if (this.Editor.FontFamilyNames != null)
                    {
                        var fontNameInfos = new ObservableCollection<FontFamilyInfo>();
                        foreach (FontFamilyInfo fontNameInfo in this.Editor.FontFamilyNames)
                        {
                            // Null entries are dropped.
                            if (fontNameInfo != null)
                            {
                                fontNameInfos.Add(fontNameInfo);
                            }
                        }
                        optionsPannel.FontFamilyNames = fontNameInfos;
                    }
                    optionsPannel.SelectedValue += fontFamilySelectPanel_OnSelectedValue;

                    // The Border caps the list at 200 high and keeps it at least 140 wide.
                    this._popupContent = new Border()
                    {
                        MaxHeight = 200,
                        MinWidth = 140,
                        Child = optionsPannel
                    };
                }
                return this._popupContent;
            }
        }

        private void fontFamilySelectPanel_OnSelectedValue(object sender, EventArgs e)
        {
            //应该关闭弹出菜单
            this.IsOpenPopup = false;
            this.IsSelected = false;

            FontFamilySelectPanel fontFamilySelectPanel = sender as FontFamilySelectPanel;
            // A null pick clears the shown name and the remembered font, and sends no command.
            if (fontFamilySelectPanel.Value == null)
            {
                this.txtFontFamily.Text = string.Empty;
                this.fontNameTemp = string.Empty;
                return;
            }
            this.fontNameTemp = fontFamilySelectPanel.Value.Name;
            this.txtFontFamily.Text = fontFamilySelectPanel.Value.Description;
            // The face shows the description but renders it in the font named by Name.
            this.txtFontFamily.FontFamily = new FontFamily(this.fontNameTemp);
            this.Editor.ExcuteCommand(COMMANDTEXT, Inline.FontFamilyProperty, new FontFamily(fontFamilySelectPanel.Value.Name));

        }

        public override void OnCommand(object arg)
        {
            // Blank or whitespace names are skipped, so the face does nothing until a font has
            // been picked.
            if (!string.IsNullOrWhiteSpace(this.fontNameTemp))
            {
                this.Editor.ExcuteCommand(COMMANDTEXT, Inline.FontFamilyProperty, new FontFamily(this.fontNameTemp));
            }
        }
        public override void UpdateVisual()
        {
            //readOnly不可用
            if (Editor.RichTextBoxInst.IsReadOnly)
            {
                // When read-only the item is deselected as well as disabled; when editable only
                // IsEnabled changes, leaving IsSelected as it was.
                this.IsSelected = false;
                this.IsEnabled = false;
            }
            else
            {
                this.IsEnabled = true;
            }
        }

    }
}
