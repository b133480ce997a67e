/*
 * Templated rich-text editor control that wraps a RichTextBox and assembles its command table and
 * toolbar from classes marked with attributes. On its first Loaded event it creates every command
 * and toolbar item by reflection, builds toolbar groups from ToolBarGroupsConfig and refreshes the
 * items' visuals. EditorStatus switches the box between editable and read-only. GetZipBytes packs
 * the document blocks as XAML, plus each embedded control's resource bytes, into a zip.
 * SetZipBytes unpacks those entries into DocResources and rebuilds the blocks from them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Beetle.Sl.EditorControl.Core;
using System.Windows.Documents;
using System.IO;
using SLaB.Utilities.Xaml;
using System.Windows.Markup;
using SLaB.Utilities.Xaml.Serializer.UI;
using ICSharpCode.SharpZipLib.Zip;
using Beetle.Sl.EditorControl.Controls;
using System.Collections.ObjectModel;

namespace Beetle.Sl.EditorControl
{
    /// <summary>
    /// OnApplyTemplate subscribes to this part's SelectionChanged, so the control template has to
    /// supply a RichTextBox with this name.
    /// </summary>
    [TemplatePart(Name = "RichTextBoxInst", Type = typeof(RichTextBox))]
    public class Editor:Control
    {
        public Editor()
        {
            this.DefaultStyleKey = typeof(Editor);
            // InitEditor unsubscribes itself, so the setup runs only on the first Loaded even if
            // the control is loaded again.
            this.Loaded += InitEditor;
        }
        void InitEditor(object sender, RoutedEventArgs e)
        {
            this.Loaded -= InitEditor;
            LoadCommandLib();
            // Toolbar items have to exist before LoadToolBarGroups, which looks them up by name.
            // UpdateVisual then refreshes the grouped items.
            LoadToolBarLib();
            LoadToolBarGroups();
            UpdateVisual();
        }
        /// <summary>
        /// Guards the lazy creation of _docResources in DocResources.
        /// </summary>
        private readonly object docResourcesLock = new object();
        #region filed
        public static readonly DependencyProperty ToolBarVisibilityProperty = DependencyProperty.Register("ToolBarVisibility", typeof(Visibility), typeof(Editor), new PropertyMetadata(Visibility.Visible, OnToolBarVisibilityPropertyChanged));
        /// <summary>
        /// The change callback is empty, so setting this value has no effect inside this class.
        /// </summary>
        public static readonly DependencyProperty FontFamilyNamesProperty = DependencyProperty.Register("FontFamilyNames", typeof(FontFamilyInfo[]), typeof(Editor), new PropertyMetadata(null,OnFontFamilyNamesPropertyChanged));
        /// <summary>
        /// Read only once, when the control first loads. Later changes do not rebuild
        /// ToolBarGroups.
        /// </summary>
        public static readonly DependencyProperty ToolBarGroupsConfigProperty = DependencyProperty.Register("ToolBarGroupsConfig", typeof(string), typeof(Editor), new PropertyMetadata(null));

        public static readonly DependencyProperty EditorStatusProperty = DependencyProperty.Register("EditorStatus", typeof(EditorStatusEnum), typeof(Editor), new PropertyMetadata(EditorStatusEnum.Edit, OnEditorStatusPropertyChanged));


        /// <summary>
        /// Raised with null event args whenever a status change is applied to the RichTextBox.
        /// </summary>
        public event EventHandler EditorStatusChanged;


        /// <summary>
        /// Commands keyed by their CommandText, filled by LoadCommandLib and looked up by
        /// ExcuteCommand.
        /// </summary>
        private Dictionary<string, IDocCommand> _docCommands = null;

        private ObservableCollection<ToolBarGroup> _toolBarGroups = null;

        /// <summary>
        /// Every toolbar item found by reflection, whether or not any group uses it.
        /// </summary>
        private List<IToolBarItem> _srcToolBarItems;

        /// <summary>
        /// Zip entry names mapped to their bytes, filled by SetZipBytes and left in place after
        /// ShowDoc.
        /// </summary>
        private Dictionary<string, byte[]> _docResources;
        #endregion

        #region dp
        public System.Windows.Visibility ToolBarVisibility
        {
            get { return (System.Windows.Visibility)GetValue(ToolBarVisibilityProperty); }
            set { SetValue(ToolBarVisibilityProperty, value); }
        }
        [TypeConverter(typeof(FontFamilyInfosTypeConverter))]
        public FontFamilyInfo[] FontFamilyNames
        {
            get { return (FontFamilyInfo[])GetValue(FontFamilyNamesProperty); }
            set { SetValue(FontFamilyNamesProperty, value); }
        }
        public string ToolBarGroupsConfig
        {
            get { return (string)GetValue(ToolBarGroupsConfigProperty); }
            set { SetValue(ToolBarGroupsConfigProperty, value); }
        }
        public EditorStatusEnum EditorStatus
        {
            get { return (EditorStatusEnum)GetValue(EditorStatusProperty); }
            set { SetValue(EditorStatusProperty, value); }
        }
        #endregion
        #region property
        public ObservableCollection<ToolBarGroup> ToolBarGroups
        {
            get 
            {
                if (_toolBarGroups == null)
                {
                    _toolBarGroups = new ObservableCollection<ToolBarGroup>();
                }
                return _toolBarGroups;
            }
        }

        /// <summary>
        /// Created lazily with a double check, so only one dictionary is ever created even when two
        /// threads reach the null test.
        /// </summary>
        internal Dictionary<string, byte[]> DocResources
        {
            get
            {
                if (_docResources == null)
                {
                    lock (docResourcesLock)
                    {
                        if (_docResources == null)
                            _docResources = new Dictionary<string, byte[]>();
                    }
                }
                return _docResources;
            }
        }

        internal RichTextBox RichTextBoxInst { get; private set; }
        private Dictionary<string, IDocCommand> DocCommands
        {
            get
            {
                if (_docCommands == null)
                {
                    _docCommands = new Dictionary<string, IDocCommand>();
                }
                return _docCommands;
            }
        }
        public List<IToolBarItem> srcToolBarItems
        {
            get
            {
                if (_srcToolBarItems == null)
                {
                    _srcToolBarItems = new List<IToolBarItem>();
                }
                return _srcToolBarItems;
            }
        }
        #endregion
        #region virtual
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Null if the template has no RichTextBox under this name.
            RichTextBoxInst = this.GetTemplateChild("RichTextBoxInst") as RichTextBox;
            // A status set before the template existed was skipped by RaiseEditorStatusChanged, so
            // it is applied here. Edit needs nothing because a new RichTextBox is editable.
            if (EditorStatus != EditorStatusEnum.Edit)
                RaiseEditorStatusChanged();
            // When the template is applied before Loaded, ToolBarGroups is still empty and this
            // refresh does nothing.
            UpdateVisual();
            // Every selection move refreshes the toolbar so items can reflect the formatting under
            // the caret.
            RichTextBoxInst.SelectionChanged += new RoutedEventHandler(RichTextBoxInst_SelectionChanged);
        }
        #endregion

        #region private mothed

        void RichTextBoxInst_SelectionChanged(object sender, RoutedEventArgs e)
        {
            UpdateVisual();
        }
      
        private static void OnToolBarVisibilityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Editor editor = d as Editor;
            Visibility valueNew = (Visibility)e.NewValue;
            Visibility valueOld = (Visibility)e.OldValue;
            if (valueNew != valueOld)
            {
                editor.RaiseToolBarVisibilityChanged(valueNew);
            }
        }
        private static void OnFontFamilyNamesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        private static void OnEditorStatusPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Editor editor = d as Editor;
            EditorStatusEnum valueNew = (EditorStatusEnum)e.NewValue;
            EditorStatusEnum valueOld = (EditorStatusEnum)e.OldValue;
            if (valueNew != valueOld)
            {
                editor.RaiseEditorStatusChanged();
            }
        }
        private void RaiseToolBarVisibilityChanged(Visibility newValue)
        {
          
        }
        private void RaiseEditorStatusChanged()
        {
            // A status set before the template is applied takes effect in OnApplyTemplate.
            if (RichTextBoxInst == null)
                return;
            // Designer and View both make the box read-only. A status value not listed here leaves
            // IsReadOnly as it was.
            switch (EditorStatus)
            {
                case EditorStatusEnum.Edit:
                    RichTextBoxInst.IsReadOnly = false;
                    break;
                case EditorStatusEnum.Designer:
                    RichTextBoxInst.IsReadOnly = true;
                    break;
                case EditorStatusEnum.View:
                    RichTextBoxInst.IsReadOnly = true;
                    break;
            }
            UpdateVisual();
            if (EditorStatusChanged!=null)
            {
                EditorStatusChanged(this, null);
            }
        }
        public void ExcuteCommand(string commandText,object parameter)
        {
            IDocCommand cmd = null;
            // An unknown command text is ignored silently, but the toolbar is still refreshed
            // below.
            DocCommands.TryGetValue(commandText, out cmd);
            if (cmd != null)
            {
                cmd.Excute(parameter);
            }
            UpdateVisual();
        }
        public void ExcuteCommand(string commandText, DependencyProperty property, object value)
        {
            // The property and value reach the command as a two-element object array, property
            // first.
            ExcuteCommand(commandText, new object[] { property, value });
        }
        private void LoadToolBarLib()
        {
            // Scans the assembly that defines this editor's runtime type, so a subclass in another
            // assembly is scanned there.
            var types = this.GetType().Assembly.GetTypes();
            var ass = this.GetType().Assembly;
            foreach (var type in types)
            {
                var atts = type.GetCustomAttributes(typeof(ToolBarItemAttribute), false);
                // A type is used only when it carries exactly one ToolBarItemAttribute.
                // CreateInstance needs a public parameterless constructor.
                if (atts.Length == 1)
                {
                    var instance = ass.CreateInstance(type.FullName) as IToolBarItem;

                    instance.Load(this);
                    srcToolBarItems.Add(instance);
                }
            }
        }
        private void LoadCommandLib()
        {
            var types = this.GetType().Assembly.GetTypes();
            var ass = this.GetType().Assembly;
            foreach (var type in types)
            {
                var atts = type.GetCustomAttributes(typeof(CommandAttribute), false);
                if (atts.Length == 1)
                {
                    var instance = ass.CreateInstance(type.FullName) as IDocCommand;
                    instance.Load(this);
                    // Dictionary.Add throws ArgumentException if two commands share the same
                    // CommandText.
                    this.DocCommands.Add(instance.CommandText, instance);
                }
            }
        }
        private void LoadToolBarGroups()
        {
            // Semicolons split groups and commas split item names, so "Bold,Italic;Undo" yields
            // two groups of two and one items. A trailing ";" adds an extra empty group, because
            // the group is added even when its segment is blank.
            if (!string.IsNullOrWhiteSpace(ToolBarGroupsConfig))
            {
                var groups = ToolBarGroupsConfig.Split(';');
                foreach (var group in groups)
                {
                    ToolBarGroup g = new ToolBarGroup();
                    if (!string.IsNullOrWhiteSpace(group))
                    {
                        var items = group.Split(',');
                        
                        foreach (var item in items)
                        {
                            // Matches are exact and case-sensitive against untrimmed text, and
                            // names with no matching item are dropped.
                            var toolBarItem = this.srcToolBarItems.FirstOrDefault(o => o.Name == item);
                            if(toolBarItem != null){
                                g.Items.Add(toolBarItem);
                            }
                        }
                    }
                    this.ToolBarGroups.Add(g);
                }
            }
        }
        /// <summary>
        /// Only items placed in a group are refreshed. Items in srcToolBarItems that belong to no
        /// group are never updated.
        /// </summary>
        private void UpdateVisual()
        {
            foreach (var group in this.ToolBarGroups)
            {
                foreach (var item in group.Items)
                {
                    item.UpdateVisual();
                }
            }
        }
        #endregion
        #region public mothed
        public byte[] GetZipBytes()
        {
            UiXamlSerializer serializer = new UiXamlSerializer(true, false);
            SLaB.Utilities.Xaml.Collections.ObservableObjectCollection docBlocks =
                new SLaB.Utilities.Xaml.Collections.ObservableObjectCollection();
            // All top-level blocks go into one collection, so ShowDoc can cast the loaded XAML
            // root back to ObservableObjectCollection.
            foreach (Block block in RichTextBoxInst.Blocks)
            {
                docBlocks.Add(block);
            }

            String blockStr = serializer.Serialize(docBlocks);

            MemoryStream zipBaseStream = new MemoryStream();
            ICSharpCode.SharpZipLib.Zip.ZipOutputStream zipOut = new ZipOutputStream(zipBaseStream);
            zipOut.SetLevel(6);  // 压缩质量和压缩速度的平衡点  
            // With stream ownership on, Close also closes zipBaseStream, which is why the bytes
            // are read before zipOut.Close.
            zipOut.IsStreamOwner = true;

            //写doc
            ZipEntry zipEntry_main = new ZipEntry("main.xaml");
            zipEntry_main.DateTime = DateTime.Now;
            zipOut.PutNextEntry(zipEntry_main);
            // Encoding.Unicode is UTF-16 little-endian, which matches the decoding in ShowDoc.
            byte[] xaml = System.Text.Encoding.Unicode.GetBytes(blockStr);
            zipOut.Write(xaml, 0, xaml.Length);
            //写资源

            foreach (Block item in RichTextBoxInst.Blocks)
            {
                Paragraph para = item as Paragraph;
                if (para != null)
                {
                    foreach (var inl in para.Inlines)
                    {
                        var iuc = inl as InlineUIContainer;
                        if (iuc != null && iuc.Child != null)
                        {
                            var con = iuc.Child as IEditorControl;
                            if (con != null && con.IsHasResours())
                            {
                                var bs = con.GetBytes();
                                if (bs != null)
                                {
                                    if (!string.IsNullOrWhiteSpace(con.ResId))
                                    {
                                        // Two controls with the same ResId produce two entries
                                        // with the same name. SetZipBytes would then fail on
                                        // Dictionary.Add with ArgumentException.
                                        ZipEntry zipEntry_res_build = new ZipEntry(string.Format("Res/{0}.dat", con.ResId));

                                        zipEntry_res_build.DateTime = DateTime.Now;
                                        zipOut.PutNextEntry(zipEntry_res_build);
                                        zipOut.Write(bs, 0, bs.Length);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Finish writes the zip's central directory, so the archive is complete before the
            // buffer is copied out.
            zipOut.Finish();
            zipBaseStream.Seek(0, System.IO.SeekOrigin.Begin);
            Byte[] zipBytes = new Byte[zipBaseStream.Length];

            zipBaseStream.Read(zipBytes, 0, zipBytes.Length);

            zipOut.Close();


            return zipBytes;

        }

     

        public void SetZipBytes(byte[] bytes)
        {
            this.UpdateLayout();
            // Resources of an earlier document are dropped before the new entries are added.
            DocResources.Clear();
            MemoryStream st = new MemoryStream();
            st.Write(bytes, 0, bytes.Length);
            st.Seek(0, SeekOrigin.Begin);
            ICSharpCode.SharpZipLib.Zip.ZipInputStream s = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(st);

            ZipEntry theEntry = s.GetNextEntry();

            // Each entry is read to its end in 4096-byte chunks and stored whole under its entry
            // name. A repeated name throws ArgumentException.
            while (theEntry != null)
            {
                using (MemoryStream entryData = new MemoryStream())
                {
                    Byte[] buffer = new Byte[4096];
                    int read;
                    while ((read = s.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        entryData.Write(buffer, 0, read);
                    }
                    DocResources.Add(theEntry.Name, entryData.ToArray());
                }
                theEntry = s.GetNextEntry();
            }
            ShowDoc();
        }

        private void ShowDoc()
        {
            byte[] docData = null;
            // Without a main.xaml entry the current blocks are left untouched, even though
            // DocResources now holds only the new archive's entries.
            if (DocResources.TryGetValue("main.xaml", out docData))
            {
                String xamlStr = System.Text.Encoding.Unicode.GetString(docData, 0, docData.Length);
                SLaB.Utilities.Xaml.Collections.ObservableObjectCollection docBlocks =
                    (SLaB.Utilities.Xaml.Collections.ObservableObjectCollection)XamlReader.Load(xamlStr);
              
                RichTextBoxInst.Blocks.Clear();
                foreach (Block item in docBlocks)
                {
                    Paragraph para = item as Paragraph;
                    if (para != null)
                    {
                        foreach (var inl in para.Inlines)
                        {
                            var iuc = inl as InlineUIContainer;
                            if (iuc != null && iuc.Child != null)
                            {
                                var con = iuc.Child as IEditorControl;
                                if (con != null)
                                {
                                    // A control receives its bytes only when a matching
                                    // Res/{ResId}.dat entry exists. ResourceLoaded is still called
                                    // on each IEditorControl found here, with or without
                                    // resources.
                                    if (con.IsHasResours() && !string.IsNullOrWhiteSpace(con.ResId))
                                    {
                                        byte[] resBytes = null;
                                        if (DocResources.TryGetValue(string.Format("Res/{0}.dat", con.ResId), out resBytes))
                                        {
                                            con.SetBytes(con.ResId, resBytes);
                                        }
                                    }
                                    con.ResourceLoaded(this);
                                }
                            }
                        }
                    }
                    // Each block is added only after its controls have had their resources
                    // restored. Non-paragraph blocks are added unchanged.
                    RichTextBoxInst.Blocks.Add(item);
                }
            } 
        }
        #endregion

    }
}
