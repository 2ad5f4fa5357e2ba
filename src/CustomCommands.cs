/*
 * Builds the program's fifty-five WPF routed UI commands and exposes each one through a read-only
 * static property. The commands are grouped by menu: file, settings, edit, view, data
 * preprocessing, automatic interpretation, output and help. A static constructor creates every
 * command with its text and name, then attaches exactly one key gesture to it. The runtime runs
 * that constructor once, before any property is first read, so no getter returns an unassigned
 * field. Every read of a property returns the same instance. As a result, each menu item, button
 * and CommandBinding that names a property shares one command object.
 */
using System.Windows.Input;
/// <summary>
/// Custom_Commands类,自定义操作模型
/// </summary>
namespace CALVOZO
{
    /// <summary>
    /// 自定义操作模型类
    /// </summary>
    public class CustomCommands
    {
        #region 文件菜单
        //定义一个名称为openFile的命令，该命令定义了快捷键为Ctrl + O
        private static RoutedUICommand _openfileCommand;
        /// <summary>
        /// Returns the one shared instance built in the static constructor, which also gives it
        /// Ctrl+O. The command carries no execute logic of its own. Pressing the keys or clicking a
        /// bound control does something only when an element in the route has a CommandBinding for
        /// this exact instance.
        /// </summary>
        public static RoutedUICommand OpenFileCommand
        {
            // Reads the field through the class name; the static constructor has already assigned
            // it, because any static member access triggers the type initializer first.
            get { return CustomCommands._openfileCommand; }
        }
        //定义一个名称为saveFile的命令，该命令定义了快捷键为Ctrl + S
        private static RoutedUICommand _saveFileCommand;
        /// <summary>
        /// Registered with Ctrl+S in the static constructor. WPF matches CommandBindings by object
        /// reference, not by name, so a binding must name this property rather than a new
        /// RoutedUICommand called "SaveFile".
        /// </summary>
        public static RoutedUICommand SaveFileCommand
        {
            get { return CustomCommands._saveFileCommand; }
        }
        //定义一个名称为saveResultFile的命令
        private static RoutedUICommand _saveResultFileCommand;
        /// <summary>
        /// Has no real shortcut: its only gesture pairs Key.None with no modifier and an empty
        /// display string. It is reached through whatever control or binding names this property.
        /// </summary>
        public static RoutedUICommand SaveResultFileCommand
        {
            get { return CustomCommands._saveResultFileCommand; }
        }
        //定义一个名称为saveFileAs的命令
        private static RoutedUICommand _saveAsFileCommand;
        /// <summary>
        /// A separate object from SaveFileCommand. A CommandBinding written for one of them never
        /// runs for the other, so each needs its own handler.
        /// </summary>
        public static RoutedUICommand SaveAsFileCommand
        {
            get { return CustomCommands._saveAsFileCommand; }
        }
        //定义一个名称为exportFile的命令
        private static RoutedUICommand _exportFileCommand;
        /// <summary>
        /// One of the file-menu commands with no key combination; its gesture is the Key.None
        /// placeholder.
        /// </summary>
        public static RoutedUICommand ExportFileCommand
        {
            get { return CustomCommands._exportFileCommand; }
        }
        //定义一个名称为MergeFile的命令
        private static RoutedUICommand _mergeFileCommand;
        /// <summary>
        /// Like the other commands here, it is created only in the static constructor. The field
        /// has no other assignment in this class, so the property always yields that first
        /// instance.
        /// </summary>
        public static RoutedUICommand MergeFileCommand
        {
            get { return CustomCommands._mergeFileCommand; }
        }
        //定义一个名称为PrintPreView的命令
        private static RoutedUICommand _printPreViewCommand;
        /// <summary>
        /// In the static constructor its field is assigned third among the four print commands,
        /// after PrintContentSet and PrintSettings. The order of those four assignments does not
        /// matter, because none of them reads another.
        /// </summary>
        public static RoutedUICommand PrintPreViewCommand
        {
            get { return CustomCommands._printPreViewCommand; }
        }
        //定义一个名称为PrintContentSet的命令
        private static RoutedUICommand _printContentSetCommand;
        /// <summary>
        /// Print-related command with no shortcut; its gesture pairs Key.None with
        /// ModifierKeys.None.
        /// </summary>
        public static RoutedUICommand PrintContentSetCommand
        {
            get { return CustomCommands._printContentSetCommand; }
        }
        //定义一个名称为PrintSettings的命令
        private static RoutedUICommand _printsettingsCommand;
        /// <summary>
        /// The backing field is spelled _printsettingsCommand with a lowercase s, while the
        /// property and the command name use PrintSettings.
        /// </summary>
        public static RoutedUICommand PrintSettingsCommand
        {
            get { return CustomCommands._printsettingsCommand; }
        }
        //定义一个名称为Print的命令
        private static RoutedUICommand _printCommand;
        /// <summary>
        /// A distinct object from WPF's ApplicationCommands.Print, so bindings for the built-in
        /// print command do not reach this one.
        /// </summary>
        public static RoutedUICommand PrintCommand
        {
            get { return CustomCommands._printCommand; }
        }
        // 定义一个名称为exit的命令
        private static RoutedUICommand _exitCommand;
        /// <summary>
        /// The static constructor registers this command with Alt+F4, which the comment above
        /// leaves out. It is the only command in the file group whose gesture uses Alt.
        /// </summary>
        public static RoutedUICommand ExitCommand
        {
            get { return CustomCommands._exitCommand; }
        }
        #endregion

