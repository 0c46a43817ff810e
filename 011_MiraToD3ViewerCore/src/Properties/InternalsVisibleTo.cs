// The test project reaches the internal classes of this part (the file persisters, MemoryBlock).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("MiraTo.Tests")]
