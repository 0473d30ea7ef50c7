/*
 * Tests the registration check of winform and webform against bin/config.ini in the output
 * directory. WithConfig saves the file's text, lets a test edit the XML and run its asserts, then
 * writes the saved text back in a finally block, so edits do not carry into later tests. Together
 * the tests cover four cases: an unregistered copy throwing, a registration for another machine
 * getting a fixed message, getMssage looking up message ids, and regConfig writing its fields by
 * position.
 */
using System;
using System.IO;
using System.Xml;
using Dorrarex.jalvotra.BLL;
using Xunit;

namespace Tests
{
    // The registration and trial check, left in force: winform reads bin/config.ini as shipped.
    public class RegistrationTests
    {
        private static readonly string Config = AppDomain.CurrentDomain.BaseDirectory + "bin/config.ini";

        /// <summary>
        /// A null change skips loading and saving the XML, so run sees the config as it is on disk;
        /// the restore runs even when an assert inside run throws.
        /// </summary>
        private static void WithConfig(Action<XmlDocument> change, Action run)
        {
            string shipped = File.ReadAllText(Config);
            try
            {
                if (change != null)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(Config);
                    change(doc);
                    doc.Save(Config);
                }
                run();
            }
            finally
            {
                File.WriteAllText(Config, shipped);
            }
        }

        [Fact]
        public void Unregistered_TheTrialIsOver_AndTheDataCallNeverReachesTheEngine()
        {
            // With the config as shipped, both front ends throw NullReferenceException instead of
            // returning a message, for the same query, start index 0 and connection type sql.
            Assert.Throws<NullReferenceException>(() => new winform().getXmlCmppbll("select * from tb_Test;", 0, "sql"));
            Assert.Throws<NullReferenceException>(() => new webform().getXmlCmppbll("select * from tb_Test;", 0, "sql"));
        }

        [Fact]
        public void RegistrationOfAnotherMachine_AnswersReg1()
        {
            WithConfig(doc =>
            {
                // Only the sql item is edited; productcode, sysinfo and regeditinfo get values
                // made up for another machine.
                XmlNode item = doc.SelectSingleNode("root/item[@id='sql']");
                item["productcode"].InnerText = "203012ABCD";
                item["sysinfo"].InnerText = "BFEBFBFF000306A9";
                item["regeditinfo"].InnerText = "12345";
            }, () =>
            {
                // getXmlCmppbll and getBllName, on both front ends, return the same mismatch text
                // rather than throwing as in the unregistered case.
                Assert.Equal("注册信息与本机不符，请重新注册", new winform().getXmlCmppbll("select * from tb_Test;", 0, "sql"));
                Assert.Equal("注册信息与本机不符，请重新注册", new webform().getXmlCmppbll("select * from tb_Test;", 0, "sql"));
                Assert.Equal("注册信息与本机不符，请重新注册", new winform().getBllName("test", "sql"));
                Assert.Equal("注册信息与本机不符，请重新注册", new webform().getBllName("test", "sql"));
            });
        }

        [Fact]
        public void GetMssage_ReadsLanageXml_AndAnUnknownIdIsItself()
        {
            winform wf = new winform();
            Assert.Equal("无法生成SQL语句，请检查模型编号和操作类型", wf.getMssage("error 01", "sql"));
            // Spaces around the id are trimmed, and an id missing from the language file comes
            // back as the trimmed id itself.
            Assert.Equal("no such id", wf.getMssage(" no such id ", "sql"));
        }

        [Fact]
        public void RegConfig_WritesProductCodeCpuIdAndRegistrationAtTheirPlaces()
        {
            WithConfig(null, () =>
            {
                winform wf = new winform();
                string before = File.ReadAllText(Config);
                // An empty registration string leaves the file text exactly as before.
                wf.regConfig("sql", "203012ABCD", "");
                Assert.Equal(before, File.ReadAllText(Config));
                wf.regConfig("sql", "203012ABCD", "12345");
                XmlDocument doc = new XmlDocument();
                doc.Load(Config);
                XmlNodeList children = doc.SelectSingleNode("root/item[@id='sql']").ChildNodes;
                // Children are checked by position: 4 is productcode, 5 the value from getCpuID, 6
                // the registration; the orcale item's productcode stays empty, so only the named
                // item is written.
                Assert.Equal("productcode", children[4].Name);
                Assert.Equal("203012ABCD", children[4].InnerText);
                Assert.Equal(wf.getCpuID(), children[5].InnerText);
                Assert.Equal("12345", children[6].InnerText);
                Assert.Equal("", doc.SelectSingleNode("root/item[@id='orcale']/productcode").InnerText);
            });
        }
    }
}
