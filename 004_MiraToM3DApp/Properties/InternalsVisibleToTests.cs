// Lets tests/MiraTo.Tests reach the internal data-process classes (GenerateAssemblyInfo is off for every part).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("MiraTo.Tests")]
