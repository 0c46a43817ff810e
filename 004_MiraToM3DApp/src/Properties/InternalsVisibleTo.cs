// The test project reaches the internal classes of this part (RecentFiles, ApplicationSetting.RecentFiles).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("MiraTo.Tests")]
