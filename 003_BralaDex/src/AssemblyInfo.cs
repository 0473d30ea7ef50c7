using System.Reflection;

[assembly: AssemblyVersion(BralaDex.Ver.version)]
[assembly: AssemblyFileVersion(BralaDex.Ver.version)]