        #region 设置菜单
        //定义一个名称为language的命令
        private static RoutedUICommand _languageComamnd;
        /// <summary>
        /// The field is spelled _languageComamnd. The command's name and text are the lowercase
        /// "language", while every other command here starts with a capital letter. Code that looks
        /// the command up by Name must use that exact spelling.
        /// </summary>
        public static RoutedUICommand LanguageCommand
        {
            get { return CustomCommands._languageComamnd; }
        }
        //定义一个名称为SampleSet的命令
        private static RoutedUICommand _sampleSetCommand;
        /// <summary>
        /// First of the settings commands after language; none of the four settings commands has a
        /// key combination.
        /// </summary>
        public static RoutedUICommand SampleSetCommand
        {
            get { return CustomCommands._sampleSetCommand; }
        }
        //定义一个名称为EngineeringInformation的命令
        private static RoutedUICommand _engineeringInformationCommand;
        /// <summary>
        /// Settings-menu command; its InputGestures holds only the Key.None placeholder added in
        /// the static constructor.
        /// </summary>
        public static RoutedUICommand EngineeringInformationCommand
        {
            get { return CustomCommands._engineeringInformationCommand; }
        }
        //定义一个名称为CalculatingParaSet的命令
        private static RoutedUICommand _calculatingParaSetCommand;
        /// <summary>
        /// Last settings-menu command; like the others, it gets its handler only through a
        /// CommandBinding elsewhere.
        /// </summary>
        public static RoutedUICommand CalculatingParaSetCommand
        {
            get { return CustomCommands._calculatingParaSetCommand; }
        }
        #endregion

