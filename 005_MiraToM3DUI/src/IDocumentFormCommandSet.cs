using MiraTo.M3DUI.Edit;
using MiraTo.M3DUI.Geometry;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// The command groups a document window binds to its own menus and context menu.
    /// </summary>
    public interface IDocumentFormCommandSet
    {
        FileCommandSet FileCommands { get; }

        EditCommandSet EditCommands { get; }

        GeometryDocumentMenuCommandSet GeometryDocumentMenuCommands { get; }

        ProfileCommandSet ProfileCommands { get; }
    }
}
