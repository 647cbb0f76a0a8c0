using System.Runtime.CompilerServices;

// the start program and the tests stand where the tool windows' host would: they use the tools' internal classes
[assembly: InternalsVisibleTo("SPA")]
[assembly: InternalsVisibleTo("SPA.Tests")]