        #region 编辑菜单
        //定义一个名称为Reform的命令，该命令定义了快捷键为Ctrl + Z
        private static RoutedUICommand _reformCommand;
        /// <summary>
        /// Registered with Ctrl+Z. The gesture lives on the shared command object, so it takes
        /// effect in any window whose element route contains a CommandBinding for this instance.
        /// </summary>
        public static RoutedUICommand ReformCommand
        {
            get { return CustomCommands._reformCommand; }
        }
        //定义一个名称为Repeal的命令，该命令定义了快捷键为Ctrl + Y
        private static RoutedUICommand _repealCommand;
        /// <summary>
        /// Registered with Ctrl+Y. Reform and Repeal are the only edit-menu commands given a real
        /// key and modifier.
        /// </summary>
        public static RoutedUICommand RepealCommand
        {
            get { return CustomCommands._repealCommand; }
        }
        //定义一个名称为Copy的命令
        private static RoutedUICommand _CopyCommand;
        /// <summary>
        /// A separate object from WPF's ApplicationCommands.Copy. Handlers bound to the built-in
        /// Copy do not run for this command, and the reverse holds too.
        /// </summary>
        public static RoutedUICommand CopyCommand
        {
            get { return CustomCommands._CopyCommand; }
        }
        //定义一个名称为CopyMultiple的命令
        private static RoutedUICommand _CopyMultipleCommand;
        /// <summary>
        /// Edit command with no shortcut, kept apart from CopyCommand so the two can have different
        /// handlers and enable states.
        /// </summary>
        public static RoutedUICommand CopyMultipleCommand
        {
            get { return CustomCommands._CopyMultipleCommand; }
        }
        //定义一个名称为Paste的命令
        private static RoutedUICommand _PasteCommand;
        /// <summary>
        /// A separate object from WPF's ApplicationCommands.Paste, so each needs its own
        /// CommandBinding.
        /// </summary>
        public static RoutedUICommand PasteCommand
        {
            get { return CustomCommands._PasteCommand; }
        }
        //定义一个名称为Delete的命令
        private static RoutedUICommand _DeleteCommand;
        /// <summary>
        /// A separate object from WPF's ApplicationCommands.Delete; its only gesture is the
        /// Key.None placeholder.
        /// </summary>
        public static RoutedUICommand DeleteCommand
        {
            get { return CustomCommands._DeleteCommand; }
        }
        //定义一个名称为SettingOutliers的命令
        private static RoutedUICommand _SettingOutliersCommand;
        /// <summary>
        /// SettingOutliersCommand and DeletingOutliersCommand are two distinct instances; a handler
        /// bound to one does not fire for the other.
        /// </summary>
        public static RoutedUICommand SettingOutliersCommand
        {
            get { return CustomCommands._SettingOutliersCommand; }
        }
        //定义一个名称为 DeletingOutliers 的命令
        private static RoutedUICommand _DeletingOutliersCommand;
        /// <summary>
        /// Edit command with no key combination; created in the static constructor next to
        /// SettingOutliersCommand.
        /// </summary>
        public static RoutedUICommand DeletingOutliersCommand
        {
            get { return CustomCommands._DeletingOutliersCommand; }
        }
        //定义一个名称为AddMember的命令
        private static RoutedUICommand _AddMemberCommand;
        /// <summary>
        /// AddMemberCommand and RemoveMemberCommand are independent commands, each with a Key.None
        /// placeholder gesture.
        /// </summary>
        public static RoutedUICommand AddMemberCommand
        {
            get { return CustomCommands._AddMemberCommand; }
        }
        //定义一个名称为RemoveMember的命令
        private static RoutedUICommand _RemoveMemberCommand;
        /// <summary>
        /// Last edit-menu command; the static constructor assigns it at the end of the edit block.
        /// </summary>
        public static RoutedUICommand RemoveMemberCommand
        {
            get { return CustomCommands._RemoveMemberCommand; }
        }
        #endregion
        #region 视图菜单
        //定义一个名称为Toolbar的命令
        private static RoutedUICommand _toolbarCommand;
        /// <summary>
        /// The static constructor gives this command the Name and Text "OnToolbar", not "Toolbar".
        /// StatusBarCommand and SidebarCommand use the same On prefix, so a lookup by Name needs
        /// the prefixed form.
        /// </summary>
        public static RoutedUICommand ToolbarCommand
        {
            get { return CustomCommands._toolbarCommand; }
        }
        //定义一个名称为StatusBar的命令
        private static RoutedUICommand _statusBarCommand;
        /// <summary>
        /// Its command name is "OnStatusBar", which differs from the property name.
        /// </summary>
        public static RoutedUICommand StatusBarCommand
        {
            get { return CustomCommands._statusBarCommand; }
        }
        //定义一个名称为Sidebar的命令
        private static RoutedUICommand _sidebarCommand;
        /// <summary>
        /// Its command name is "OnSidebar", which differs from the property name.
        /// </summary>
        public static RoutedUICommand SidebarCommand
        {
            get { return CustomCommands._sidebarCommand; }
        }
        //定义一个名称为SingleWave的命令
        private static RoutedUICommand _singleWaveCommand;
        /// <summary>
        /// View command whose name and text match the property name, with no shortcut.
        /// </summary>
        public static RoutedUICommand SingleWaveCommand
        {
            get { return CustomCommands._singleWaveCommand; }
        }
        //定义一个名称为SpectrumWave的命令
        private static RoutedUICommand _spectrumWaveCommand;
        /// <summary>
        /// View-menu command with a Key.None placeholder gesture, created right after
        /// SingleWaveCommand.
        /// </summary>
        public static RoutedUICommand SpectrumWaveCommand
        {
            get { return CustomCommands._spectrumWaveCommand; }
        }
        //定义一个名称为TestPointSketchMap的命令
        private static RoutedUICommand _testPointSketchMapCommand;
        /// <summary>
        /// Distinct from ExportTestPointSketchMapCommand in the output group. Binding one does not
        /// handle the other.
        /// </summary>
        public static RoutedUICommand TestPointSketchMapCommand
        {
            get { return CustomCommands._testPointSketchMapCommand; }
        }
        //定义一个名称为TrainWaves的命令
        private static RoutedUICommand _trainWavesCommand;
        /// <summary>
        /// Distinct from ExportTrainWavesPicCommand; each needs its own CommandBinding.
        /// </summary>
        public static RoutedUICommand TrainWavesCommand
        {
            get { return CustomCommands._trainWavesCommand; }
        }
        //定义一个名称为ComponentData的命令
        private static RoutedUICommand _componentDataCommand;
        /// <summary>
        /// View-menu command without a key combination.
        /// </summary>
        public static RoutedUICommand ComponentDataCommand
        {
            get { return CustomCommands._componentDataCommand; }
        }
        //定义一个名称为DataForm的命令
        private static RoutedUICommand _dataFormCommand;
        /// <summary>
        /// DataFormCommand and OutliersDataFormCommand are separate instances with separate
        /// bindings.
        /// </summary>
        public static RoutedUICommand DataFormCommand
        {
            get { return CustomCommands._dataFormCommand; }
        }
        //定义一个名称为OutliersDataForm的命令
        private static RoutedUICommand _outliersDataFormCommand;
        /// <summary>
        /// Last view-menu command; its field is assigned at the end of the view block in the static
        /// constructor.
        /// </summary>
        public static RoutedUICommand OutliersDataFormCommand
        {
            get { return CustomCommands._outliersDataFormCommand; }
        }
        #endregion
        #region 数据预处理
        //定义一个名称为Digitalfiltering的命令
        private static RoutedUICommand _digitalfilteringCommand;
        /// <summary>
        /// The property is spelled with a lowercase f in "filtering", and XAML references must
        /// match that spelling exactly. It has no shortcut.
        /// </summary>
        public static RoutedUICommand DigitalfilteringCommand
        {
            get { return CustomCommands._digitalfilteringCommand; }
        }
        //定义一个名称为WaveReverse的命令
        private static RoutedUICommand _waveReverseCommand;
        /// <summary>
        /// Preprocessing command whose only gesture is the Key.None placeholder.
        /// </summary>
        public static RoutedUICommand WaveReverseCommand
        {
            get { return CustomCommands._waveReverseCommand; }
        }
        //定义一个名称为WaveEnhance的命令
        private static RoutedUICommand _waveEnhanceCommand;
        /// <summary>
        /// Preprocessing command with no key combination.
        /// </summary>
        public static RoutedUICommand WaveEnhanceCommand
        {
            get { return CustomCommands._waveEnhanceCommand; }
        }
        //定义一个名称为Amendment的命令
        private static RoutedUICommand _amendmentCommand;
        /// <summary>
        /// Preprocessing command with no key combination, created just before the two region
        /// commands that do have one.
        /// </summary>
        public static RoutedUICommand AmendmentCommand
        {
            get { return CustomCommands._amendmentCommand; }
        }
        //定义一个名称为RegionExtend的命令，该命令定义了快捷键为Ctrl + D
        private static RoutedUICommand _regionExtendCommand;
        /// <summary>
        /// Registered with Ctrl+D. Along with RegionCompressCommand's Ctrl+B, these are the only
        /// real shortcuts in the preprocessing group.
        /// </summary>
        public static RoutedUICommand RegionExtendCommand
        {
            get { return CustomCommands._regionExtendCommand; }
        }
        //定义一个名称为RegionCompress的命令，该命令定义了快捷键为Ctrl + B
        private static RoutedUICommand _regionCompressCommand;
        /// <summary>
        /// Registered with Ctrl+B in the static constructor.
        /// </summary>
        public static RoutedUICommand RegionCompressCommand
        {
            get { return CustomCommands._regionCompressCommand; }
        }
        #endregion
        #region 自动解释
        //定义一个名称为SinglePartCalculate的命令
        private static RoutedUICommand _singlePartCalculateCommand;
        /// <summary>
        /// Calculation command with no shortcut.
        /// </summary>
        public static RoutedUICommand SinglePartCalculateCommand
        {
            get { return CustomCommands._singlePartCalculateCommand; }
        }
        //定义一个名称为MulitiPartCalculate的命令
        private static RoutedUICommand _mulitiPartCalculateCommand;
        /// <summary>
        /// The property and command name are spelled "MulitiPartCalculate"; any reference by name
        /// must use that spelling.
        /// </summary>
        public static RoutedUICommand MulitiPartCalculateCommand
        {
            get { return CustomCommands._mulitiPartCalculateCommand; }
        }
        //定义一个名称为AutomaticInterpretation的命令，快捷键为Ctrl+E
        private static RoutedUICommand _automaticInterpretationCommand;
        /// <summary>
        /// Registered with Ctrl+E. It is the only command in the automatic-interpretation group
        /// with a real key combination.
        /// </summary>
        public static RoutedUICommand AutomaticInterpretationCommand
        {
            get { return CustomCommands._automaticInterpretationCommand; }
        }
        //定义一个名称为AutomaticInterpretationSet的命令
        private static RoutedUICommand _automaticInterpretationSetCommand;
        /// <summary>
        /// Distinct from AutomaticInterpretationCommand, so its settings handler needs its own
        /// CommandBinding and does not react to Ctrl+E.
        /// </summary>
        public static RoutedUICommand AutomaticInterpretationSetCommand
        {
            get { return CustomCommands._automaticInterpretationSetCommand; }
        }
        #endregion
        #region 输出菜单
        //定义一个名称为ExportPic的命令
        private static RoutedUICommand _exportPicCommand;
        /// <summary>
        /// First of the seven output commands, none of which has a key combination.
        /// </summary>
        public static RoutedUICommand ExportPicCommand
        {
            get { return CustomCommands._exportPicCommand; }
        }
        //定义一个名称为ExportSingleReport的命令
        private static RoutedUICommand _exportSingleReportCommand;
        /// <summary>
        /// ExportSingleReportCommand and ExportMultipleReportCommand are separate instances with
        /// separate handlers.
        /// </summary>
        public static RoutedUICommand ExportSingleReportCommand
        {
            get { return CustomCommands._exportSingleReportCommand; }
        }
        //定义一个名称为ExportMultipleReport的命令
        private static RoutedUICommand _exportMultipleReportCommand;
        /// <summary>
        /// Output command whose only gesture is the Key.None placeholder.
        /// </summary>
        public static RoutedUICommand ExportMultipleReportCommand
        {
            get { return CustomCommands._exportMultipleReportCommand; }
        }
        //定义一个名称为ExportWavePic的命令
        private static RoutedUICommand _exportWavePicCommand;
        /// <summary>
        /// Output command with no shortcut.
        /// </summary>
        public static RoutedUICommand ExportWavePicCommand
        {
            get { return CustomCommands._exportWavePicCommand; }
        }
        //定义一个名称为ExportSpectrumPic的命令
        private static RoutedUICommand _exportSpectrumPicCommand;
        /// <summary>
        /// Output command with no shortcut.
        /// </summary>
        public static RoutedUICommand ExportSpectrumPicCommand
        {
            get { return CustomCommands._exportSpectrumPicCommand; }
        }
        //定义一个名称为ExportTrainWavesPic的命令
        private static RoutedUICommand _exportTrainWavesPicCommand;
        /// <summary>
        /// Output command with no shortcut.
        /// </summary>
        public static RoutedUICommand ExportTrainWavesPicCommand
        {
            get { return CustomCommands._exportTrainWavesPicCommand; }
        }
        //定义一个名称为ExportTestPointSketchMap的命令
        private static RoutedUICommand _exportTestPointSketchMapCommand;
        /// <summary>
        /// Last output command; it is assigned at the end of the output block in the static
        /// constructor.
        /// </summary>
        public static RoutedUICommand ExportTestPointSketchMapCommand
        {
            get { return CustomCommands._exportTestPointSketchMapCommand; }
        }
        #endregion
        #region 帮助菜单
        //定义一个名称为ContactUs的命令
        private static RoutedUICommand _contactUsCommand;
        /// <summary>
        /// First of the three help commands, none of which has a key combination.
        /// </summary>
        public static RoutedUICommand ContactUsCommand
        {
            get { return CustomCommands._contactUsCommand; }
        }
        //定义一个名称为ViewLog的命令
        private static RoutedUICommand _viewLogCommand;
        /// <summary>
        /// Help command whose only gesture is the Key.None placeholder.
        /// </summary>
        public static RoutedUICommand ViewLogCommand
        {
            get { return CustomCommands._viewLogCommand; }
        }
        //定义一个名称为About的命令
        private static RoutedUICommand _aboutCommand;
        /// <summary>
        /// Last property in the class; its field is the final assignment in the static constructor.
        /// </summary>
        public static RoutedUICommand AboutCommand
        {
            get { return CustomCommands._aboutCommand; }
        }
        #endregion

