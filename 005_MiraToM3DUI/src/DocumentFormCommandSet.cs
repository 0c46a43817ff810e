/*
 * Holds the file, edit, geometry document menu and profile command sets that a document form
 * binds; each is set once in the constructor and exposed as a read-only property.
 */
namespace MiraTo.M3DUI
{
    using MiraTo.M3DUI.Edit;
    using MiraTo.M3DUI.Geometry;
    using MiraTo.M3DUI.Profile;

    // 자식 윈도우(문서창)의 상단 메뉴 및 우클릭 메뉴에 들어가는 아이템들
    public class DocumentFormCommandSet : IDocumentFormCommandSet
    {
        // Methods
        public DocumentFormCommandSet(FileCommandSet _fileCommands, EditCommandSet _editCommands, GeometryDocumentMenuCommandSet _geometryCommands, ProfileCommandSet _profileCommands)
        {
            // Arguments are stored as given, with no null checks.
            this.FileCommands = _fileCommands;
            this.EditCommands = _editCommands;
            this.GeometryDocumentMenuCommands = _geometryCommands;
            this.ProfileCommands = _profileCommands;
        }

        // Properties
        public FileCommandSet FileCommands { get; }

        public EditCommandSet EditCommands { get; }

        public GeometryDocumentMenuCommandSet GeometryDocumentMenuCommands { get; }

        public ProfileCommandSet ProfileCommands { get; }
    }
}
