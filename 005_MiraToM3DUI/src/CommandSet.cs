/*
 * Gathers twenty command groups passed in by the caller into one object implementing ICommandSet,
 * and builds the one group it owns, the document-window set, from four of them. The constructor
 * stores the arguments, and each property then returns its stored field unchanged, with no null
 * checks. Because the fields are assigned only in the constructor, the groups a caller reads stay
 * the ones the document-window set was built from.
 */
using MiraTo.M3DUI.AreaHeight;
using MiraTo.M3DUI.D2View;
using MiraTo.M3DUI.D3View;
using MiraTo.M3DUI.Edit;
using MiraTo.M3DUI.Geometry;
using MiraTo.M3DUI.PointHeight;
using MiraTo.M3DUI.PointHeightEx;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Profile.D2;
using MiraTo.M3DUI.Profile.D3;
using MiraTo.M3DUI.SurfaceRoughness;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// The main form's command groups, one per menu or palette area, plus the set a document
    /// window binds to its own menus.
    /// </summary>
    public class CommandSet : ICommandSet
    {
        /// <summary>
        /// Each field holds exactly what was passed, so a property returns null wherever the caller
        /// passed null.
        /// </summary>
        private MenuCommandSet menu;
        private FileCommandSet file;
        private EditCommandSet edit;
        private MeasureCommandSet measure;
        private WindowCommandSet window;
        private HelpCommandSet help;
        private D3ViewCommandSet d3View;
        private D2ViewCommandSet d2View;
        private CommonViewCommandSet commonView;
        private ApplicationViewCommandSet applicationView;
        private PointHeightCommandSet pointHeight;
        private D3ProfileCommandSet d3Profile;
        private D2ProfileCommandSet d2Profile;
        private ProfileChartCommandSet profileChart;
        private GeometryCommandSet geometry;
        private ResultListCommandSet resultList;
        private ProfileCommandSet profile;
        private AreaHeightCommandSet areaHeight;
        private PointHeightExCommandSet pointHeightEx;
        private SurfaceRoughnessCommandSet surfaceRoughness;
        /// <summary>
        /// The only group created here rather than passed in; it depends on the file, edit,
        /// geometry and profile groups.
        /// </summary>
        private DocumentFormCommandSet documentForm;

        /// <summary>
        /// Arguments are stored as given, null included. The document-window set is built from the
        /// file, edit, geometry context-menu and profile commands, so it shares their components.
        /// </summary>
        public CommandSet(MenuCommandSet _menu,
                          FileCommandSet _file,
                          EditCommandSet _edit,
                          MeasureCommandSet _measure,
                          WindowCommandSet _window,
                          HelpCommandSet _help,
                          D3ViewCommandSet _d3View,
                          D2ViewCommandSet _d2View,
                          CommonViewCommandSet _commonView,
                          ApplicationViewCommandSet _applicationView,
                          PointHeightCommandSet _pointHeight,
                          D3ProfileCommandSet _d3Profile,
                          D2ProfileCommandSet _d2Profile,
                          ProfileChartCommandSet _profileChart,
                          GeometryCommandSet _geometry,
                          ResultListCommandSet _resultList,
                          ProfileCommandSet _profile,
                          AreaHeightCommandSet _areaHeight,
                          PointHeightExCommandSet _pointHeightEx,
                          SurfaceRoughnessCommandSet _surfaceRoughness)
        {
            // Assigned in parameter order; no argument is validated.
            menu = _menu;
            file = _file;
            edit = _edit;
            measure = _measure;
            window = _window;
            help = _help;
            d3View = _d3View;
            d2View = _d2View;
            commonView = _commonView;
            applicationView = _applicationView;
            pointHeight = _pointHeight;
            d3Profile = _d3Profile;
            d2Profile = _d2Profile;
            profileChart = _profileChart;
            geometry = _geometry;
            resultList = _resultList;
            profile = _profile;
            areaHeight = _areaHeight;
            pointHeightEx = _pointHeightEx;
            surfaceRoughness = _surfaceRoughness;
            // Must follow the assignments above because it reads the file, edit, geometry and
            // profile fields; the null-conditional call passes null instead of throwing when no
            // geometry set was given.
            documentForm = new DocumentFormCommandSet(file, edit, geometry?.DocumentMenuCommands, profile);
        }

        /// <summary>
        /// Getters return the fields as stored; none creates or validates a value, so they can be
        /// read any number of times.
        /// </summary>
        public MenuCommandSet MenuCommands
        {
            get { return menu; }
        }
        /// <summary>
        /// FileCommands and EditCommands return the same references the document-window set was
        /// given.
        /// </summary>
        public FileCommandSet FileCommands
        {
            get { return file; }
        }
        public EditCommandSet EditCommands
        {
            get { return edit; }
        }
        public MeasureCommandSet MeasureCommands
        {
            get { return measure; }
        }
        public WindowCommandSet WindowCommands
        {
            get { return window; }
        }
        public HelpCommandSet HelpCommands
        {
            get { return help; }
        }
        public D3ViewCommandSet D3ViewCommands
        {
            get { return d3View; }
        }
        public D2ViewCommandSet D2ViewCommands
        {
            get { return d2View; }
        }
        public CommonViewCommandSet CommonViewCommands
        {
            get { return commonView; }
        }
        public ApplicationViewCommandSet ApplicationViewCommands
        {
            get { return applicationView; }
        }
        public PointHeightCommandSet PointHeightCommands
        {
            get { return pointHeight; }
        }
        public D3ProfileCommandSet D3ProfileCommands
        {
            get { return d3Profile; }
        }
        public D2ProfileCommandSet D2ProfileCommands
        {
            get { return d2Profile; }
        }
        public ProfileChartCommandSet ProfileChartCommands
        {
            get { return profileChart; }
        }
        /// <summary>
        /// The same object whose DocumentMenuCommands went into the document-window set at
        /// construction.
        /// </summary>
        public GeometryCommandSet GeometryCommands
        {
            get { return geometry; }
        }
        public ResultListCommandSet ResultListCommands
        {
            get { return resultList; }
        }
        /// <summary>
        /// Also one of the groups handed to the document-window set.
        /// </summary>
        public ProfileCommandSet ProfileCommands
        {
            get { return profile; }
        }
        public AreaHeightCommandSet AreaHeightCommands
        {
            get { return areaHeight; }
        }
        public PointHeightExCommandSet PointHeightExCommands
        {
            get { return pointHeightEx; }
        }
        public SurfaceRoughnessCommandSet SurfaceRoughnessCommands
        {
            get { return surfaceRoughness; }
        }
        /// <summary>
        /// Typed as IDocumentFormCommandSet, so callers reach it only through that interface; it is
        /// created once and never replaced.
        /// </summary>
        public IDocumentFormCommandSet DocumentFormCommands
        {
            get { return documentForm; }
        }
    }
}
