/*
 * Checks that AutoVersion.GetVersion reads a revision from a .svn folder, and that the BralaDex
 * assembly's version metadata agrees with the Ver constants.
 */
using System.IO;
using System.Reflection;
using BralaDex.SCV;
using Xunit;

namespace Tests
{
    public class VersionTests
    {
        [Fact]
        public void GetVersion_ReadsTheRevisionOfSvnEntries_ElseZero()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(dir, ".svn"));
            try
            {
                // With no entries file the result is "0"; the entries text written next has 3800
                // on its fourth line, and that is what comes back.
                Assert.Equal("0", AutoVersion.GetVersion(dir));
                File.WriteAllText(Path.Combine(dir, ".svn", "entries"), "10\n\ndir\n3800\nhttp://svn/trunk\n");
                Assert.Equal("3800", AutoVersion.GetVersion(dir));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void BralaDexAssembly_CarriesVer()
        {
            Assembly braladex = typeof(BralaDex.Ver).Assembly;
            string joined = string.Join(".", BralaDex.Ver.major, BralaDex.Ver.minor, BralaDex.Ver.build, BralaDex.Ver.revision);
            // The assembly version, the four Ver parts joined with dots, and the file version
            // attribute must all match Ver.version.
            Assert.Equal("1.0.3800.45223", braladex.GetName().Version.ToString());
            Assert.Equal(BralaDex.Ver.version, joined);
            Assert.Equal(BralaDex.Ver.version, braladex.GetCustomAttribute<AssemblyFileVersionAttribute>().Version);
        }
    }
}