        /// <summary>
        /// The runtime runs this once, before the first read of any property above. Each pair of
        /// statements creates a command and then adds its gesture. The creation must come first,
        /// because the Add call goes through the field that was just assigned. If anything in here
        /// throws, every later access to the class throws a TypeInitializationException.
        /// </summary>
        static CustomCommands()
        {
            #region 文件菜单
            // The RoutedUICommand arguments are the display text, then the command name, then the
            // owner type. Every command in this constructor uses the same string for the text and
            // the name.
            _openfileCommand = new RoutedUICommand("OpenFile", "OpenFile", typeof(CustomCommands));
            // The third KeyGesture argument is the display string. WPF menu items show it as the
            // shortcut text for the first gesture of their command.
            _openfileCommand.InputGestures.Add(
              new KeyGesture(Key.O, ModifierKeys.Control, "Ctrl+O"));
            _saveFileCommand = new RoutedUICommand("SaveFile", "SaveFile", typeof(CustomCommands));
            _saveFileCommand.InputGestures.Add(
              new KeyGesture(Key.S, ModifierKeys.Control, "Ctrl+S"));
            _saveResultFileCommand = new RoutedUICommand("SaveResultFile", "SaveResultFile", typeof(CustomCommands));
            // This is the placeholder used wherever a command has no shortcut: Key.None, no
            // modifiers and an empty display string. It still gives every command exactly one
            // entry in InputGestures.
            _saveResultFileCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _saveAsFileCommand = new RoutedUICommand("SaveAsFile", "SaveAsFile", typeof(CustomCommands));
            _saveAsFileCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _exportFileCommand = new RoutedUICommand("ExportFile", "ExportFile", typeof(CustomCommands));
            _exportFileCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _mergeFileCommand = new RoutedUICommand("MergeFile", "MergeFile", typeof(CustomCommands));
            _mergeFileCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            // The four print commands are created in a different order from their field
            // declarations. This is harmless, because each assignment is independent.
            _printContentSetCommand = new RoutedUICommand("PrintContentSet", "PrintContentSet", typeof(CustomCommands));
            _printContentSetCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _printsettingsCommand = new RoutedUICommand("PrintSettings", "PrintSettings", typeof(CustomCommands));
            _printsettingsCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _printPreViewCommand = new RoutedUICommand("PrintPreView", "PrintPreView", typeof(CustomCommands));
            _printPreViewCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _printCommand = new RoutedUICommand("Print", "Print", typeof(CustomCommands));
            _printCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _exitCommand = new RoutedUICommand("Exit", "Exit", typeof(CustomCommands));
            // Alt+F4 is the only Alt-based gesture in the class.
            _exitCommand.InputGestures.Add(
              new KeyGesture(Key.F4, ModifierKeys.Alt, "Alt+F4"));
            #endregion

            #region 设置菜单
            // The name and text are lowercase here, so any code that compares command names for
            // this one must match the case.
            _languageComamnd = new RoutedUICommand("language", "language", typeof(CustomCommands));
            _languageComamnd.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _sampleSetCommand = new RoutedUICommand("SampleSet", "SampleSet", typeof(CustomCommands));
            _sampleSetCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _engineeringInformationCommand = new RoutedUICommand("EngineeringInformation", "EngineeringInformation", typeof(CustomCommands));
            _engineeringInformationCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _calculatingParaSetCommand = new RoutedUICommand("CalculatingParaSet", "CalculatingParaSet", typeof(CustomCommands));
            _calculatingParaSetCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            #endregion

            #region 编辑菜单
            _reformCommand = new RoutedUICommand("Reform", "Reform", typeof(CustomCommands));
            // Ctrl+Z and, on the next command, Ctrl+Y are the only edit-menu gestures that pair a
            // real key with a modifier.
            _reformCommand.InputGestures.Add(
              new KeyGesture(Key.Z, ModifierKeys.Control, "Ctrl+Z"));
            _repealCommand = new RoutedUICommand("Repeal", "Repeal", typeof(CustomCommands));
            _repealCommand.InputGestures.Add(
              new KeyGesture(Key.Y, ModifierKeys.Control, "Ctrl+Y"));
            _CopyCommand = new RoutedUICommand("Copy", "Copy", typeof(CustomCommands));
            _CopyCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, "Ctrl+C"));
            _CopyMultipleCommand = new RoutedUICommand("CopyMultiple", "CopyMultiple", typeof(CustomCommands));
            _CopyMultipleCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _PasteCommand = new RoutedUICommand("Paste", "Paste", typeof(CustomCommands));
            _PasteCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, "Ctrl+V"));
            _DeleteCommand = new RoutedUICommand("Delete", "Delete", typeof(CustomCommands));
            _DeleteCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _SettingOutliersCommand = new RoutedUICommand("SettingOutliers", "SettingOutliers", typeof(CustomCommands));
            _SettingOutliersCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _DeletingOutliersCommand = new RoutedUICommand("DeletingOutliers", "DeletingOutliers", typeof(CustomCommands));
            _DeletingOutliersCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _AddMemberCommand = new RoutedUICommand("AddMember", "AddMember", typeof(CustomCommands));
            _AddMemberCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _RemoveMemberCommand = new RoutedUICommand("RemoveMember", "RemoveMember", typeof(CustomCommands));
            _RemoveMemberCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            #endregion

            #region 视图菜单
            // Name and text get an "On" prefix here and for the next two view commands, unlike the
            // matching property names.
            _toolbarCommand = new RoutedUICommand("OnToolbar", "OnToolbar", typeof(CustomCommands));
            _toolbarCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _statusBarCommand = new RoutedUICommand("OnStatusBar", "OnStatusBar", typeof(CustomCommands));
            _statusBarCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _sidebarCommand = new RoutedUICommand("OnSidebar", "OnSidebar", typeof(CustomCommands));
            _sidebarCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _singleWaveCommand = new RoutedUICommand("SingleWave", "SingleWave", typeof(CustomCommands));
            _singleWaveCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _spectrumWaveCommand = new RoutedUICommand("SpectrumWave", "SpectrumWave", typeof(CustomCommands));
            _spectrumWaveCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _testPointSketchMapCommand = new RoutedUICommand("TestPointSketchMap", "TestPointSketchMap", typeof(CustomCommands));
            _testPointSketchMapCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _trainWavesCommand = new RoutedUICommand("TrainWaves", "TrainWaves", typeof(CustomCommands));
            _trainWavesCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _componentDataCommand = new RoutedUICommand("ComponentData", "ComponentData", typeof(CustomCommands));
            _componentDataCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _dataFormCommand = new RoutedUICommand("DataForm", "DataForm", typeof(CustomCommands));
            _dataFormCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _outliersDataFormCommand = new RoutedUICommand("OutliersDataForm", "OutliersDataForm", typeof(CustomCommands));
            _outliersDataFormCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            #endregion

            #region 数据预处理
            _digitalfilteringCommand = new RoutedUICommand("Digitalfiltering", "Digitalfiltering", typeof(CustomCommands));
            _digitalfilteringCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _waveReverseCommand = new RoutedUICommand("WaveReverse", "WaveReverse", typeof(CustomCommands));
            _waveReverseCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _waveEnhanceCommand = new RoutedUICommand("WaveEnhance", "WaveEnhance", typeof(CustomCommands));
            _waveEnhanceCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _amendmentCommand = new RoutedUICommand("Amendment", "Amendment", typeof(CustomCommands));
            _amendmentCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _regionExtendCommand = new RoutedUICommand("RegionExtend", "RegionExtend", typeof(CustomCommands));
            // Ctrl+D; together with Ctrl+B below, these are the only gestures in this block with a
            // real key.
            _regionExtendCommand.InputGestures.Add(
              new KeyGesture(Key.D, ModifierKeys.Control, "Ctrl+D"));
            _regionCompressCommand = new RoutedUICommand("RegionCompress", "RegionCompress", typeof(CustomCommands));
            // Ctrl+B completes the preprocessing block. RegionCompress is the last command created
            // in that group.
            _regionCompressCommand.InputGestures.Add(
             new KeyGesture(Key.B, ModifierKeys.Control, "Ctrl+B"));
            #endregion

            #region 自动解释
            _singlePartCalculateCommand = new RoutedUICommand("SinglePartCalculate", "SinglePartCalculate", typeof(CustomCommands));
            _singlePartCalculateCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _mulitiPartCalculateCommand = new RoutedUICommand("MulitiPartCalculate", "MulitiPartCalculate", typeof(CustomCommands));
            _mulitiPartCalculateCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _automaticInterpretationCommand = new RoutedUICommand("AutomaticInterpretation", "AutomaticInterpretation", typeof(CustomCommands));
            // Ctrl+E goes on AutomaticInterpretation only; AutomaticInterpretationSet below gets
            // the placeholder.
            _automaticInterpretationCommand.InputGestures.Add(
              new KeyGesture(Key.E, ModifierKeys.Control, "Ctrl+E"));
            _automaticInterpretationSetCommand = new RoutedUICommand("AutomaticInterpretationSet", "AutomaticInterpretationSet", typeof(CustomCommands));
            _automaticInterpretationSetCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            #endregion

            #region 输出菜单
            // All seven output commands from here down get the Key.None placeholder gesture.
            _exportPicCommand = new RoutedUICommand("ExportPic", "ExportPic", typeof(CustomCommands));
            _exportPicCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _exportSingleReportCommand = new RoutedUICommand("ExportSingleReport", "ExportSingleReport", typeof(CustomCommands));
            _exportSingleReportCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _exportMultipleReportCommand = new RoutedUICommand("ExportMultipleReport", "ExportMultipleReport", typeof(CustomCommands));
            _exportMultipleReportCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _exportWavePicCommand = new RoutedUICommand("ExportWavePic", "ExportWavePic", typeof(CustomCommands));
            _exportWavePicCommand.InputGestures.Add(
             new KeyGesture(Key.None, ModifierKeys.None, ""));
            _exportSpectrumPicCommand = new RoutedUICommand("ExportSpectrumPic", "ExportSpectrumPic", typeof(CustomCommands));
            _exportSpectrumPicCommand.InputGestures.Add(
             new KeyGesture(Key.None, ModifierKeys.None, ""));
            _exportTrainWavesPicCommand = new RoutedUICommand("ExportTrainWavesPic", "ExportTrainWavesPic", typeof(CustomCommands));
            _exportTrainWavesPicCommand.InputGestures.Add(
             new KeyGesture(Key.None, ModifierKeys.None, ""));
            _exportTestPointSketchMapCommand = new RoutedUICommand("ExportTestPointSketchMap", "ExportTestPointSketchMap", typeof(CustomCommands));
            _exportTestPointSketchMapCommand.InputGestures.Add(
             new KeyGesture(Key.None, ModifierKeys.None, ""));
            #endregion

            #region 帮助菜单
            // The help block is the last one; once these three assignments finish, every one of
            // the fifty-five fields holds a command.
            _contactUsCommand = new RoutedUICommand("ContactUs", "ContactUs", typeof(CustomCommands));
            _contactUsCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            _viewLogCommand = new RoutedUICommand("ViewLog", "ViewLog", typeof(CustomCommands));
            _viewLogCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            // The final command created; when this statement completes, the type is fully
            // initialized and every property is ready to use.
            _aboutCommand = new RoutedUICommand("About", "About", typeof(CustomCommands));
            _aboutCommand.InputGestures.Add(
              new KeyGesture(Key.None, ModifierKeys.None, ""));
            #endregion
        }
    }
}
